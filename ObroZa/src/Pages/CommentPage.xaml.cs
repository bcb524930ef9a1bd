using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class CommentPage : ContentPage
    {
        public CommentPage()
        {
            InitializeComponent();
        }
    }
}
