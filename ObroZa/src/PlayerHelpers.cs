using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EmbedIO;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using Xamarin.Forms;

namespace ObroZa.Resources
{
    /// <summary>
    /// Texts of the PDF viewer's alerts, as the app's resource tables name them.
    /// </summary>
    public static class Strings
    {
        public const string Validate_Content_Member = "The content {0} cannot be opened.", Msg_Warning = "Warning", Msg_Ok = "OK",
            Launch_Execed_Plays = "This content has been opened as often as it may be.", Msg_Mensagem = "Message",
            Warning_Title = "Saved", Message_Success = "The document was saved.";
    }

    public static class Settings
    {
        public const string DeviceIOS = "iOS", DeviceAndroid = "Android";

        /// <summary>
        /// The container file that the viewer's document is saved to: the file it was read from.
        /// </summary>
        public const string PathGeneric = "{0}";
    }
}

namespace ObroZa
{
    /// <summary>
    /// Texts of the video player's alerts, as the app's resource tables name them.
    /// </summary>
    public static class Resource
    {
        public const string Canplaywaterfallplayerlength = "Watch time", Canplaywaterfallplayerplayerlength = "The watch time allowed for this product is used up.",
            Canplaywaterfallplayerlengthcancell = "OK", ChangeOrientationtitel = "Display changed",
            ChangeOrientation = "The video stops when the display changes.", ChangeOrientationOK = "OK";
    }

    public static partial class AppResources
    {
        /// <summary>
        /// The local web server of the HLS player, the route of its web API and the playlist address it serves.
        /// </summary>
        public const string HLSHTTPPath = "http://127.0.0.1:5476/", ROOTPath = "/api", M3uLockPath = "http://127.0.0.1:5476/api/";
    }

    public static class WelsatroSettings
    {
        /// <summary>
        /// The local web server of a content, on the port given in place of {0}.
        /// </summary>
        public const string WelsatroLocalWebServer = "http://127.0.0.1:{0}/";
    }

    /// <summary>
    /// The address the players log for this device: the one it has on its network. No outside service is asked.
    /// </summary>
    public static class PublicIpProvider
    {
        public static string GetPublicIpAddress()
        {
            try
            {
                return Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))?.ToString() ?? "127.0.0.1";
            }
            catch (SocketException)
            {
                return "127.0.0.1";
            }
        }

        public static string Get() => GetPublicIpAddress();
    }

    /// <summary>
    /// Readers that the online video player takes its content, product and tracking figures through.
    /// </summary>
    public static class ContentReader
    {
        public static Content Get(M3U8PlayDetails details) => details.activeContent;
    }

    public static class LicenseReader
    {
        public static Product Get(M3U8PlayDetails details) => details.activeProduct;
    }

    public static class ContentIds
    {
        public static int? Get(Content content) => content.Id;
    }

    public static class ContentKeyLookup
    {
        /// <summary>
        /// The product a content belongs to.
        /// </summary>
        public static int Get(Content content) => content.ProductId;
    }

    public static class ContentKeyResolver
    {
        public static int Get(Content content) => content.ContentKey;
    }

    public static class DeviceTypeProvider
    {
        public static string Get(IDeviceService device) => device.DeviceType();
    }

    public static class ContentDurationProvider
    {
        /// <summary>
        /// The opens that the product's serial key allows.
        /// </summary>
        public static int Get(Product product) => product.SerialKeyOpens;
    }

    public static class ContentDurationReader
    {
        /// <summary>
        /// The watch time that the serial key allows, as a multiple of a content's length.
        /// </summary>
        public static float Get(Product product) => product.SerialKeyWatchTime;
    }

    public static class ContentTitleReader
    {
        public static int Get(Product product) => product.SerialKeyEWatchTimeType;
    }

    public static class ContentFlagLookup
    {
        public static long Get(Content content) => content.DurationInSeconds;
    }

    public static class RoyaltyAmountReader
    {
        /// <summary>
        /// The hours of watch time that the whole product allows.
        /// </summary>
        public static int Get(Content content) => content.ProductTotalAllowedDuration;
    }

    public static class AnalyticsStartLookup
    {
        public static long Get(Analytics21 analytics) => analytics.AdditionalOpens;
    }

    public static class AdditionalOpensReader
    {
        public static long Get(Analytics21 analytics) => analytics.ConsumedOpens;
    }

    public static class AdditionalWatchTimeReader
    {
        public static float Get(Analytics21 analytics) => analytics.AdditionalWatchTime;
    }

    public static class AnalyticsStats
    {
        public static long Get(Analytics21 analytics) => analytics.ConsumedWatchTime;
    }

    public static class OpensCounter
    {
        public static long Get(AnalyticsDetails21 details) => details.OpensDetails;
    }

    public static class DetailStats
    {
        public static long Get(AnalyticsDetails21 details) => details.WatchTimeInSecondsDetails;
    }

    public static class WatchTimeReader
    {
        /// <summary>
        /// The seconds watched in this session.
        /// </summary>
        public static long Get(ContentValidationTrackingModel tracking) => tracking.WatchTimeInSecondsDebitForAnalyticsLog;
    }

    public static class AnalyticsWatchTimeReader
    {
        /// <summary>
        /// The content's watch time on this device, the stored seconds and this session's.
        /// </summary>
        public static long Get(ContentValidationTrackingModel tracking) => tracking.WatchTimeInSecondsDebitFromAnalyticsDetails;
    }
}

namespace ObroZa.Providers
{
    /// <summary>
    /// Serves one content file at the base route of a local web server: the file itself, or for a file of the app's own
    /// container format the content that the container holds (read through the platform's container service).
    /// </summary>
    public class WelsatroIndexModule : WebModuleBase
    {
        readonly string _filePath;
        readonly string _contentType;

        public WelsatroIndexModule(string baseRoute, string filePath) : this(baseRoute, filePath, null)
        {
        }

        protected WelsatroIndexModule(string baseRoute, string filePath, string contentType) : base(baseRoute)
        {
            _filePath = filePath;
            _contentType = contentType;
        }

        protected override async Task OnRequestAsync(IHttpContext context)
        {
            if (context.RequestedPath != "/")
            {
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                return;
            }
            var name = _filePath;
            Stream content;
            if (string.Equals(Path.GetExtension(_filePath), GlobalSetting.WelsatroExtension, StringComparison.OrdinalIgnoreCase))
            {
                var container = DependencyService.Get<IContainerService>();
                name = container.GetContentInfo(_filePath, AppSettings.WelsatroAudioDigestId)?.FileName ?? "";
                content = container.GetStream(_filePath, name);
            }
            else
                content = File.Exists(_filePath) ? File.OpenRead(_filePath) : null;
            if (content == null)
            {
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                return;
            }
            using (content)
            {
                context.Response.ContentType = _contentType ?? ContentTypeOf(name);
                await content.CopyToAsync(context.Response.OutputStream);
            }
        }

        static string ContentTypeOf(string name)
        {
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".html":
                case ".htm":
                    return "text/html";
                case ".pdf":
                    return "application/pdf";
                case ".mp4":
                    return "video/mp4";
                default:
                    return "application/octet-stream";
            }
        }
    }

    /// <summary>
    /// Serves one video file at the base route of a local web server, as MP4.
    /// </summary>
    public class WelsatroIndexMp4Module : WelsatroIndexModule
    {
        public WelsatroIndexMp4Module(string baseRoute, string filePath) : base(baseRoute, filePath, "video/mp4")
        {
        }
    }
}

namespace ObroZa.Models
{
    /// <summary>
    /// A video that the native player is asked to play: its content and the content's active media.
    /// </summary>
    public class LorvizaRequest
    {
        public LorvizaVideoContent VideoLorvizaContent { get; set; }
    }

    public class LorvizaVideoContent
    {
        public LorvizaActiveMedia PlatformVideoActiveMediaByVideoRepForWelsatro { get; set; }
    }

    public class LorvizaActiveMedia
    {
        public string MediaUrl { get; set; }
    }
}
