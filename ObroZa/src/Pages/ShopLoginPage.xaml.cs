using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShopLoginPage : ContentPage
    {
        public ShopLoginPage()
        {
            InitializeComponent();
        }
    }
}
