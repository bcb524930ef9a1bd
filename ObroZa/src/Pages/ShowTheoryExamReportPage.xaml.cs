using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShowTheoryExamReportPage : ContentPage
    {
        public ShowTheoryExamReportPage()
        {
            InitializeComponent();
        }
    }
}
