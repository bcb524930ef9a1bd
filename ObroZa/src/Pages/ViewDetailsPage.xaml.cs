/*
 * Code-behind for a page with compiled XAML; the constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewDetailsPage : ContentPage
    {
        public ViewDetailsPage()
        {
            InitializeComponent();
        }
    }
}
