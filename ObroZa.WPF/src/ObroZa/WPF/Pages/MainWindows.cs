using System.Windows;
using Syncfusion.Windows.PdfViewer;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// The PDF viewer window that PdfService opens: the file at filePath in a PdfViewerControl, loaded when the
    /// window is; the product form is titled with the label it is given.
    /// </summary>
    public class MainWindows : Window
    {
        public MainWindows(string filePath)
        {
            var viewer = new PdfViewerControl();
            Content = viewer;
            Loaded += (sender, e) => viewer.Load(filePath);
        }

        public MainWindows(string filePath, int productId, int totalItems, string label) : this(filePath)
        {
            Title = label;
        }
    }
}
