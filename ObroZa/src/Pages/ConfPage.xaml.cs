using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ConfPage : ContentPage
    {
        public ConfPage()
        {
            InitializeComponent();
        }
    }
}
