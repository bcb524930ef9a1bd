// Stand-in for Syncfusion.SfListView.XForms (not served here): the list view as a plain Xamarin.Forms view.
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : Xamarin.Forms.ListView { }
}
