using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ExamPage : ContentPage
    {
        public ExamPage()
        {
            InitializeComponent();
        }
    }
}
