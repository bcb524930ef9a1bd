using ObroZa.Interfaces;
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.ComponentModel;

namespace ObroZa.WPF
{
    public class Downloader_WPF : IDownloader
    {
        public ObservableCollection<WebClient> webClients = new ObservableCollection<WebClient>();
        private event EventHandler<DownloadEventArgs> handler;
        private event EventHandler<DownloadProgressEventArgs> _handler;

        private string filepath;
        public event EventHandler<DownloadEventArgs> OnFileDownloaded { add { handler += value; } remove { handler -= value; } }

        public event EventHandler<DownloadProgressEventArgs> OnFileDownloadProgressChanged { add { _handler += value; } remove { _handler -= value; } }


        public string FilePath { get => filepath; set => filepath = value; }
        private bool isActive;
        public bool IsActive { get => isActive; set => isActive = value; }

        public async void DownloadFile(string url, string folder, int ContentId)
        {

            try
            {
                var _filepath = string.Empty;
                var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), folder);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                try
                {
                    _filepath = Path.Combine(path, Path.GetFileName(url));
                    FilePath = _filepath;
                    if (File.Exists(_filepath))
                    {
                        if (handler != null)
                        {
                            handler(this, new DownloadEventArgs(Convert.ToInt32(ContentId.ToString()), true, false));
                        }
                    }
                    else
                    {
                        WebClient client = new WebClient();
                        client.Headers.Clear();
                        client.Headers.Add("id", ContentId.ToString());
                        client.DownloadFileCompleted += Client_DownloadFileCompleted;
                        client.DownloadProgressChanged += Client_DownloadProgressChanged;
                        client.DownloadFileAsync(new Uri(url), _filepath);
                        webClients.Add(client);
                        IsActive = true;
                    }
                }
                catch (Exception ex)
                {
                    if (handler != null)
                    {
                        handler(this, new DownloadEventArgs(ContentId, false, false));
                    }
                }

            }
            catch (Exception ex)
            {

                throw;
            }
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var client = (WebClient)sender;
            webClients.Remove(client);
            IsActive = webClients.Count > 0;
            handler?.Invoke(this, new DownloadEventArgs(Convert.ToInt32(client.Headers["id"]), !e.Cancelled && e.Error == null, e.Cancelled));
        }

        private void Client_DownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _handler?.Invoke(this, new DownloadProgressEventArgs { ID = Convert.ToInt32(((WebClient)sender).Headers["id"]), DownloadPercentage = e.ProgressPercentage });
        }

        public void DeleteFile(string url, string folder, int ContentId)
        {
            var _filepath = string.Empty;
            var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), folder);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            try
            {
                _filepath = Path.Combine(path, Path.GetFileName(url));
                FilePath = _filepath;
                if (File.Exists(_filepath))
                {
                    File.Delete(_filepath);
                    if (handler != null)
                    {
                        handler(this, new DownloadEventArgs(ContentId, false, true));
                    }
                }
                else
                {
                    if (handler != null)
                    {
                        handler(this, new DownloadEventArgs(ContentId, false, true));
                    }
                }
            }
            catch (Exception ex)
            {
                if (handler != null)
                {
                    handler(this, new DownloadEventArgs(ContentId, false, true));
                }
            }
        }

        public async Task<string> DownloadedFilePath(string url, string folder)
        {

            try
            {
                if (url == null)
                {
                    return String.Empty;
                }
                var _filepath = string.Empty;
                try
                {
                    var path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), folder, Path.GetFileName(url));

                    _filepath = path;
                    FilePath = _filepath;
                    if (File.Exists(_filepath))
                    {
                        return _filepath;
                    }

                    else
                    {
                        return String.Empty;
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return String.Empty;
                }

            }
            catch (Exception ex)
            {

                throw;
            }
        }

        public void CancelAsync()
        {
            foreach (var item in webClients)
            {
                if (item != null)
                {
                    item.CancelAsync();
                }
            }
            webClients = new ObservableCollection<WebClient>();
        }

        public void CancelAsync(int ContentId)
        {
            try
            {
                foreach (var item in webClients.Where(a => Convert.ToInt32(a.Headers["id"]) == ContentId))
                {
                    item.CancelAsync();
                }
                webClients = new ObservableCollection<WebClient>(webClients.Where(a => Convert.ToInt32(a.Headers["id"]) != ContentId));
            }
            catch (Exception ex)
            {

            }
        }
    }
}
