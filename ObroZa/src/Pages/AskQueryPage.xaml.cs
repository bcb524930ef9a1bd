using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class AskQueryPage : ContentPage
    {
        public AskQueryPage()
        {
            InitializeComponent();
        }
    }
}
