// Stand-in for Xamarin.Essentials (its served build has no implementation here): links and file picks handed to the program that runs the app.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Platform.OpenUri?.Invoke(uri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => Browser.OpenAsync(uri);

        /// <summary>False when nothing takes links.</summary>
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Platform.OpenUri?.Invoke(uri);
            return Task.FromResult(Platform.OpenUri != null);
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync()
        {
            var path = Platform.PickFile();
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }
}
