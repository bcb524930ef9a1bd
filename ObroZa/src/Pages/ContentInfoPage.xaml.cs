using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ContentInfoPage : ContentPage
    {
        public ContentInfoPage()
        {
            InitializeComponent();
        }
    }
}
