using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlatformViewPdfPage : ContentPage
    {
        public PlatformViewPdfPage()
        {
            InitializeComponent();
        }
    }
}
