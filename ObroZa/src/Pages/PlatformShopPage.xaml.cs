using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlatformShopPage : ContentPage
    {
        public PlatformShopPage()
        {
            InitializeComponent();
        }
    }
}
