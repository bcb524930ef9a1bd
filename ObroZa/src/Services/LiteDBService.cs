using System.IO;
using ObroZa.Services.Settings;
using Xamarin.Essentials;

namespace ObroZa.Services
{
    /// <summary>
    /// The LiteDB file of the local product list, in the app-data folder. Shared mode lets the
    /// service open it again while an earlier repository is still open.
    /// </summary>
    public static class LiteDBService
    {
        public static string GetLiteDb() => "Filename=" + Path.Combine(FileSystem.AppDataDirectory, "products.db") + ";Connection=shared";
    }

    /// <summary>
    /// The signed-in user's values that the local product store is keyed by.
    /// </summary>
    public static class Preferences
    {
        public static int UserId(ISettingsService settings) => settings.UserId;

        /// <summary>
        /// The access token under which this device's activations are listed.
        /// </summary>
        public static string ActivatedDevice(ISettingsService settings) => settings.AuthAccessToken;
    }
}
