using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlatformRenvaNexxVideoByVlcPlayerPage : ContentPage
    {
        public PlatformRenvaNexxVideoByVlcPlayerPage()
        {
            InitializeComponent();
        }
    }
}
