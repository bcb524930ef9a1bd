using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of DualDisplayDetectedPageModel: the second display block.
    public partial class DualDisplayDetectedPage : ContentPage
    {
        public DualDisplayDetectedPage()
        {
            InitializeComponent();
        }
    }
}
