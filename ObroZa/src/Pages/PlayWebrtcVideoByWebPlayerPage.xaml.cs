using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlayWebrtcVideoByWebPlayerPage : ContentPage
    {
        public PlayWebrtcVideoByWebPlayerPage()
        {
            InitializeComponent();
        }
    }
}
