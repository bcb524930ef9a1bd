using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class McqWebPage : ContentPage
    {
        public McqWebPage()
        {
            InitializeComponent();
        }
    }
}
