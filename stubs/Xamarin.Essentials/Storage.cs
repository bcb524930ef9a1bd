// Stand-in for Xamarin.Essentials (its served build has no implementation here): folders, preferences and secure storage in files under the app-data folder.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Directory.CreateDirectory(Platform.AppDataDirectory).FullName;

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Platform.AppDataDirectory, "cache")).FullName;
    }

    public static class Preferences
    {
        public static string Get(string key, string defaultValue) =>
            KeyValueFile.Read("preferences.txt").TryGetValue(key, out var value) ? value : defaultValue;
    }

    public static class SecureStorage
    {
        /// <summary>The stored value, or null when the key was never stored. The store is not encrypted here.</summary>
        public static Task<string> GetAsync(string key) =>
            Task.FromResult(KeyValueFile.Read("securestorage.txt").TryGetValue(key, out var value) ? value : null);
    }

    /// <summary>A file of <c>key=value</c> lines in the app-data folder.</summary>
    static class KeyValueFile
    {
        public static Dictionary<string, string> Read(string name)
        {
            var values = new Dictionary<string, string>();
            var path = Path.Combine(Platform.AppDataDirectory, name);
            if (!File.Exists(path))
                return values;
            foreach (var line in File.ReadAllLines(path))
            {
                var separator = line.IndexOf('=');
                if (separator > 0)
                    values[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
            return values;
        }
    }
}
