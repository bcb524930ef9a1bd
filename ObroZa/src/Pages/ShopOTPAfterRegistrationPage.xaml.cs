using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShopOTPAfterRegistrationPage : ContentPage
    {
        public ShopOTPAfterRegistrationPage()
        {
            InitializeComponent();
        }
    }
}
