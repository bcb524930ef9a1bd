using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of SyncRequiredPageModel: the required usage sync.
    public partial class SyncRequiredPage : ContentPage
    {
        public SyncRequiredPage()
        {
            InitializeComponent();
        }
    }
}
