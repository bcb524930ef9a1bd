using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of CouponCodePageModel: a product activation by coupon code.
    public partial class CouponCodePage : ContentPage
    {
        public CouponCodePage()
        {
            InitializeComponent();
        }
    }
}
