using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class TagListPage : ContentPage
    {
        public TagListPage()
        {
            InitializeComponent();
        }
    }
}
