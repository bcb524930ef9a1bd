// Plain stand-in for the Syncfusion WPF busy indicator (not served here): build only; nothing is drawn.
using System;

namespace Syncfusion.Windows.Controls.Notification
{
    public enum AnimationTypes { }

    public class SfBusyIndicator : System.Windows.Controls.Control, IDisposable
    {
        public AnimationTypes AnimationType { get; set; }
        public bool IsBusy { get; set; }
        public double ViewboxHeight { get; set; }
        public double ViewboxWidth { get; set; }

        public void Dispose() { }
    }
}
