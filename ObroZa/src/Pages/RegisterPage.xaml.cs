using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of RegisterPageModel: a new account of the app's own sign-in.
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            InitializeComponent();
        }
    }
}
