using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of ChangePasswordPageModel: the password change.
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            InitializeComponent();
        }
    }
}
