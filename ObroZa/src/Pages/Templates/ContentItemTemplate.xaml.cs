/*
 * Code-behind for a reusable view with XAML compiled at build time; the constructor only loads its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentItemTemplate : ContentView
    {
        public ContentItemTemplate()
        {
            InitializeComponent();
        }
    }
}
