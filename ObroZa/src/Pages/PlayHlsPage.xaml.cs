using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlayHlsPage : ContentPage
    {
        public PlayHlsPage()
        {
            InitializeComponent();
        }
    }
}
