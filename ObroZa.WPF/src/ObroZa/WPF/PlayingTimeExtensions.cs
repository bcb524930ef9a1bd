using System;
using System.Windows.Controls;
using ObroZa.PageModels;

namespace ObroZa.WPF
{
    public static class PlayingTimeExtensions
    {
        /// <summary>
        /// A player position in seconds as playing time: 3725.4 gives "01:02:05".
        /// </summary>
        public static string ConvertStringToPlayingTime(this double seconds) => TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");

        /// <summary>
        /// The native player's progress text: the playing time given, over the length of the video it plays.
        /// </summary>
        public static string CalculateCurrentPlayerPosition(this PlatformRenvaNexxVideoByNativePlayerPageModel pageModel, MediaElement player, string playingTime) =>
            playingTime + "/" + (player.NaturalDuration.HasTimeSpan ? player.NaturalDuration.TimeSpan.TotalSeconds : 0).ConvertStringToPlayingTime();
    }
}
