using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlatformRenvaNexxVideoByNativePlayerPage : ContentPage
    {
        public PlatformRenvaNexxVideoByNativePlayerPage()
        {
            InitializeComponent();
        }
    }
}
