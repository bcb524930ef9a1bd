using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class MP4PlayVideoPage : ContentPage
    {
        public MP4PlayVideoPage()
        {
            InitializeComponent();
        }
    }
}
