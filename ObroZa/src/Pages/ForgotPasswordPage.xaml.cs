using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of ForgotPasswordPageModel: the password reset of the app's own sign-in.
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();
        }
    }
}
