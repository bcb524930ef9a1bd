using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShopForgotPasswordPage : ContentPage
    {
        public ShopForgotPasswordPage()
        {
            InitializeComponent();
        }
    }
}
