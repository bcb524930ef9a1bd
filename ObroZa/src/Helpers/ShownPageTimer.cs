using System;
using Xamarin.Forms;

namespace ObroZa.Helpers
{
    /// <summary>
    /// Runs a player page's check every 10 seconds on the main thread while the page is shown: Start, when the
    /// page appears, begins a run and Stop, when it disappears, ends it. Once the check returns false it has
    /// stopped for good, and Start begins nothing more.
    /// </summary>
    public class ShownPageTimer
    {
        int run;
        bool ended;

        public void Start(Func<bool> check)
        {
            if (ended)
                return;
            int current = ++run;
            Device.StartTimer(TimeSpan.FromSeconds(10), () =>
            {
                if (current != run)
                    return false;
                ended = !check();
                return !ended;
            });
        }

        public void Stop() => run++;
    }
}
