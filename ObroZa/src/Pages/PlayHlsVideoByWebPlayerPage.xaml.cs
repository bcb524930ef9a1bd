using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlayHlsVideoByWebPlayerPage : ContentPage
    {
        public PlayHlsVideoByWebPlayerPage()
        {
            InitializeComponent();
        }
    }
}
