using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class TheoryPaperPage : ContentPage
    {
        public TheoryPaperPage()
        {
            InitializeComponent();
        }
    }
}
