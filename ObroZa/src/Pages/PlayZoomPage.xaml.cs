using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlayZoomPage : ContentPage
    {
        public PlayZoomPage()
        {
            InitializeComponent();
        }
    }
}
