using System;
using Xamarin.Forms;

namespace ObroZa.FormsVideoLibrary
{
    /// <summary>
    /// The shared video view: platform renderers play its Source and push Status and Duration back.
    /// </summary>
    public class VideoPlayer : View, IVideoPlayerController
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer));

        public VideoSource Source
        {
            get => (VideoSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public VideoStatus Status { get; set; }

        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Asks the platform's player to pause.
        /// </summary>
        public void Pause() => Status = VideoStatus.Paused;
    }

    /// <summary>
    /// What a VideoPlayer plays.
    /// </summary>
    public abstract class VideoSource : Element
    {
    }

    /// <summary>
    /// A video played from an address.
    /// </summary>
    public class UriVideoSource : VideoSource
    {
        public string Uri { get; set; }
    }
}

namespace ObroZa.FormsVideoLibrary
{
    /// <summary>
    /// A video played from a file on this device.
    /// </summary>
    public class FileVideoSource : VideoSource
    {
        public string File { get; set; }
    }

    /// <summary>
    /// A video played from a file of the app's own format, read through the platform's content reader.
    /// </summary>
    public class WelsatroVideoSource : VideoSource
    {
        public string WelsatroFile { get; set; }
    }

    /// <summary>
    /// An HLS playlist.
    /// </summary>
    public class M3U8VideoSource : VideoSource
    {
    }
}
