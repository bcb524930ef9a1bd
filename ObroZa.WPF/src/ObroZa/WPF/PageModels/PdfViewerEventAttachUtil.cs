using System.Windows;

namespace ObroZa.WPF.PageModels
{
    public class PdfViewerEventAttachUtil
    {
        public static DependencyProperty WindowLoaded;

        static PdfViewerEventAttachUtil()
        {
            // The value is registered as an attached bool defaulting to false, so reads on an
            // object that never set it return false.
            WindowLoaded = DependencyProperty.RegisterAttached("WindowLoaded", typeof(bool), typeof(PdfViewerEventAttachUtil), new PropertyMetadata(false, WindowLoadedChanged));
        }

        public static void SetWindowLoaded(DependencyObject sender, bool command)
        {
            // Setting the same value again raises no change callback, because the property system
            // reports only actual changes.
            sender.SetValue(PdfViewerEventAttachUtil.WindowLoaded, command);
        }

        public static void WindowLoadedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
