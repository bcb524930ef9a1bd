// Stand-in for Xamarin.CommunityToolkit (not served here): the media element as a plain Xamarin.Forms view. No platform
// renderer plays its source here: its state follows the play, pause and stop calls.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum MediaElementState { Closed, Opening, Buffering, Playing, Paused, Stopped }

    /// <summary>What a media element plays.</summary>
    public abstract class MediaSource : Element { }

    public class MediaElement : View
    {
        public static readonly BindableProperty SpeedProperty = BindableProperty.Create(nameof(Speed), typeof(double), typeof(MediaElement), 1.0);

        public double Speed
        {
            get => (double)GetValue(SpeedProperty);
            set => SetValue(SpeedProperty, value);
        }

        public MediaSource Source { get; set; }

        public MediaElementState CurrentState { get; private set; } = MediaElementState.Stopped;

        public TimeSpan Position { get; set; }

        public event EventHandler MediaOpened, MediaFailed, MediaEnded, SeekCompleted;

        public void Play() => CurrentState = MediaElementState.Playing;

        public void Pause() => CurrentState = MediaElementState.Paused;

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
            Position = TimeSpan.Zero;
        }
    }
}
