// Stands in for the WPF head's platform services (005 cannot run here): what MainWindow registers, plus the downloader,
// answered from this machine. Windows that WPF would open (PDF viewer, exam, report, chat) are printed instead.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObroZa.Contracts;
using ObroZa.Interfaces;
using ObroZa.Models;
using ObroZa.Services.Settings;

namespace ObroZa.Host
{
    /// <summary>
    /// The content container. The native container library cannot be had, so a container is a zip archive: the
    /// archive comment holds the storage comments (JSON), entry <c>name</c> a file and entry <c>name.comment</c> its
    /// comments. The container's encryption is not reproduced: keys are taken and not used.
    /// </summary>
    public class ContainerService : IContainerService
    {
        ZipArchive _archive;
        JObject _comments = new JObject();

        public void Init(string key) { }

        public bool Active => _archive != null;

        public void Open(string containerFile, string key, bool readOnly = false)
        {
            Close();
            _archive = ZipFile.Open(containerFile, readOnly ? ZipArchiveMode.Read : File.Exists(containerFile) ? ZipArchiveMode.Update : ZipArchiveMode.Create);
            _comments = string.IsNullOrEmpty(_archive.Comment) ? new JObject() : JObject.Parse(_archive.Comment);
        }

        public int GetLibVer() => int.TryParse((string)_comments.SelectToken("__internal_info.LibNumber"), out var version) ? version : -99;

        public void SetLibVer(int libVer)
        {
            _comments["__internal_info"] = new JObject { ["LibNumber"] = libVer.ToString() };
            _archive.Comment = _comments.ToString(Formatting.None);
        }

        public bool FileExists(string fileName) => _archive.GetEntry(fileName) != null;

        public Stream OpenFile(string fileName, string key, string password = "") => Read(_archive, fileName);

        public Stream OpenFileEx(string fileName, string key) => Read(_archive, fileName);

        public Stream CreateFileEx(string fileName)
        {
            _archive.GetEntry(fileName)?.Delete();
            return _archive.CreateEntry(fileName).Open();
        }

        public void DeleteFile(string fileName) => _archive.GetEntry(fileName)?.Delete();

        /// <summary>Writes the archive's changes and closes it.</summary>
        public void Close(bool force = false)
        {
            _archive?.Dispose();
            _archive = null;
        }

        public Product GetProduct() => new Product
        {
            Id = (int)productid,
            ProductCode = (int)productcode,
            Name = productname,
            ContactName = contactname,
            ContactEmail = contactemail,
            ContactMobile = contactmobile,
            EOpens = (short)eopens,
            EWatchTime = (short)ewatchtime,
            EValidity = (short)evalidity,
            Opens = (int)opens,
            WatchTime = float.Parse(watchtime),
            ValidityInDays = (int)validity,
            TenantId = (int)tenantid,
        };

        /// <summary>The comments of a file, read from the container at <paramref name="filePath"/>; null when it has none.</summary>
        public ContentInfo GetContentInfo(string filePath, string fileName)
        {
            try
            {
                using var archive = ZipFile.OpenRead(filePath);
                using var comments = Read(archive, fileName + ".comment");
                return JsonConvert.DeserializeObject<ContentInfo>(new StreamReader(comments).ReadToEnd());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public s3json GetJsonInfo(string filePath)
        {
            if (!FileExists(filePath))
                return null;
            using var file = OpenFile(filePath, null);
            return JsonConvert.DeserializeObject<s3json>(new StreamReader(file).ReadToEnd());
        }

        public Stream GetStream(string filePath, string fileName)
        {
            try
            {
                using var archive = ZipFile.OpenRead(filePath);
                return Read(archive, fileName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A file's bytes as a seekable stream of its own.</summary>
        static Stream Read(ZipArchive archive, string fileName)
        {
            var entry = archive.GetEntry(fileName) ?? throw new FileNotFoundException($"{fileName} is not in the container");
            var copy = new MemoryStream();
            using (var stream = entry.Open())
                stream.CopyTo(copy);
            copy.Position = 0;
            return copy;
        }

        string Info(string key, string fallback = null) => (string)_comments[key] ?? fallback;

        long Long(string key, string fallback = "0") => long.Parse(Info(key, fallback));

        public long contentid => Long("contentid");
        public string contentname => Info("contentname");
        public string contenttitle => Info("contenttitle");
        public long sortorder => Long("sortorder");
        public long contentkey => Long("contentkey");
        public long contenttype => Long("contenttype");
        public string filename => Info("filename");
        public long contentsize => Long("contentsize");
        public string extension => Info("extension");
        public string imageurl => Info("imageurl");
        public long durationinseconds => Long("durationinseconds");
        public string mimetype => Info("mimetype");
        public string displayname => Info("displayname");
        public long publisherid => Long("publisherid");
        public string publishername => Info("publishername");
        public string publisheremail => Info("publisheremail");
        public bool allowedsecondscreen => bool.Parse(Info("allowedsecondscreen", "false"));
        public DateTime encryptiondate => DateTime.Parse(Info("encryptiondate"));
        public long contentlength => Long("contentlength");
        public long productid => Long("productid");
        public long productcode => Long("productcode");
        public string productname => Info("productname");
        public string contactname => Info("contactname");
        public string contactmobile => Info("contactmobile");
        public string contactemail => Info("contactemail");
        public long eopens => Long("eopens");
        public long ewatchtime => Long("ewatchtime");
        public long evalidity => Long("evalidity");
        public long opens => Long("opens", "15");
        public string watchtime => Info("watchtime", "10");
        public long validity => Long("validity", "31");
        public long validityindays => Long("validityindays");
        public long tenantid => Long("tenantid");
        public long revision => Long("revision");
    }

    /// <summary>The PDF viewer window is the platform's: the host prints what it would open.</summary>
    public class PdfService : IPdfService
    {
        public void OpenPdfViewer(string filePath, Product product) => HostSession.Print($"pdf viewer: {filePath} (product {product?.Id})");

        public void OpenPdfViewer(string filePath) => HostSession.Print($"pdf viewer: {filePath}");
    }

    /// <summary>The exam, report and chat windows are the platform's: the host prints what it would open.</summary>
    public class WebService : IWebService
    {
        public void OpenMcqExam(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService) =>
            HostSession.Print($"exam window: content {content?.Id}, product {product?.Id}");

        public void OpenMCQReport(ExamAttemptList examAttemptList, Content content, Product product, ISettingsService settingsService) =>
            HostSession.Print($"exam report window: content {content?.Id}, product {product?.Id}");

        public void OpenChatv1(ProductRetrive productRetrive)
        {
            if (productRetrive?.EntityId is not null)
                HostSession.Print($"chat window: product {productRetrive.EntityId}");
        }

        public void OpenChatv2(string productId, string userId) => HostSession.Print($"chat window: product {productId}, user {userId}");
    }

    /// <summary>This machine as the app sees it: a desktop with no screen, which the host cannot protect from capture.</summary>
    public class DeviceService : IDeviceService
    {
        /// <summary>This machine's key; OBROZA_DEVICE_KEY, when set, names the device instead (e.g. the device of the seed's activations).</summary>
        public string Id() => Environment.GetEnvironmentVariable("OBROZA_DEVICE_KEY") is { Length: > 0 } key ? key
            : File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;

        public void SetSecure(string secureKey = "") { }

        public void SetSecure(IntPtr intPtr, string secureKey = "") { }

        public bool IsRunningOnVm() => false;

        public int ActiveScreens() => 1;

        public bool IsLaptop() => true;

        /// <summary>True, as the WPF head answers: the checks that call it let the desktop through (the details
        /// screen refuses to deregister with "only available for Desktop Platform" when it is false).</summary>
        public bool IsMobilePlatform() => true;

        public bool IsTablet() => false;

        /// <summary>No Bluetooth device of this machine stands in the way.</summary>
        public bool CheckBluetoothConnectivity() => true;

        public bool CheckifDeviceisFoldable() => false;

        /// <summary>A desktop opens every product, not only those marked for offline use.</summary>
        public int DeviceLevel => 1;

        /// <summary>This machine keeps no role of its own: 0, the role of a product open to every user.</summary>
        public int GetRoleId() => 0;

        /// <summary>On a network the connection counts as good; with no network it is weak.</summary>
        public int NetworkSpeed => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? 1 : 2;

        /// <summary>This machine's display does not turn.</summary>
        public Task SetDisplayOrientation(DisplayOrientation orientation) => Task.CompletedTask;

        public string AppDir() => Xamarin.Essentials.FileSystem.AppDataDirectory;

        public string CreateDirectoryForCaptcha() => Directory.CreateDirectory(Path.Combine(AppDir(), "captcha")).FullName;

        public string DbPath() => Path.Combine(AppDir(), "RPDB-NEW.welsatro");

        public string SysInfo() => $"{Environment.MachineName}_{Environment.ProcessorCount}_{Environment.OSVersion}";

        public string DeviceType() => "DESKTOP";

        public bool HasInternetAccess() => Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;

        public string AppVer() => $"WPF {GetAppVersion()}";

        public string GetAppVersion() => typeof(HostSession).Assembly.GetName().Version.ToString();

        public int FreeTcpPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void CopyTextToClipboard(string text) => HostSession.Print($"clipboard: {text}");
    }

    /// <summary>
    /// The host has no file dialog: a pick takes the next path given by the typed command <c>pick &lt;path&gt;</c> (one
    /// pick each); with none given it comes back cancelled, as WPF's does (an empty path).
    /// </summary>
    public class FilePickerService : IFilePickerService
    {
        static readonly ConcurrentQueue<string> Picks = new();

        public static void Give(string path) => Picks.Enqueue(Path.GetFullPath(path));

        public static void Forget() => Picks.Clear();

        /// <summary>The next given path; null is a cancelled pick.</summary>
        public static string Next() => Picks.TryDequeue(out var path) ? path : null;

        public Task<PickedFile> GetFileAsync() => Task.FromResult(new PickedFile { FilePath = Next() ?? string.Empty });

        public Task<List<PickedFile>> GetFilesAsync() =>
            Task.FromResult(Next() is { } path ? new List<PickedFile> { new PickedFile { FilePath = path } } : new List<PickedFile>());

        /// <summary>The PDFs of the given folder, as WPF's folder pick gives them.</summary>
        public Task<List<PickedFile>> GetFilesFromFolderAsync(bool Recursive = true, int MaxFiles = 100) => Task.FromResult(Next() is { } folder
            ? Directory.GetFiles(folder, "*.pdf", Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Take(MaxFiles).Select(file => new PickedFile { FilePath = file }).ToList()
            : new List<PickedFile>());

        public Task<string> GetFolderAsync() => Task.FromResult(Next() ?? string.Empty);
    }

    /// <summary>Downloads into a folder under the user's documents folder, as the WPF head's downloader does, reporting progress and the end through its events.</summary>
    public class Downloader : IDownloader
    {
        readonly ConcurrentDictionary<int, CancellationTokenSource> _downloads = new();

        public string FilePath { get; set; }

        public bool IsActive { get; set; }

        public event EventHandler<DownloadEventArgs> OnFileDownloaded;

        public event EventHandler<DownloadProgressEventArgs> OnFileDownloadProgressChanged;

        static string PathOf(string url, string folder) =>
            Path.Combine(Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), folder)).FullName, Path.GetFileName(new Uri(url).LocalPath));

        public Task<string> DownloadedFilePath(string url, string folder)
        {
            if (url == null)
                return Task.FromResult(string.Empty);
            FilePath = PathOf(url, folder);
            return Task.FromResult(File.Exists(FilePath) ? FilePath : string.Empty);
        }

        public async void DownloadFile(string url, string folder, int ContentId)
        {
            var path = FilePath = PathOf(url, folder);
            if (File.Exists(path))
            {
                OnFileDownloaded?.Invoke(this, new DownloadEventArgs(ContentId, true, false));
                return;
            }
            var cancel = _downloads[ContentId] = new CancellationTokenSource();
            IsActive = true;
            try
            {
                using var client = new HttpClient();
                using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                response.EnsureSuccessStatusCode();
                var total = response.Content.Headers.ContentLength ?? 0;
                using (var source = await response.Content.ReadAsStreamAsync(cancel.Token))
                using (var target = File.Create(path + ".part"))
                {
                    var buffer = new byte[81920];
                    long done = 0;
                    int read;
                    while ((read = await source.ReadAsync(buffer, cancel.Token)) > 0)
                    {
                        await target.WriteAsync(buffer.AsMemory(0, read), cancel.Token);
                        done += read;
                        if (total > 0)
                            OnFileDownloadProgressChanged?.Invoke(this, new DownloadProgressEventArgs { ID = ContentId, Type = nameof(Content), DownloadPercentage = 100.0 * done / total });
                    }
                }
                File.Move(path + ".part", path, true);
                OnFileDownloaded?.Invoke(this, new DownloadEventArgs(ContentId, true, false));
            }
            catch (Exception)
            {
                File.Delete(path + ".part");
                OnFileDownloaded?.Invoke(this, new DownloadEventArgs(ContentId, false, cancel.IsCancellationRequested));
            }
            finally
            {
                _downloads.TryRemove(ContentId, out _);
                IsActive = !_downloads.IsEmpty;
            }
        }

        public void DeleteFile(string url, string folder, int ContentId)
        {
            File.Delete(FilePath = PathOf(url, folder));
            OnFileDownloaded?.Invoke(this, new DownloadEventArgs(ContentId, false, true));
        }

        public void CancelAsync()
        {
            foreach (var download in _downloads.Values)
                download.Cancel();
        }

        public void CancelAsync(int ContentId)
        {
            if (_downloads.TryGetValue(ContentId, out var download))
                download.Cancel();
        }
    }
}
