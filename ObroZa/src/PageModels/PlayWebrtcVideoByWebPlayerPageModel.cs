/*
 * Plays a live WebRTC stream in an embedded web player by building the player page URL into
 * SourceUrl, which the view binds to. Init takes the product and its retrieval record from
 * navigation data, builds the URL from values already held in InitialData, and logs the play.
 * ReconnectCommand runs LoadStream, which decrypts the server addresses and secret from
 * ProductRetrive, signs a short-lived JWT, checks the stream status, fetches a fresh token,
 * rebuilds the URL and logs again. While the page is shown, a page timer is given CheckPlayback.
 * Leaving, going back or failing a check clears SourceUrl to empty the player.
 */
using System;
using ObroZa.Helpers;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using FreshMvvm;
using JWT;
using JWT.Algorithms;
using JWT.Serializers;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Extensions;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Utilities;
using Serenity.Services;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    /// <summary>
    /// Init must first receive a PlayMembers object, because SaveUserLog, CheckPlayback and
    /// OpenChatv2 read CurrentProduct without checking it for null.
    /// </summary>
    public class PlayWebrtcVideoByWebPlayerPageModel : FreshBasePageModel
    {

        private string sourceUrl;

        /// <summary>
        /// The ordinal comparison means that assigning the same URL again raises no notification.
        /// Assigning an empty string is how every path here stops playback.
        /// </summary>
        public string SourceUrl
        {
            get => sourceUrl;
            set
            {
                if (!string.Equals(sourceUrl, value, StringComparison.Ordinal))
                {
                    sourceUrl = value;
                    RaisePropertyChanged("SourceUrl");
                }
            }
        }

        private Product currentproduct;
        /// <summary>
        /// Also notifies ProductName, so anything bound to it refreshes whenever the product
        /// changes.
        /// </summary>
        public Product CurrentProduct
        {
            get => currentproduct;
            set
            {
                if (!object.Equals(currentproduct, value))
                {
                    currentproduct = value;
                    RaisePropertyChanged("CurrentProduct");
                    RaisePropertyChanged("ProductName");
                }
            }
        }
        private ProductRetrive productretrive;
        /// <summary>
        /// Also notifies CurrentDescription alongside the record itself.
        /// </summary>
        public ProductRetrive ProductRetrive
        {
            get => productretrive;
            set
            {
                if (!object.Equals(productretrive, value))
                {
                    productretrive = value;
                    RaisePropertyChanged("ProductRetrive");
                    RaisePropertyChanged("CurrentDescription");
                }
            }
        }


        private readonly IDeviceService _deviceService;
        private readonly IWebService _webservice;
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Only LoadStream uses this, to decrypt the three encrypted settings.
        /// </summary>
        private readonly BCCrypt bCCrypt;
        /// <summary>
        /// The settings service is injected, while the device and web services are resolved through
        /// the Xamarin.Forms DependencyService.
        /// </summary>
        public PlayWebrtcVideoByWebPlayerPageModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
            _deviceService = DependencyService.Get<IDeviceService>();

            _webservice = DependencyService.Get<IWebService>();
            bCCrypt = new BCCrypt();
        }

        /// <summary>
        /// Posts a usage record for the current product. playMode is passed through unchanged, and
        /// both callers pass 1. Every exception is swallowed, whether it comes from a null
        /// TenantId, the request or a non-success status, so a logging failure never reaches the
        /// caller.
        /// </summary>
        private async Task SaveUserLog(int playMode)
        {
            try
            {
                // Id is a new Guid on every call, so each play produces its own record.
                ConfUserLogs userLog = new ConfUserLogs
                {
                    DisplayName = _settingsService.DisplayName,
                    Email = _settingsService.Email,
                    Id = Guid.NewGuid(),
                    InsertDate = DateTime.Now,
                    InsertUserId = _settingsService.UserId,
                    IsActive = 1,
                    MobileNumber = CurrentProduct.UserMobilePhoneNumber,
                    PlayMode = playMode,
                    ProductName = CurrentProduct.Name,
                    SerialiKey = InitialData.SERIALKEY,
                    TenantId = CurrentProduct.TenantId.Value,
                    UpdateDate = DateTime.Now,
                    UpdateUserId = _settingsService.UserId
                };

                // The entity is nested under the Entity property of the serialized request body.
                var saveRequest = new SaveRequest<ConfUserLogs>();
                saveRequest.Entity = userLog;
                string json = JsonConvert.SerializeObject(saveRequest);

                HttpClient client = new HttpClient();
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = new Uri("https://api.example/Services/ConfUserLogs/Create"),
                };
                // The tenant travels both inside the body and as a request header.
                httpRequestMessage.Headers.Add("TenantId", CurrentProduct.TenantId.Value.ToString());
                httpRequestMessage.Headers.Add("ApiKey", "YOUR_API_KEY");
                httpRequestMessage.Content = new StringContent(json)
                {
                    Headers = { ContentType = new MediaTypeHeaderValue("application/json") }
                };

                using var response = await client.SendAsync(httpRequestMessage);
                // A non-success status throws here and ends in the empty catch below.
                response.EnsureSuccessStatusCode();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any non-null initData that is not a PlayMembers makes the cast throw. A null initData
        /// leaves the product, the URL and the log untouched.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                PlayMembers playMembers = (PlayMembers)initData;
                CurrentProduct = playMembers.product;
                ProductRetrive = playMembers.productRetrive;

                string token = InitialData.Token;
                string streamId = InitialData.StreamId;
                string amsurl = InitialData.AMSURL1;
                // LoadStream applies the same four replacements in the same order. Keep the two
                // sets identical so that both paths produce the same player host.
                amsurl = amsurl.Replace("url-part-a", "url-part-b");
                amsurl = amsurl.Replace("url-part-c", "url-part-b");
                amsurl = amsurl.Replace("url-part-d", "url-part-e");
                amsurl = amsurl.Replace("url-part-f", "");
                string displayName = InitialData.DisplayName;
                string serialKey = InitialData.SERIALKEY;

                // Both subscriberId and subscriberCode carry the serial key. The query turns on
                // autoplay with sound, fullscreen and picture-in-picture, and turns off the seek
                // bar.
                SourceUrl = string.Format("{0}/WebRTCPlayersList.html?video={1}&token={2}&autoplay=1&muted=0&displayName={3}&subscriberId={4}&subscriberCode={5}&controls=1&controlsBar=1&fullscreen=1&fullscreenButton=1&seekbar=0&pictureInPicture=1&floatingWindow=1&playerSelectButton=1&subscriberIdButton=1&stretchToFit=1&nativeVideoControl=0&keepSession=1&sessionRecovery=1", amsurl, streamId, token, displayName, serialKey, serialKey);

                // The playback check starts when the page appears.
                Task.Run(async () => await SaveUserLog(1));
            }
        }

        /// <summary>
        /// Started in ViewIsAppearing with CheckPlayback and stopped in ViewIsDisappearing.
        /// </summary>
        private readonly ShownPageTimer playbackCheck = new ShownPageTimer();

        /// <summary>
        /// Returns true when playback may continue. Otherwise it clears the player, shows an alert
        /// and returns false.
        /// </summary>
        private bool CheckPlayback()
        {
            // Offline products skip the device check. For online products a DeviceLevel above 1
            // fails: level 2 fails, while 0 or 1 passes.
            if (!CurrentProduct.IsOffline)
            {
                int deviceTier = _deviceService.DeviceLevel;
                if (deviceTier > 1)
                {
                    SourceUrl = "";
                    // The alert is not awaited, so false is returned before the user dismisses it.
                    CoreMethods.DisplayAlert("注意!", "当前设备环境不支持播放!", "确认");
                    return false;
                }
            }

            // The process scan runs only on the WPF platform and only when the OS is Windows NT
            // version 6.1. Any process whose lowercased main window title contains the listed text
            // stops playback.
            if (Device.RuntimePlatform == Device.WPF)
            {
                OperatingSystem operatingSystem = Environment.OSVersion;
                Version version = operatingSystem.Version;
                if (operatingSystem.Platform == PlatformID.Win32NT && version.Major == 6 && version.Minor == 1)
                {
                    Process[] processes = Process.GetProcesses();
                    for (int i = 0; i < processes.Length; i++)
                    {
                        Process process = processes[i];
                        if (process.MainWindowTitle.ToLower().Contains("blocked-window-title"))
                        {
                            SourceUrl = "";
                            CoreMethods.DisplayAlert("注意!", "检测到不允许的程序，无法播放!", "确认");
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Supplies the key for every AESDecryption call in LoadStream.
        /// </summary>
        private string decrypt()
        {
            return "<AES_KEY_PLACEHOLDER>";
        }

        /// <summary>
        /// Exceptions are not caught here. They propagate to ReconnectCommand, which reports them
        /// as a connection failure.
        /// </summary>
        private async Task LoadStream()
        {
            string amsurl;

            string value = "";
            string value2 = "";
            string value3 = "";
            string secret = "";
            // The property is read once into a local, so all three values come from the same
            // record.
            ProductRetrive productRetrive = ProductRetrive;
            if (productRetrive != null)
            {
                value = productRetrive.ConfSettingsEncRestUrl;
                value2 = productRetrive.ConfSettingsEncServerAddress;
                value3 = productRetrive.ConfSettingsEncApiSecretKey;
            }
            // AMSURL is the REST base for the status requests and AMSURL1 is the base of the
            // player page. Both are stored in InitialData, which is where Init reads AMSURL1 from.
            InitialData.AMSURL = bCCrypt.AESDecryption(value, decrypt(), false);
            InitialData.AMSURL1 = bCCrypt.AESDecryption(value2, decrypt(), false);
            secret = bCCrypt.AESDecryption(value3, decrypt(), false);
            amsurl = InitialData.AMSURL;

            // GenerateSec also writes InitialData.ExpiryDate, which the second request's path
            // includes, so it must run before that URL is built.
            string secmessage = GenerateSec(secret);


            // The signed JWT is sent in the Sec-WebSocket-Protocol header on both requests.
            string uri = $"{amsurl}/rest/GetToken/Live/StreamStatus/{InitialData.StreamId}";
            HttpClient client = new HttpClient();
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(uri),
                Headers = { { "Sec-WebSocket-Protocol", secmessage } },
            };

            using var response = await client.SendAsync(httpRequestMessage);

            response.EnsureSuccessStatusCode();
            var body = await response.Content.ReadAsStringAsync();

            var checkStreamStatus = await Task.Run(() => JsonConvert.DeserializeObject<StreamStatusResponse>(body));
            // Only a ResultMessage of exactly "success" proceeds. Any other value shows an alert
            // instead of throwing.
            if (checkStreamStatus.ResultMessage == "success")
            {
                // The stream id appears twice in the path, followed by the expiry written by
                // GenerateSec.
                string urlStreamStatus = $"{amsurl}/rest/GetToken/Live/StreamStatus/{InitialData.StreamId}/responsibility/{InitialData.StreamId}/timeout/{InitialData.ExpiryDate}/instanceId/0";

                HttpClient client2 = new HttpClient();
                HttpRequestMessage httpRequestMessage2 = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(urlStreamStatus),
                    Headers = { { "Sec-WebSocket-Protocol", secmessage } },
                };

                using (var response2 = await client2.SendAsync(httpRequestMessage2))
                {
                    response2.EnsureSuccessStatusCode();
                    var body2 = await response2.Content.ReadAsStringAsync();

                    var TokenDetail = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(body2));

                    // The token is stored in InitialData, so the URL below and any later Init use
                    // it.
                    InitialData.Token = TokenDetail.tokenId;
                }

                string token = InitialData.Token;
                string streamId = InitialData.StreamId;
                string playerUrl = InitialData.AMSURL1;
                playerUrl = playerUrl.Replace("url-part-a", "url-part-b");
                playerUrl = playerUrl.Replace("url-part-c", "url-part-b");
                playerUrl = playerUrl.Replace("url-part-d", "url-part-e");
                playerUrl = playerUrl.Replace("url-part-f", "");
                string displayName = InitialData.DisplayName;
                string serialKey = InitialData.SERIALKEY;

                SourceUrl = string.Format("{0}/WebRTCPlayersList.html?video={1}&token={2}&autoplay=1&muted=0&displayName={3}&subscriberId={4}&subscriberCode={5}&controls=1&controlsBar=1&fullscreen=1&fullscreenButton=1&seekbar=0&pictureInPicture=1&floatingWindow=1&playerSelectButton=1&subscriberIdButton=1&stretchToFit=1&nativeVideoControl=0&keepSession=1&sessionRecovery=1", playerUrl, streamId, token, displayName, serialKey, serialKey);

                await SaveUserLog(1);
            }
            else
            {
                await CoreMethods.DisplayAlert("注意!", $"与服务器主机连线失败，请联系客服解决此问题!", "确认");
            }
        }

        /// <summary>
        /// Builds an HS256 JWT signed with the decrypted secret, with both claims set 24 hours
        /// ahead. Example: if now is Unix time 1,700,000,000, then exp and nbfunix are both
        /// 1,700,086,400. Wrapping local time in a DateTimeOffset with the local offset makes the
        /// Unix value independent of the time zone.
        /// </summary>
        private string GenerateSec(string secret)
        {
            DateTime dateTime = DateTime.Now;
            DateTime dt = dateTime.AddHours(24);
            var dateTimeOffset = new DateTimeOffset(dt);
            long expiryDate = dateTimeOffset.ToUnixTimeSeconds();

            var payload = new Dictionary<string, object>
            {
                { "aud", "selmezo-co-za" },
                { "nbfunix", expiryDate },
                { "exp", expiryDate },

            };

            // This side effect on shared state is what ties the second request URL to this token's
            // expiry.
            InitialData.ExpiryDate = expiryDate;

            IJwtAlgorithm algorithm = new HMACSHA256Algorithm(); // symmetric
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);

            string token = encoder.Encode(payload, secret);
            return token;
        }

        /// <summary>
        /// SetSecure runs on every appearance. The timer starts only when CurrentProduct is set,
        /// meaning Init has received navigation data.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            _deviceService.SetSecure("");
            if (CurrentProduct != null)
            {
                playbackCheck.Start(CheckPlayback);
            }
        }

        /// <summary>
        /// The timer is stopped before the player is emptied.
        /// </summary>
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            playbackCheck.Stop();
            SourceUrl = "";
        }

        /// <summary>
        /// The source is cleared first, so the player stops before the page is popped.
        /// </summary>
        public Command BackCommand => new Command(async () =>
        {
            SourceUrl = "";
            await CoreMethods.PopPageModel(true, true);
        });

        public Command OpenChatv1Command => new Command(() => OpenChatv1());

        /// <summary>
        /// With no network access this does nothing and gives no message.
        /// </summary>
        private void OpenChatv1()
        {
            if (NetworkExtension.CheckNetworkAccess())
            {
                _webservice.OpenChatv1(ProductRetrive);
            }
        }

        public Command OpenChatv2Command => new Command(() => OpenChatv2());

        private void OpenChatv2()
        {
            if (NetworkExtension.CheckNetworkAccess())
            {
                // Passes the product owner's id and the signed-in user's id as strings.
                _webservice.OpenChatv2(CurrentProduct.UserId.ToString(), _settingsService.UserId.ToString());
            }
        }

        /// <summary>
        /// Any exception from LoadStream produces the same alert as a failed status check.
        /// </summary>
        public Command ReconnectCommand => new Command(async () =>
        {
            try
            {
                await LoadStream();
            }
            catch (Exception)
            {
                await CoreMethods.DisplayAlert("注意!", $"与服务器主机连线失败，请联系客服解决此问题!", "确认");
            }
        });
    }
}
