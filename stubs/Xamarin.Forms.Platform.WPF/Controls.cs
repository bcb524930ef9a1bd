// Plain stand-in for Xamarin.Forms.Platform.WPF (not served here): build only; the WPF platform does not run here.
namespace Xamarin.Forms.Platform.WPF.Controls
{
    public class FormsContentPage : System.Windows.Controls.UserControl
    {
        protected virtual void Appearing() { }

        protected virtual void Disappearing() { }
    }
}

namespace Xamarin.Forms.Platform.WPF
{
    /// <summary>The window that hosts a Forms application.</summary>
    public class FormsApplicationPage : System.Windows.Window
    {
        public void LoadApplication(Xamarin.Forms.Application application) { }
    }
}

namespace Xamarin.Forms
{
    /// <summary>Starts Forms on the WPF platform.</summary>
    public static class Forms
    {
        public static void Init() { }
    }
}
