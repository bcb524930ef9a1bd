using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of ProductExpiredPageModel: the expired product.
    public partial class ProductExpiredPage : ContentPage
    {
        public ProductExpiredPage()
        {
            InitializeComponent();
        }
    }
}
