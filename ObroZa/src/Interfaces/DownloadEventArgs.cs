using System;

namespace ObroZa.Interfaces
{
    /// <summary>
    /// End of a download: saved, cancelled, or neither when it failed.
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        public DownloadEventArgs(int fileId, bool fileSaved, bool isCancelled)
        {
            FileId = fileId;
            FileSaved = fileSaved;
            IsCancelled = isCancelled;
        }

        public int FileId { get; }
        public bool FileSaved { get; }
        public bool IsCancelled { get; }
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public int ID { get; set; }
        public string Type { get; set; }
        public double DownloadPercentage { get; set; }
    }
}
