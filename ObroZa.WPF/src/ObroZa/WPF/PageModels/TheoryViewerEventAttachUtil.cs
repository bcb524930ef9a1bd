using System.Windows;

namespace ObroZa.WPF.PageModels
{
    public class TheoryViewerEventAttachUtil
    {
        public static DependencyProperty WindowLoaded;

        static TheoryViewerEventAttachUtil()
        {
            // This type is separate from PdfViewerEventAttachUtil, so a flag set through one is
            // never seen through the other.
            WindowLoaded = DependencyProperty.RegisterAttached("WindowLoaded", typeof(bool), typeof(TheoryViewerEventAttachUtil), new PropertyMetadata(false, WindowLoadedChanged));
        }

        public static void SetWindowLoaded(DependencyObject sender, bool command)
        {
            // The page reads this flag on load and resets it to false after one use.
            sender.SetValue(TheoryViewerEventAttachUtil.WindowLoaded, command);
        }

        public static void WindowLoadedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
