/*
 * Drives a page that plays a DRM-protected DASH stream in a web player whose address is bound to
 * SourceUrl. Init casts the navigation data to PlayMembers, fills CurrentProduct and
 * ProductRetrive, builds the first play URL from values held in the static InitialData and posts a
 * usage log in the background. While the page is shown, a timer repeatedly runs
 * RefreshTokenLoopTimer, which empties SourceUrl and ends itself when a check fails. Reconnect
 * decrypts server settings from ProductRetrive, signs a JWT with the decrypted key, checks access
 * and fetches a fresh DRM token before rebuilding SourceUrl and logging again.
 */
using FreshMvvm;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using ObroZa.Models;
using ObroZa.Contracts;
using Serenity.Services;
using System;
using ObroZa.Helpers;
using Xamarin.Essentials;
using JWT.Builder;
using Serenity;
using Microsoft.AppCenter.Crashes;
using System.Net.Http.Headers;
using Microsoft.AppCenter.Analytics;
using ObroZa.Services.Settings;
using ObroZa.Utilities;
using JWT;
using JWT.Serializers;
using JWT.Algorithms;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;


namespace ObroZa.PageModels
{
    public class PlayDashVideoByWebPlayerPageModel : FreshBasePageModel
    {
        private string _sourceUrl;
        /// <summary>
        /// Bound play address; the setter raises a change only when the text differs, so assigning
        /// the same URL again raises no notification, while assigning an empty string clears the
        /// player's address.
        /// </summary>
        public string SourceUrl
        {
            get { return _sourceUrl; }
            set
            {
                if (_sourceUrl != value)
                {
                    _sourceUrl = value;
                    RaisePropertyChanged("SourceUrl");
                }
            }
        }
        private Product currentProduct;
        /// <summary>
        /// Raises Name as well as CurrentProduct so bindings on Name refresh when the product
        /// changes; object.Equals treats two nulls as equal, so clearing an already empty product
        /// raises nothing.
        /// </summary>
        public Product CurrentProduct
        {
            get
            {
                return currentProduct;
            }
            set
            {
                if (!object.Equals(currentProduct, value))
                {
                    currentProduct = value;
                    RaisePropertyChanged("CurrentProduct");
                    RaisePropertyChanged("Name");
                }
            }
        }

        private ProductRetrive productRetrive;
        /// <summary>
        /// Full product record built from the navigation data; its encrypted settings are what
        /// Reconnect decrypts, and it is what the first chat command passes on.
        /// </summary>
        public ProductRetrive ProductRetrive
        {
            get { return productRetrive; }
            set
            {
                if (!object.Equals(productRetrive, value))
                {
                    productRetrive = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("ProductImageUrl");
                }
            }
        }
        private readonly IDeviceService deviceOperation;
        private readonly IWebService webOperation;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Decrypts the three encrypted server settings in Reconnect.
        /// </summary>
        private readonly BCCrypt bCCrypt;
        /// <summary>
        /// Started when the page appears and stopped when it disappears, so the checks only run
        /// while the page is visible.
        /// </summary>
        private readonly ShownPageTimer _refreshTimer = new ShownPageTimer();

        public PlayDashVideoByWebPlayerPageModel(ISettingsService settingsService)
        {           
            _settingsService = settingsService;
            deviceOperation = DependencyService.Get<IDeviceService>();
            bCCrypt = new BCCrypt();
            webOperation = DependencyService.Get<IWebService>();
        }

        /// <summary>
        /// Null navigation data leaves the page empty: no product, no URL and no log, and because
        /// CurrentProduct stays null the timer is not started when the page appears.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                // A direct cast, so navigation data of any other type throws InvalidCastException
                // here.
                PlayMembers result = (PlayMembers)initData;

                CurrentProduct = result.product;


                ProductRetrive = Utilities.MemberUtility.GetProductFull(result);

                // Token, stream id, server address and serial key come from the static
                // InitialData, so they must be set before navigation; Reconnect later overwrites
                // Token and the server addresses there.
                var token = InitialData.Token;

                string tStreamId = InitialData.StreamId;

                var AMSURL = InitialData.AMSURL1;
                // The replacements run in this order and the result stays in a local, so
                // InitialData.AMSURL1 itself is left unchanged.
                AMSURL = AMSURL.Replace("UNREADABLE_A", "UNREADABLE_B");
                AMSURL = AMSURL.Replace("UNREADABLE_C", "UNREADABLE_B");
                AMSURL = AMSURL.Replace("UNREADABLE_D", "UNREADABLE_E");
                AMSURL = AMSURL.Replace("UNREADABLE_F", "");

                var key = InitialData.SERIALKEY;

                // The serial key is sent as both secret and produkid, and all values are appended
                // as stored, with no escaping.
                string _url = AMSURL + ":/DRM/Dash/play?availabilityId=" + tStreamId + "&token=" + token + "&secret=" + key + "&produkid=" + key;

                SourceUrl = _url;

                // Once the page appears, the check runs every 10 seconds on the UI thread while the
                // page is shown, and resumes when it appears again. A stop on a detected threat is
                // final.

                Task.Run(async () =>
                {
                    // Runs off the UI thread and is not awaited, so Init returns before the log is
                    // posted; InsertLogs swallows its own errors. The 4 is the play mode recorded
                    // in the log entry.
                    await InsertLogs(4);
                });
            }
        }
        /// <summary>
        /// SetSecure runs on every appearance, before the timer is started.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            deviceOperation.SetSecure(string.Empty);
            if (CurrentProduct != null)
                _refreshTimer.Start(RefreshTokenLoopTimer);
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            _refreshTimer.Stop();
        }

        /// <summary>
        /// Returning true keeps the timer running and false ends it; every stop path also empties
        /// SourceUrl so the player loses its address.
        /// </summary>
        private bool RefreshTokenLoopTimer()
        {
            if (CurrentProduct != null)
            {
                // Example: a result of 2 or more shows the alert and stops, while 0 or 1 lets
                // playback go on.
                var vuln = Utilities.MemberUtility.CheckForVulnerableServices(deviceOperation);

                if (vuln > 1)
                {
                    // The alert task is discarded so the timer callback returns at once instead of
                    // waiting for the user to tap OK.
                    _ = CoreMethods.DisplayAlert("Warning", "Question", "OK");
                    SourceUrl = "";
                    return false;
                }
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                System.OperatingSystem osInfo = System.Environment.OSVersion;
                Version version = osInfo.Version;

                System.Diagnostics.Process vuln1 = null;
                if (osInfo.Platform == PlatformID.Win32NT)
                {
                    if (version.Major == 6)
                    {
                        if (version.Minor == 1)
                        {
                            // Walks all running processes and stops at the first whose lowered
                            // main window title contains the text, so case in the title does not
                            // matter.
                            var processlist = System.Diagnostics.Process.GetProcesses();
                            for (int p = 0; p < processlist.Length; p++)
                            {
                                vuln1 = processlist[p];
                                if (vuln1.MainWindowTitle.ToLower().Contains("wireshark"))
                                {
                                    _ = CoreMethods.DisplayAlert("Warning", "Question", "OK");
                                    SourceUrl = "";
                                    return false;
                                }
                            }

                        }
                    }

                }
            }
            return true;
        }
        /// <summary>
        /// Builds a ConfUserLogs entity from the settings service and CurrentProduct, wraps it in a
        /// Serenity SaveRequest and posts it as JSON. Every exception, including a non-success
        /// status raised by EnsureSuccessStatusCode, is caught and dropped, so callers never see a
        /// failure. CurrentProduct and its TenantId must be set, otherwise building the entity
        /// throws and is swallowed the same way.
        /// </summary>
        async Task InsertLogs(int PlayMode)
        {
            try
            {
                Serenity.Services.SaveRequest<ObroZa.Models.ConfUserLogs> data_request = new Serenity.Services.SaveRequest<ObroZa.Models.ConfUserLogs>();

                ConfUserLogs conf = new ConfUserLogs()
                {
                    DisplayName = _settingsService.DisplayName,
                    Email = _settingsService.Email,
                    IsActive = 1,
                    InsertDate = DateTime.Now,
                    InsertUserId = _settingsService.UserId,
                    UpdateUserId = _settingsService.UserId,
                    UpdateDate = DateTime.Now,
                    PlayMode = PlayMode,
                    ProductName = CurrentProduct.Name,
                    SerialiKey = InitialData.SERIALKEY,
                    TenantId = CurrentProduct.TenantId.Value,
                    MobileNumber = CurrentProduct.UserMobilePhoneNumber,
                    Id = Guid.NewGuid()
                };
                // A fresh Guid is made per call, so every play or reconnect sends a distinct id.
                data_request.Entity = conf;
                string postData = JsonConvert.SerializeObject(data_request);

                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = new Uri($"https://cms.streaming.example/api/ConfUserLogs/Create")
                };

                // The tenant header carries the same TenantId as the entity.
                request.Headers.Add("x-tenant-id", CurrentProduct.TenantId.Value.ToString());
                request.Headers.Add("accept", "text/plain");

                request.Content = new StringContent(postData)
                {
                    Headers = {
                            ContentType = new MediaTypeHeaderValue("application/json")
                    }
                };
                // A new HttpClient is created and disposed for each log call.
                using (var httpClient = new HttpClient())
                {
                    using (var response = await httpClient.SendAsync(request))
                    {
                        response.EnsureSuccessStatusCode();

                        _ = response.IsSuccessStatusCode;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// A new Command is built on every read of the property.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await CoreMethods.PopPageModel(true, true);
                });
            }
        }

        public Command OpenChatv1Command => new Command(OpenChatv1);

        /// <summary>
        /// The chat opens only when the environment check returns false; otherwise the command does
        /// nothing and shows no message.
        /// </summary>
        void OpenChatv1()
        {
            var vu = Utilities.MemberUtility.CheckForVulnerableEnvironments();

            if (vu is false)
            {
                webOperation.OpenChatv1(ProductRetrive);

            }
        }

        public Command OpenChatv2Command => new Command(OpenChatv2);

        /// <summary>
        /// Same gate with the A variant of the check; needs CurrentProduct with a TenantId, as
        /// reading Value on an empty TenantId throws.
        /// </summary>
        void OpenChatv2()
        {
            var vu = Utilities.MemberUtility.CheckForVulnerableEnvironmentsA();

            if (vu is false)
            {
                webOperation.OpenChatv2(CurrentProduct.TenantId.Value.ToString(), _settingsService.UserId.ToString());
            }
        }
        public Command ReconnectCommand
        {
            get
            {
                return new Command(Reconnect);
            }
        }
        /// <summary>
        /// async void, so exceptions cannot reach the caller; the catch reports them to App Center
        /// Crashes and shows the player error instead. Steps run in a fixed order: decrypt three
        /// settings, sign a token with the decrypted key, call access_check_json, then
        /// se_get_drm_access_token, and only then replace SourceUrl, so a failure at any step
        /// leaves the previous URL in place.
        /// </summary>
        private async void Reconnect()
        {
            try
            {
            var encryptedToken = "";
            var encryptedDisplayName = "";
            var encryptedStreamId = "";
            var encryptedKey = "";
            if (ProductRetrive != null)
            {
                encryptedToken = ProductRetrive.ConfSettingsEncRestUrl;
                encryptedDisplayName = ProductRetrive.ConfSettingsEncServerAddress;
                encryptedStreamId = ProductRetrive.ConfSettingsEncApiSecretKey;
            }
            // All three decryptions use the same key material from GetProductFullByCatalog; the
            // results overwrite the shared InitialData addresses, so a later Init reads the
            // updated AMSURL1.
            InitialData.AMSURL = bCCrypt.AESDecryption(encryptedToken, Utilities.MemberUtility.GetProductFullByCatalog(ProductRetrive), false);

            InitialData.AMSURL1 = bCCrypt.AESDecryption(encryptedDisplayName, Utilities.MemberUtility.GetProductFullByCatalog(ProductRetrive), false);

            encryptedKey = bCCrypt.AESDecryption(encryptedStreamId, Utilities.MemberUtility.GetProductFullByCatalog(ProductRetrive), false);

            // Besides returning the token, GenerateJwtToken writes InitialData.ExpiryDate, which
            // the second request sends as its v parameter, so it must run before that URL is
            // built.
            var GenerateToken = GenerateJwtToken(encryptedKey);

            var sUrl = string.Format(InitialData.AMSURL + "/test/access_check_json?availabilityId=" + InitialData.StreamId + "", string.Empty);

            using (var httpClient = new HttpClient())
            {
                // The signed JWT travels in a custom Token header on both requests.
                using var httpRequestMessage = new HttpRequestMessage()
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(sUrl),
                    Headers = {
                        {"Token", GenerateToken }
                    }
                };
                var response = await httpClient.SendAsync(httpRequestMessage);
                response.EnsureSuccessStatusCode();
                var responseBody = await response.Content.ReadAsStringAsync();

                var result = await Task.Run(() => JsonConvert.DeserializeObject<StreamStatusResponse>(responseBody));

                // Only a status of exactly EDIT lets playback continue; any other value, null
                // included, shows the error alert and leaves SourceUrl unchanged.
                if (result.StatusAllowed != "EDIT")
                {
                    await CoreMethods.DisplayAlert(InitialData.ProductName, InitialData.ErrorPlayer, InitialData.ErrorOk);
                    return;
                }

                var sAMSUrl = string.Format(InitialData.AMSURL + "/test/se_get_drm_access_token?availabilityId=" + InitialData.StreamId + "&v=" + InitialData.ExpiryDate + "", string.Empty);

                using (var httpClient1 = new HttpClient())
                {
                    using var httpRequestMessageAMS = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(sAMSUrl),
                        Headers = {
                             {"Token", GenerateToken },
                        }
                    };
                    var responseAMS = await httpClient1.SendAsync(httpRequestMessageAMS);
                    responseAMS.EnsureSuccessStatusCode();
                    var responseBodyAMS = await responseAMS.Content.ReadAsStringAsync();

                    var resultAms = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(responseBodyAMS));

                    // The new DRM token is stored in InitialData before the URL is rebuilt, so it
                    // persists beyond this page.
                    InitialData.Token = resultAms.DRMToken;

                    var drmToken = InitialData.Token;
                    var streamId = InitialData.StreamId;
                    var serialKey = InitialData.SERIALKEY;

                    // Built from InitialData.AMSURL rather than from AMSURL1 as in Init.
                    SourceUrl = string.Format(InitialData.AMSURL + "/DRM/Dash/play?availabilityId=" + streamId + "&token=" + drmToken + "&secret=" + serialKey + "&produkid=" + serialKey + "", string.Empty);

                    await InsertLogs(4);
                }
            }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await CoreMethods.DisplayAlert(InitialData.ProductName, InitialData.ErrorPlayer, InitialData.ErrorOk);
            }
        }
        /// <summary>
        /// Signs the payload with HMAC-SHA256, using the given secret as the key. The time is local
        /// now plus 24 hours, turned into Unix seconds through its local offset; for example, if
        /// now is Unix 1,000,000 the value is 1,086,400. That value is also written to
        /// InitialData.ExpiryDate as a side effect, which Reconnect relies on.
        /// </summary>
        private string GenerateJwtToken(string secret)
        {
            DateTime localDateTime = DateTime.Now;
            DateTime utcTime = localDateTime.AddHours(24);

            DateTimeOffset utcTimeOffset = new DateTimeOffset(utcTime);

            long unixTime = utcTimeOffset.ToUnixTimeSeconds();

            InitialData.ExpiryDate = unixTime;

            var payload = new Dictionary<string, object>
            {
                {"streamid", "STREAM_ID_PLACEHOLDER" },
                { "iat", unixTime },
                { "exp", unixTime }
            };

            IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);
            string token;
            token = encoder.Encode(payload, secret);
            return token;
        }

    }
}
