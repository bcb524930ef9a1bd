// Plain stand-in for the Syncfusion WPF PDF viewer, menu, skin manager and notifying view-model base (not served
// here): build only; nothing is drawn or loaded.
using System;
using System.ComponentModel;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.PdfViewer")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]

namespace Syncfusion.Windows.PdfViewer
{
    public class PdfViewerControl : System.Windows.Controls.Control
    {
        public WatermarkSettings WatermarkSettings { get; } = new WatermarkSettings();
        public bool ShowWatermark { get; set; }
        public bool IsTextSelectionEnabled { get; set; }
        public bool WarnBeforeClose { get; set; }
        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();
        public PdfViewerViewModel ViewModel { get; } = new PdfViewerViewModel();

        public event EventHandler DocumentLoaded;
        public event EventHandler PageTextSearchResultHighlighted;

        public void Load(string filePath) { }

        public void Unload() { }
    }

    public class WatermarkSettings
    {
        public string WatermarkText { get; set; }
    }

    public class ToolbarSettings
    {
        public bool ShowFileTools { get; set; }
    }

    public class PdfViewerViewModel
    {
        public PdfColumnViewModel PdfColumnViewModel { get; } = new PdfColumnViewModel();
    }

    public class PdfColumnViewModel
    {
        public bool CanShowWaterMarkContent { get; set; }
        public string Watermark { get; set; }
    }
}

namespace Syncfusion.Windows.Shared
{
    public class MenuAdv : System.Windows.Controls.ItemsControl { }

    public class MenuItemAdv : System.Windows.Controls.HeaderedItemsControl { }

    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

namespace Syncfusion.SfSkinManager
{
    public class Theme
    {
        public string ThemeName { get; set; }
    }

    public static class SfSkinManager
    {
        public static void SetTheme(System.Windows.DependencyObject element, Theme theme) { }
    }
}
