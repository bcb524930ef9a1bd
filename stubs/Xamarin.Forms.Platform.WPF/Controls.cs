// Plain stand-in for Xamarin.Forms.Platform.WPF (not served here): build only; the WPF platform does not run here.
namespace Xamarin.Forms.Platform.WPF.Controls
{
    public class FormsContentPage : System.Windows.Controls.UserControl
    {
        protected virtual void Appearing() { }

        protected virtual void Disappearing() { }
    }
}
