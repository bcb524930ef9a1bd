using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class HLSPlayConfPage : ContentPage
    {
        public HLSPlayConfPage()
        {
            InitializeComponent();
        }
    }
}
