using Xamarin.Forms;

namespace ObroZa.Pages
{
    // The page of ContentOnVmPageModel: the virtual machine block.
    public partial class ContentOnVmPage : ContentPage
    {
        public ContentOnVmPage()
        {
            InitializeComponent();
        }
    }
}
