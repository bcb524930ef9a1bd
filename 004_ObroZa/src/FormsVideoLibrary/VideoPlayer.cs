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
