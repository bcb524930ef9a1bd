using System;

namespace ObroZa.WPF
{
    public static class PlayingTimeExtensions
    {
        /// <summary>
        /// A player position in seconds as playing time: 3725.4 gives "01:02:05".
        /// </summary>
        public static string ConvertStringToPlayingTime(this double seconds) => TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
    }
}
