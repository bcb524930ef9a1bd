// Stand-in for Xamarin.Essentials (its served build has no implementation here): what the program that runs the app hands in.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>The app-data folder; preferences, secure storage and the cache folder live under it.</summary>
        public static string AppDataDirectory { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObroZa");

        /// <summary>Opens a link (Launcher, Browser); the host prints it.</summary>
        public static Action<Uri> OpenUri { get; set; }

        /// <summary>Runs an action on the main thread, and tells whether the caller is on it.</summary>
        public static Action<Action> BeginInvokeOnMainThread { get; set; } = action => action();

        public static Func<bool> IsMainThread { get; set; } = () => true;

        /// <summary>Asks for a file to open; null is a cancelled pick.</summary>
        public static Func<string> PickFile { get; set; } = () => null;
    }
}
