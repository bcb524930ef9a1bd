// Plain stand-in for the Syncfusion WPF PDF viewer, menu and skin manager (not served here): build only.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.PdfViewer")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]

namespace Syncfusion.Windows.PdfViewer
{
    public class PdfViewerControl : System.Windows.Controls.Control { }
}

namespace Syncfusion.Windows.Shared
{
    public class MenuAdv : System.Windows.Controls.ItemsControl { }

    public class MenuItemAdv : System.Windows.Controls.HeaderedItemsControl { }
}
