using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ContentTagPage : ContentPage
    {
        public ContentTagPage()
        {
            InitializeComponent();
        }
    }
}
