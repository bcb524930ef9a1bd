using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShopPage : ContentPage
    {
        public ShopPage()
        {
            InitializeComponent();
        }
    }
}
