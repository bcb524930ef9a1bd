using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class PlatformPlayVoDByVlcPlayerPage : ContentPage
    {
        public PlatformPlayVoDByVlcPlayerPage()
        {
            InitializeComponent();
        }
    }
}
