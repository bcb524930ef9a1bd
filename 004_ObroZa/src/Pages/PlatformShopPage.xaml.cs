using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatformShopPage : ContentPage
    {
        public PlatformShopPage()
        {
            InitializeComponent();
        }
    }
}
