using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of LoginPageModel: the app's own sign-in.
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
