using System;

namespace ObroZa.WPF.Pages
{
    public partial class WpfPlayVoDByVlcPlayerPage
    {
        /// <summary>
        /// Brings the progress bar to the position <paramref name="milliseconds"/> into the media, and the player there
        /// too when it stands a second or more away (a resume seek).
        /// </summary>
        private void analyzeVideoPositions(int milliseconds)
        {
            Dispatcher.Invoke(() =>
            {
                progressBar.Maximum = appliedMedia.Length;
                progressBar.Value = milliseconds;
            });
            if (Math.Abs(appliedMedia.Time - milliseconds) > 1000)
                appliedMedia.Time = milliseconds;
        }

        /// <summary>
        /// Back to the start: the progress bar at 0, its timer stopped.
        /// </summary>
        private void ResetUi()
        {
            _timerCounter.Stop();
            Dispatcher.Invoke(() => progressBar.Value = 0);
        }
    }
}
