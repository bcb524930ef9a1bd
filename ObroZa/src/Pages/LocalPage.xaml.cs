using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    // The "Offline" tab of LocalPageModel: opens a protected file from this device.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalPage : ContentPage
    {
        public LocalPage()
        {
            InitializeComponent();
        }
    }
}
