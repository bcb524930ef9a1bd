using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class NewActivationPage : ContentPage
    {
        public NewActivationPage()
        {
            InitializeComponent();
        }
    }
}
