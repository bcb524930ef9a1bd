/*
 * Declares a file downloader keyed by URL, folder and content id: start, delete or cancel
 * downloads, query the saved path, and observe completion and progress through events.
 */
using System;
using System.Threading.Tasks;

namespace ObroZa.Interfaces
{
    public interface IDownloader
    {
        Task<string> DownloadedFilePath(string url, string folder);
        void DownloadFile(string url, string folder, int ContentId);
        void DeleteFile(string url, string folder, int ContentId);
        void CancelAsync();
        void CancelAsync(int ContentId);
        string FilePath { get; set; }
        bool IsActive { get; set; }
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
        event EventHandler<DownloadProgressEventArgs> OnFileDownloadProgressChanged;
    }
}
