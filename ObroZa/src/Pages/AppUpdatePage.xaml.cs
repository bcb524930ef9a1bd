using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of AppUpdatePageModel: the mandatory update.
    public partial class AppUpdatePage : ContentPage
    {
        public AppUpdatePage()
        {
            InitializeComponent();
        }
    }
}
