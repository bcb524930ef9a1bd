using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ShowDiscussionPage : ContentPage
    {
        public ShowDiscussionPage()
        {
            InitializeComponent();
        }
    }
}
