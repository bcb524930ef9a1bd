using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShopOtpPage : ContentPage
    {
        public ShopOtpPage()
        {
            InitializeComponent();
        }
    }
}
