using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of SettingsPageModel: the player and refresh settings.
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
