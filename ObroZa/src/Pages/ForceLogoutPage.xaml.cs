using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of ForceLogoutPageModel: the forced sign-out.
    public partial class ForceLogoutPage : ContentPage
    {
        public ForceLogoutPage()
        {
            InitializeComponent();
        }
    }
}
