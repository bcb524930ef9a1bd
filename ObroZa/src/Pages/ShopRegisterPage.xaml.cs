using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShopRegisterPage : ContentPage
    {
        public ShopRegisterPage()
        {
            InitializeComponent();
        }
    }
}
