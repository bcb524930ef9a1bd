using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class BrowserPage : ContentPage
    {
        public BrowserPage()
        {
            InitializeComponent();
        }
    }
}
