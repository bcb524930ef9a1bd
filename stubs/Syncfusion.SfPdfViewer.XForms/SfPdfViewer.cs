// Stand-in for Syncfusion.SfPdfViewer.XForms (not served here): the PDF viewer as a plain Xamarin.Forms view.
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView { }
}
