using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlayDashVideoByWebPlayerPage : ContentPage
    {
        public PlayDashVideoByWebPlayerPage()
        {
            InitializeComponent();
        }
    }
}
