using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlayOvenHlsVideoByWebPlayerPage : ContentPage
    {
        public PlayOvenHlsVideoByWebPlayerPage()
        {
            InitializeComponent();
        }
    }
}
