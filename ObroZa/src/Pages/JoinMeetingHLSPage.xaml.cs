using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class JoinMeetingHLSPage : ContentPage
    {
        public JoinMeetingHLSPage()
        {
            InitializeComponent();
        }
    }
}
