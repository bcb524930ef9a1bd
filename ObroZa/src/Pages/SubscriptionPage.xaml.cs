using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of SubscriptionPageModel: the subscription check.
    public partial class SubscriptionPage : ContentPage
    {
        public SubscriptionPage()
        {
            InitializeComponent();
        }
    }
}
