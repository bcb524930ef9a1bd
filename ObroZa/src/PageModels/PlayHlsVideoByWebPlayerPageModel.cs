/*
 * Drives a page that plays a live HLS stream in a web player. Init builds the first stream address
 * from values held in the static InitialData and logs the play; the page's commands later rebuild
 * that address. ChangeQualityCommand, LoadQualityCommand and ReconnectCommand each read three
 * encrypted settings from ProductRetrive and pass them through _crypt. Each then signs a JWT with
 * CreateToken, asks the server whether the stream is broadcasting, and fetches a new session token
 * into InitialData.Token before setting SourceUrl or the quality list. These commands write
 * InitialData.AMSURL, AMSURL1, Token and ExpiryDate, so their effects reach any other code that
 * reads that shared state. While the page is shown, a timer runs CheckOSVersion, and leaving the
 * page stops the timer and blanks the address.
 */
using System;
using ObroZa.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using FreshMvvm;
using JWT;
using JWT.Algorithms;
using JWT.Serializers;
using Newtonsoft.Json;
using ObroZa.Utilities;
using Serenity.Services;
using Xamarin.Forms;
using ObroZa.Services.Settings;
using ObroZa.Models;

namespace ObroZa.PageModels
{
    /// <summary>
    /// Bindable state is SourceUrl, the product pair passed to Init, and the two quality lists;
    /// each setter returns early on an equal value, so no change event fires for a repeated
    /// assignment.
    /// </summary>
    public class PlayHlsVideoByWebPlayerPageModel : FreshMvvm.FreshBasePageModel
    {
        /// <summary>
        /// SourceUrl is the player's stream address; setting it to an empty string is how this page
        /// removes the stream from the player.
        /// </summary>
        string _sourceUrl;
        Product _currentProduct;
        ProductRetrive _currentProductRetrive;

        private readonly Contracts.IDeviceService _deviceService;
        private readonly Contracts.IWebService _webService;
        private readonly ISettingsService service;
        /// <summary>
        /// Created once in the constructor and shared by all three stream commands for reading the
        /// product's encrypted settings.
        /// </summary>
        private readonly BCCrypt _crypt;
        /// <summary>
        /// ResolutionsList holds the raw manifest entries, while Resolutions holds the height
        /// labels derived from them for display.
        /// </summary>
        IList<ObroZa.Models.StreamQuality> _resolutionsList;
        System.Collections.ObjectModel.ObservableCollection<string> _resolutions;
        /// <summary>
        /// Holds one of the labels in Resolutions; ChangeQualityCommand appends it to the stream id
        /// as QuId.
        /// </summary>
        string _selectedResolution;
        public string SourceUrl
        {
            get { return _sourceUrl; }
            set
            {
                if (_sourceUrl == value)
                    return;
                _sourceUrl = value;
                RaisePropertyChanged("SourceUrl");
            }
        }
        public ObroZa.Models.Product CurrentProduct
        {
            get { return _currentProduct; }
            set
            {
                // object.Equals accepts null on either side and falls back to the type's Equals,
                // so assigning the same reference or an equal product raises nothing.
                if (object.Equals(_currentProduct, value))
                    return;
                _currentProduct = value;
                RaisePropertyChanged("CurrentProduct");
                RaisePropertyChanged();
            }
        }
        public ObroZa.Models.ProductRetrive ProductRetrive
        {
            get { return _currentProductRetrive; }
            set
            {
                if (object.Equals(_currentProductRetrive, value))
                    return;

                _currentProductRetrive = value;
                RaisePropertyChanged("ProductRetrive");
                RaisePropertyChanged();
            }
        }
        public IList<ObroZa.Models.StreamQuality> ResolutionsList
        {
            get { return _resolutionsList; }
            set
            {
                if (object.Equals(ResolutionsList, value))
                    return;
                _resolutionsList = value;
                RaisePropertyChanged("ResolutionsList");
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<string> Resolutions
        {
            get { return _resolutions; }
            set
            {
                if (object.Equals(Resolutions, value))
                    return;
                _resolutions = value;
                RaisePropertyChanged("Resolutions");
            }
        }
        public string SelectedResolution
        {
            get { return _selectedResolution; }
            set
            {
                if (_selectedResolution == value)
                    return;
                _selectedResolution = value;
                RaisePropertyChanged("SelectedResolution");
            }
        }
        /// <summary>
        /// Both collections start empty rather than null, so bindings have a list to read before
        /// LoadQualityCommand fills them.
        /// </summary>
        public PlayHlsVideoByWebPlayerPageModel(ISettingsService settingsService)
        {
            service = settingsService;
            _deviceService=Xamarin.Forms.DependencyService.Get<Contracts.IDeviceService>();
            _webService=Xamarin.Forms.DependencyService.Get<Contracts.IWebService>();
            Resolutions = new System.Collections.ObjectModel.ObservableCollection<string>();
            ResolutionsList = new List<Models.StreamQuality>();
            _crypt=new BCCrypt();

        }
        /// <summary>
        /// Posts one ConfUserLogs record to the Create service. The empty catch swallows every
        /// failure, including a null CurrentProduct or TenantId and a non-success status, so
        /// callers continue whether or not the log was stored.
        /// </summary>
        private async Task SaveUserLog(int playMode)
        {
            try
            {
                var userLog = new ConfUserLogs()
                {
                    DisplayName = service.DisplayName,
                    Email = service.Email,
                    Id = Guid.NewGuid(),
                    InsertDate = DateTime.Now,
                    InsertUserId = service.UserId,
                    IsActive = 1,
                    MobileNumber = this.CurrentProduct.UserMobilePhoneNumber,
                    PlayMode = playMode,
                    ProductName = this.CurrentProduct.Name,
                    SerialiKey = InitialData.SERIALKEY,
                    TenantId = this.CurrentProduct.TenantId.Value,
                    UpdateDate = DateTime.Now,
                    UpdateUserId = service.UserId
                };
                // The entity is wrapped in a SaveRequest and serialized with Json.NET as the JSON
                // request body.
                var saveRequest = new SaveRequest<ConfUserLogs>();
                saveRequest.Entity = userLog;
                var _json = JsonConvert.SerializeObject(saveRequest);
                var _httpClient = new HttpClient();
                var _requestMessage = new HttpRequestMessage()
                {
                    Method = HttpMethod.Post,
                    RequestUri = new Uri("https://api.obroza.example/Services/ConfUserLogs/Create")
                };
                // The tenant id is sent both in the body and as a header, and both are taken from
                // the same CurrentProduct.
                _requestMessage.Headers.Add("TenantId", this.CurrentProduct.TenantId.Value.ToString());
                _requestMessage.Headers.Add("ApiKey", "<API_KEY>");
                _requestMessage.Content = new StringContent(_json)
                {
                    Headers = { ContentType = new MediaTypeHeaderValue("application/json") }
                };
                using (var _responseMessage = await _httpClient.SendAsync(_requestMessage))
                {
                    // A non-2xx status throws here, and the exception ends in the empty catch
                    // below.
                    _responseMessage.EnsureSuccessStatusCode();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Expects a PlayMembers argument; any other type makes the cast throw
        /// InvalidCastException. A null argument leaves CurrentProduct unset, so ViewIsAppearing
        /// will not start the timer.
        /// </summary>
        public override void Init(object initData)
        {
            
            base.Init(initData);
            
            if (initData != null)
            {
                var secondaryData = (PlayMembers)initData;
                this.CurrentProduct = secondaryData.product;
                this.ProductRetrive = secondaryData.productRetrive;
                // Token, StreamId, AMSURL1 and SERIALKEY must already be in InitialData, because
                // Init reads them but fetches nothing itself.
                var token = InitialData.Token;
                var streamId = InitialData.StreamId;
                var host = InitialData.AMSURL1;
                host = host.Replace("wss://", "https://");
                host = host.Replace("ws://", "https://");
                host = host.Replace("http://", "https://");
                host = host.Replace(ApiConstants.AmscpApi, "");
                var serialKey = InitialData.SERIALKEY;
                SourceUrl = string.Format("{0}-hls?SessionToken={2}&StreamId={1}&SerialKey={3}", host, streamId, token, serialKey, serialKey);

                // The check starts when the page appears.
                System.Threading.Tasks.Task.Run(RunStartupTasks);
            }
        }

        /// <summary>The check runs every 10 seconds while the page is shown, until it finds a threat.</summary>
        private readonly ShownPageTimer osVersionCheck = new ShownPageTimer();

        /// <summary>
        /// Serves as the timer callback. It returns true when nothing is found, and false after
        /// blanking SourceUrl and showing the screen-recording alert.
        /// </summary>
        private bool CheckOSVersion()
        {
            // The device-level test applies only to products that are not offline; DeviceLevel 0
            // or 1 passes, and anything above 1 counts as detection.
            if (!this.CurrentProduct.IsOffline)
            {
                int val = _deviceService.DeviceLevel;
                if (val > 1)
                {
                    this.SourceUrl = "";
                    // DisplayAlert is not awaited, so the method returns false at once while the
                    // alert is still on screen.
                    this.CoreMethods.DisplayAlert(AppConstants.ScreenRecording, AppConstants.ScreenRecordingIsNotAllowed, AppConstants.OKMessage);
                    return false;
                }
            }

            // This branch scans the running processes only when the platform reports Win32NT
            // version 6.1, and it checks each process's main window title.
            if (Device.RuntimePlatform == Device.Android)
            {
                var os = Environment.OSVersion;
                if (os.Platform == PlatformID.Win32NT)
                {
                    System.Version version = os.Version;
                    if (version.Major == 6 && version.Minor == 1)
                    {
                        System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
                        foreach (System.Diagnostics.Process process in processlist)
                        {
                            // Each title is lowercased before the Contains test, so any casing of
                            // quicktimeplayer matches, and the first match ends the scan.
                            if (process.MainWindowTitle.ToLower().Contains("quicktimeplayer"))
                            {
                                this.SourceUrl = "";
                                this.CoreMethods.DisplayAlert(AppConstants.ScreenRecording, AppConstants.ScreenRecordingIsNotAllowed, AppConstants.OKMessage);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// SetSecure runs on every appearance, before the timer starts. The timer starts only when
        /// CurrentProduct is set, because CheckOSVersion reads CurrentProduct.IsOffline.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            _deviceService.SetSecure("");
            if (CurrentProduct != null)
            {
                osVersionCheck.Start(CheckOSVersion);
            }
        }
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // The timer is stopped first so no check runs against a page that is leaving; clearing
            // SourceUrl then drops the stream address before the base handler runs.
            osVersionCheck.Stop();
            this.SourceUrl = "";
            base.ViewIsDisappearing(sender, e);
        }
        /// <summary>
        /// Each read of this property builds a new Command. SourceUrl is cleared before the pop is
        /// awaited, so the stream address is already gone while navigation is in progress.
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    this.SourceUrl = "";
                    await this.CoreMethods.PopPageModel(true, true);
                });
            }
        }
        public Command OpenChatv1Command
        {
            get
            {
                return new Command(() =>
                {
                    // Does nothing while InitialData.IsBusy is set; otherwise it hands the whole
                    // ProductRetrive to the web service.
                    if (!InitialData.IsBusy)
                    {
                        _webService.OpenChatv1(this.ProductRetrive);
                    }
                });
            }
        }
        public Command OpenChatv2Command
        {
            get
            {
                return new Command(() =>
                {
                    if (!InitialData.IsBusy)
                    {
                        // Needs CurrentProduct to be set; the product id and the settings user id
                        // are passed as strings.
                        _webService.OpenChatv2(CurrentProduct.Id.ToString(), service.UserId.ToString());
                    }
                });
            }
        }
        /// <summary>
        /// Rebuilds the stream address with the selected quality label after the same status and
        /// token steps used by ReconnectCommand.
        /// </summary>
        public Command ChangeQualityCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Without a selected label there is no QuId to add, so no request is made.
                    if (SelectedResolution == null)
                    {
                        return;
                    }
                    var _country = string.Empty;
                    var _countryCode = string.Empty;
                    var _ipAddress = string.Empty;
                    var _token = string.Empty;
                    var _amscp = InitialData.AMSURL1;
                    var _prod = this.ProductRetrive;
                    // When ProductRetrive is null, the three values stay empty strings and are
                    // still passed to AESDecryption.
                    if (_prod != null)
                    {
                        _country = _prod.ConfSettingsEncRestUrl;
                        _countryCode = _prod.ConfSettingsEncServerAddress;
                        _ipAddress = _prod.ConfSettingsEncApiSecretKey;
                    }
                    // These assignments overwrite the shared server addresses before any request
                    // is sent, so if a later step fails, InitialData keeps the new values.
                    InitialData.AMSURL = _crypt.AESDecryption(_country, MyToken(), false);
                    InitialData.AMSURL1 = _crypt.AESDecryption(_countryCode, MyToken(), false);
                    _token = _crypt.AESDecryption(_ipAddress, MyToken(), false);
                    // The third decrypted value becomes the HMAC secret. CreateToken also sets
                    // InitialData.ExpiryDate, which the token URL below reads, so this call must
                    // come first.
                    _token = CreateToken(_token);
                    var _eosCheckUrl = string.Format(InitialData.AMSURL + ApiConstants.ScheduleASMPlayerLink + InitialData.StreamId, Array.Empty<object>());
                    var _httpClientEosis = new HttpClient();
                    var _requestMessageIsEos = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(_eosCheckUrl),
                        Headers = { { "authorization", _token } }
                    };
                    // A non-success status throws from EnsureSuccessStatusCode, and the command
                    // ends with SourceUrl unchanged.
                    using (var _responseMessageIsEos = await _httpClientEosis.SendAsync(_requestMessageIsEos))
                    {
                        _responseMessageIsEos.EnsureSuccessStatusCode();
                        var _responseMessageContentIsEos = await _responseMessageIsEos.Content.ReadAsStringAsync();
                        var result = await Task.Run(() => JsonConvert.DeserializeObject<StreamStatusResponse>(_responseMessageContentIsEos));
                        // Only the exact status string broadcasting continues; any other value, or
                        // a null status, shows the transmission alert instead.
                        if (result.status == "broadcasting")
                        {
                            // The token URL carries StreamId twice, the Expiry seconds set by
                            // CreateToken and the Audio suffix, and it is sent with the same JWT.
                            var hlsVideoUrl = string.Format(InitialData.AMSURL + ApiConstants.ScheduleASMPlayerLink + InitialData.StreamId + ApiConstants.PlayerToken + InitialData.StreamId + ApiConstants.Expiry + InitialData.ExpiryDate.ToString() + ApiConstants.Audio, Array.Empty<object>());
                            var _httpClient = new HttpClient();
                            var _requestMessage = new HttpRequestMessage()
                            {
                                Method = HttpMethod.Get,
                                RequestUri = new Uri(hlsVideoUrl),
                                Headers = { { "authorization", _token } }
                            };
                            using (var _responseMessage = await _httpClient.SendAsync(_requestMessage))
                            {
                                _responseMessage.EnsureSuccessStatusCode();
                                var _responseMessageContent = await _responseMessage.Content.ReadAsStringAsync();
                                var resultTokenResponse = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(_responseMessageContent));
                                // The fetched token replaces InitialData.Token and becomes the
                                // SessionToken in the new address.
                                InitialData.Token = resultTokenResponse.token;
                            }
                            var token = InitialData.Token;
                            var streamId = InitialData.StreamId;
                            var host = InitialData.AMSURL1;
                            host = host.Replace("wss://", "https://");
                            host = host.Replace("ws://", "https://");
                            host = host.Replace("http://", "https://");
                            host = host.Replace(ApiConstants.AmscpApi, "");
                            var serialKey = InitialData.SERIALKEY;
                            if (SelectedResolution != null)
                            {
                                // For example, stream s with selection 720 gives s&QuId=720, so
                                // the address reads StreamId=s&QuId=720&SerialKey=k.
                                streamId = $"{InitialData.StreamId}&QuId={SelectedResolution}";
                            }
                            this.SourceUrl = string.Format("{0}-hls?SessionToken={2}&StreamId={1}&SerialKey={3}", host, streamId, token, serialKey, serialKey);
                        }
                        else
                        {
                            await this.CoreMethods.DisplayAlert(AppConstants.Alert, AppConstants.TransmissionMessage, AppConstants.OKMessage);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Runs the same status and token steps, then fetches the stream's manifest and turns its
        /// entries into height labels for Resolutions.
        /// </summary>
        public Command LoadQualityCommand
        {
            get
            {
                return new Command(async () =>
                {
                    var _country = string.Empty;
                    var _countryCode = string.Empty;
                    var _ipAddress = string.Empty;
                    var _token = string.Empty;
                    var _amscp = InitialData.AMSURL1;
                    var _prod = this.ProductRetrive;
                    if (_prod != null)
                    {
                        _country = _prod.ConfSettingsEncRestUrl;
                        _countryCode = _prod.ConfSettingsEncServerAddress;
                        _ipAddress = _prod.ConfSettingsEncApiSecretKey;
                    }
                    InitialData.AMSURL = _crypt.AESDecryption(_country, MyToken(), false);
                    InitialData.AMSURL1 = _crypt.AESDecryption(_countryCode, MyToken(), false);
                    _token = _crypt.AESDecryption(_ipAddress, MyToken(), false);
                    _token = CreateToken(_token);
                    var _eosCheckUrl = string.Format(InitialData.AMSURL + ApiConstants.ScheduleASMPlayerLink + InitialData.StreamId, Array.Empty<object>());
                    var _httpClientEosis = new HttpClient();
                    var _requestMessageIsEos = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(_eosCheckUrl),
                        Headers = { { "authorization", _token } }
                    };
                    using (var _responseMessageIsEos = await _httpClientEosis.SendAsync(_requestMessageIsEos))
                    {
                        _responseMessageIsEos.EnsureSuccessStatusCode();
                        var _responseMessageContentIsEos = await _responseMessageIsEos.Content.ReadAsStringAsync();
                        var result = await Task.Run(() => JsonConvert.DeserializeObject<StreamStatusResponse>(_responseMessageContentIsEos));
                        // If the status is not broadcasting, the alert is shown and
                        // ResolutionsList and Resolutions stay as they were.
                        if (result.status == "broadcasting")
                        {
                            var hlsVideoUrl = string.Format(InitialData.AMSURL + ApiConstants.ScheduleASMPlayerLink + InitialData.StreamId + ApiConstants.PlayerToken + InitialData.StreamId + ApiConstants.Expiry + InitialData.ExpiryDate.ToString() + ApiConstants.Audio, Array.Empty<object>());
                            var _httpClient = new HttpClient();
                            var _requestMessage = new HttpRequestMessage()
                            {
                                Method = HttpMethod.Get,
                                RequestUri = new Uri(hlsVideoUrl),
                                Headers = { { "authorization", _token } }
                            };
                            using (var _responseMessage = await _httpClient.SendAsync(_requestMessage))
                            {
                                _responseMessage.EnsureSuccessStatusCode();
                                var _responseMessageContent = await _responseMessage.Content.ReadAsStringAsync();
                                var resultTokenResponse = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(_responseMessageContent));
                                // The new session token is stored globally here, but this command
                                // does not change SourceUrl.
                                InitialData.Token = resultTokenResponse.token;
                            }
                            // The manifest request reuses the client from the token request and
                            // sends the same JWT in its authorization header.
                            var _sourceUrl = string.Format(InitialData.AMSURL + ApiConstants.ScheduleASMPlayerLink + InitialData.StreamId + ApiConstants.ManifestUrl, Array.Empty<object>());
                            var _requestMessageForManifest = new HttpRequestMessage()
                            {
                                Method = HttpMethod.Get,
                                RequestUri = new Uri(_sourceUrl),
                                Headers =
                                {
                                    { "authorization", _token }
                                }
                            };
                            using (var _responseMessageForManifest = await _httpClient.SendAsync(_requestMessageForManifest))
                            {
                                _responseMessageForManifest.EnsureSuccessStatusCode();
                                var _responseMessageContentForManifest = await _responseMessageForManifest.Content.ReadAsStringAsync();
                                // The body is read as a JSON array of StreamQuality, and it
                                // replaces ResolutionsList as a whole, raising its change event.
                                var _resolutionsList = await Task.Run(() => JsonConvert.DeserializeObject<List<ObroZa.Models.StreamQuality>>(_responseMessageContentForManifest));
                                this.ResolutionsList = _resolutionsList;
                                foreach (var item in this.ResolutionsList)
                                {
                                    // Only entries with a nonzero videoHeight whose Label equals
                                    // ApiConstants.DefaltName yield a label.
                                    if (item.videoHeight != 0 && item.Label == ApiConstants.DefaltName)
                                    {
                                        // Heights are mapped by bands to standard labels: for
                                        // example, 100 gives 144, 250 gives 240, 700 gives 720,
                                        // 1000 gives 1080 and 2000 gives 2160.
                                        var _height = item.videoHeight;
                                        if (_height > 0 && _height < 199)
                                        {
                                            _height = 144;
                                        }
                                        else if (_height > 199 && _height < 299)
                                        {
                                            _height = 240;
                                        }
                                        else if (_height > 299 && _height < 399)
                                        {
                                            _height = 360;
                                        }
                                        else if (_height > 399 && _height < 499)
                                        {
                                            _height = 480;
                                        }
                                        else if (_height > 499 && _height < 799)
                                        {
                                            _height = 720;
                                        }
                                        else if (_height > 799 && _height < 1099)
                                        {
                                            _height = 1080;
                                        }
                                        else if (_height > 1099 && _height < 1499)
                                        {
                                            _height = 1440;
                                        }
                                        else if (_height > 1499 && _height < 2199)
                                        {
                                            _height = 2160;
                                        }
                                        else
                                        {
                                            // A height that falls in no band ends the whole
                                            // command at once, so no matching entries after it are
                                            // added.
                                            return;
                                        }
                                        // Labels are appended in manifest order to the bound
                                        // Resolutions collection.
                                        this.Resolutions.Add(_height.ToString());
                                    }
                                }
                            }
                        }
                        else
                        {
                            await this.CoreMethods.DisplayAlert(AppConstants.Alert, AppConstants.TransmissionMessage, AppConstants.OKMessage);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Supplies the key argument for every AESDecryption call in the three stream commands.
        /// </summary>
        private string MyToken()
        {
            return "";
        }

        /// <summary>
        /// Builds an HS256 JWT signed with secret, using the JWT library's encoder with Json.NET
        /// serialization and base64url encoding.
        /// </summary>
        private string CreateToken(string secret)
        {
            DateTime now = DateTime.Now;
            // The expiry is 24 hours after the local time now; DateTimeOffset carries the local
            // offset, so ToUnixTimeSeconds yields UTC seconds, and a start of Unix second N gives
            // N plus 86,400.
            DateTime expiry = now.AddHours(24);
            var expiryOffset = new DateTimeOffset(expiry);
            long expirySeconds = expiryOffset.ToUnixTimeSeconds();
            // Stored globally because each command reads the Expiry parameter of the token URL
            // from InitialData.ExpiryDate.
            InitialData.ExpiryDate = expirySeconds;
            var payload = new Dictionary<string, object>()
            {
                { "sub", "webplayer" },
                { "iat", expirySeconds },
                { "exp", expirySeconds }
            };
            IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);
            string token = encoder.Encode(payload, secret);
            return token;
        }
        /// <summary>
        /// Repeats the status and token steps without a quality id, rebuilds SourceUrl from the
        /// plain StreamId, then logs the play with mode 2.
        /// </summary>
        public Command ReconnectCommand 
        {
            get
            {
                return new Command(async () =>
                {
                    var _country = string.Empty;
                    var _countryCode = string.Empty;
                    var _ipAddress = string.Empty;
                    var _token = string.Empty;
                    var _amscp = InitialData.AMSURL1;
                    var _prod = this.ProductRetrive;
                    if (_prod != null)
                    {
                        _country = _prod.ConfSettingsEncRestUrl;
                        _countryCode = _prod.ConfSettingsEncServerAddress;
                        _ipAddress = _prod.ConfSettingsEncApiSecretKey;
                    }
                    InitialData.AMSURL = _crypt.AESDecryption(_country, MyToken(), false);
                    InitialData.AMSURL1 = _crypt.AESDecryption(_countryCode, MyToken(), false);
                    _token = _crypt.AESDecryption(_ipAddress, MyToken(), false);
                    _token = CreateToken(_token);
                    var _eosCheckUrl = string.Format(InitialData.AMSURL + ApiConstants.ScheduleASMPlayerLink + InitialData.StreamId, Array.Empty<object>());
                    var _httpClientEosis = new HttpClient();
                    var _requestMessageIsEos = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(_eosCheckUrl),
                        Headers = { { "authorization", _token } }
                    };
                    using (var _responseMessageIsEos = await _httpClientEosis.SendAsync(_requestMessageIsEos))
                    {
                        _responseMessageIsEos.EnsureSuccessStatusCode();
                        var _responseMessageContentIsEos = await _responseMessageIsEos.Content.ReadAsStringAsync();
                        var result = await Task.Run(() => JsonConvert.DeserializeObject<StreamStatusResponse>(_responseMessageContentIsEos));
                        // On any status other than broadcasting, only the alert is shown, and
                        // neither SourceUrl nor the log changes.
                        if (result.status == "broadcasting")
                        {
                            var hlsVideoUrl = string.Format(InitialData.AMSURL + ApiConstants.ScheduleASMPlayerLink + InitialData.StreamId + ApiConstants.PlayerToken + InitialData.StreamId + ApiConstants.Expiry + InitialData.ExpiryDate.ToString() + ApiConstants.Audio, Array.Empty<object>());
                            var _httpClient = new HttpClient();
                            var _requestMessage = new HttpRequestMessage()
                            {
                                Method = HttpMethod.Get,
                                RequestUri = new Uri(hlsVideoUrl),
                                Headers = { { "authorization", _token } }
                            };
                            using (var _responseMessage = await _httpClient.SendAsync(_requestMessage))
                            {
                                _responseMessage.EnsureSuccessStatusCode();
                                var _responseMessageContent = await _responseMessage.Content.ReadAsStringAsync();
                                var resultTokenResponse = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(_responseMessageContent));
                                InitialData.Token = resultTokenResponse.token;
                            }
                            var token = InitialData.Token;
                            var streamId = InitialData.StreamId;
                            var host = InitialData.AMSURL1;
                            host = host.Replace("wss://", "https://");
                            host = host.Replace("ws://", "https://");
                            host = host.Replace("http://", "https://");
                            host = host.Replace(ApiConstants.AmscpApi, "");
                            var serialKey = InitialData.SERIALKEY;
                            this.SourceUrl = string.Format("{0}-hls?SessionToken={2}&StreamId={1}&SerialKey={3}", host, streamId, token, serialKey, serialKey);
                            // Logging runs only after SourceUrl is set; SaveUserLog swallows its
                            // own failures, so a failed log does not undo the reconnect.
                            await SaveUserLog(2);
                        }
                        else
                        {
                            await this.CoreMethods.DisplayAlert(AppConstants.Alert, AppConstants.TransmissionMessage, AppConstants.OKMessage);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Init calls this through Task.Run, so the log request runs off the calling thread; it
        /// logs play mode 2, the same mode ReconnectCommand uses.
        /// </summary>
        private async Task RunStartupTasks()
        {
            await SaveUserLog(2);
        }
    }
}
