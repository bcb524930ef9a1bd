// Plain stand-in for LibVLCSharp.WPF (not served here): build only; no video is drawn here.
namespace LibVLCSharp.WPF
{
    public class VideoView : System.Windows.Controls.ContentControl
    {
        public LibVLCSharp.Shared.MediaPlayer MediaPlayer { get; set; }

        /// <summary>The native window the video is drawn in: none here.</summary>
        public System.IntPtr Handle => System.IntPtr.Zero;
    }
}
