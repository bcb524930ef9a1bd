// Stands in for the WPF platform of Xamarin.Forms (not served, and WPF does not run here): the platform services, device
// info, system resources and the store of Application.Properties that Forms asks its platform for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ObroZa.Host
{
    sealed class PlatformServices : IPlatformServices
    {
        readonly MainLoop _loop;
        readonly Action<Uri> _openUri;

        public PlatformServices(MainLoop loop, Action<Uri> openUri)
        {
            _loop = loop;
            _openUri = openUri;
        }

        public bool IsInvokeRequired => !_loop.IsMainThread;

        public string RuntimePlatform => Device.WPF;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _loop.BeginInvoke(action);

        public Ticker CreateTicker() => new LoopTicker(_loop);

        /// <summary>The loaded assemblies, Xamarin.Forms.Xaml among them (XAML pages need it).</summary>
        public Assembly[] GetAssemblies() =>
            AppDomain.CurrentDomain.GetAssemblies().Append(typeof(Xamarin.Forms.Xaml.Extensions).Assembly).Distinct().ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small or NamedSize.Caption => 12,
            NamedSize.Medium => 16,
            NamedSize.Large => 20,
            NamedSize.Subtitle => 18,
            NamedSize.Title => 22,
            NamedSize.Header => 24,
            _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            var response = await client.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The host has no isolated storage.");

        public void OpenUriAction(Uri uri) => _openUri(uri);

        /// <summary>Calls <paramref name="callback"/> on the main loop every <paramref name="interval"/> while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _loop.PostBackground(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() { }

        /// <summary>Nothing is drawn, so views have no size of their own.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        sealed class LoopTicker : Ticker
        {
            readonly MainLoop _loop;
            Timer _timer;

            public LoopTicker(MainLoop loop) => _loop = loop;

            protected override void EnableTimer() =>
                _timer = new Timer(_ => _loop.PostBackground(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }
    }

    /// <summary>The host's window: a fixed size, since the text renderer draws nothing.</summary>
    sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1280, 800);

        public override Size ScaledScreenSize => PixelScreenSize;

        public override double ScalingFactor => 1;
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Keeps Application.Properties in a file under the app-data folder; reads and writes need no main loop.</summary>
    sealed class PropertiesStore : IDeserializer
    {
        static readonly DataContractSerializer Serializer = new(typeof(Dictionary<string, object>));

        static string FilePath => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "properties.xml");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath))
                return Task.FromResult<IDictionary<string, object>>(null);
            using var stream = File.OpenRead(FilePath);
            return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using var stream = File.Create(FilePath);
            Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }
}
