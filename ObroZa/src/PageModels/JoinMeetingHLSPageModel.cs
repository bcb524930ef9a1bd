/*
 * Builds and shows a time-limited HLS stream URL and a chat URL for a product chosen on the
 * previous page, and posts a playback log record to a server. Init turns the PlayMembers argument
 * into CurrentProduct and ProductRetrive, decrypts the server address and policy secret from
 * ProductRetrive, signs the playlist endpoint and assigns SourceUrl and ChatUrl. RestartPlayer
 * repeats the signing to get a fresh expiry. Every later step reads CurrentProduct or
 * ProductRetrive, so Init must have received data before RestartPlayer runs or the network check
 * starts.
 */
using ObroZa.Contracts;
using FreshMvvm;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Utilities;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class JoinMeetingHLSPageModel : FreshBasePageModel
    {
        private string _url;
        private string _chatUrl;
        private Product _currentProduct;
        private ProductRetrive _productRetrive;

        private readonly IDeviceService _deviceService;
        private readonly IWebService webService;
        private readonly ISettingsService _settingsService;
        private readonly BCCrypt _bcCrypt;
        private readonly ShownPageTimer _networkTimer = new ShownPageTimer();

        public string SourceUrl
        {
            get => _url;
            set
            {
                // string.Equals handles null on either side, so assigning the same text or null
                // over null raises no PropertyChanged, and a bound view reloads only on a
                // different string.
                if (string.Equals(_url, value)) return;
                _url = value;
                RaisePropertyChanged();
            }
        }
        public string ChatUrl
        {
            get => _chatUrl;
            set
            {
                if (string.Equals(_chatUrl, value)) return;
                _chatUrl = value;
                RaisePropertyChanged();
            }
        }

        public Product CurrentProduct
        {
            get => _currentProduct;
            set
            {
                // The static object.Equals compares by reference unless Product overrides Equals,
                // so an equal but separate instance still counts as unchanged.
                if (Equals(_currentProduct, value))
                    return;
                _currentProduct = value;
                RaisePropertyChanged();
            }
        }

        public ProductRetrive ProductRetrive
        {
            get => _productRetrive;
            set
            {
                if (Equals(_productRetrive, value))
                    return;
                _productRetrive = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Returns the one AES key used to decrypt both the server address and the policy secret.
        /// </summary>
        private string GetKey()
        {
            string _key= "YOUR_AES_KEY";
            return _key;
        }

        public JoinMeetingHLSPageModel(ISettingsService settingsService)
        {
            _settingsService = settingsService;
            _deviceService = DependencyService.Get<IDeviceService>();
            webService = DependencyService.Get<IWebService>();
            _bcCrypt = new BCCrypt();
        }

        public override void Init(object initData)
        {
            base.Init(initData);


            // With null data the properties stay null, so ViewIsAppearing skips the timer and
            // nothing is signed.
            if (initData != null)
            {
                // A non-null argument of any other type throws InvalidCastException here.
                var _productId = (PlayMembers)initData;
                CurrentProduct = PlayMemberConverter.GetProduct(_productId) ;
                ProductRetrive = PlayMemberConverter.GetProductRetrive(_productId) ;

                DateTime nowUtc = DateTime.UtcNow;
                // Expiry is 30 seconds after now, in Unix time. For example, 1,700,000,000.7 s
                // becomes 1,700,000,030.7, the cast truncates it to 1,700,000,030, and multiplying
                // by 1000 gives 1,700,000,030,000 ms.
                TimeSpan ts = (nowUtc.AddSeconds(30) - new DateTime(1970, 1, 1));
                long startTimeSecs = (long)ts.TotalSeconds;

                long expiryInMillis = startTimeSecs * 1000;

                string _key = _bcCrypt.AESDecryption(ProductRetrive.ConfSettingsEncServerAddress, GetKey(), false) ;
                // Makes an endpoint of the form "{server}/{productId}/index.fmp4.m3u8", so the
                // decrypted address must not end with a slash, or the path gets a double one.
                string _endpoint = string.Format("{0}/{1}/index.fmp4.m3u8", _key, CurrentProduct.ProductId);

                //this is policy signature
                string _keys = _bcCrypt.AESDecryption(ProductRetrive.ConfSettingsEncHashSecretKey, GetKey(), false);

                //this will get us the policy url with the specified expiry seconds from current time.
                signed_policy_url_generator b = new signed_policy_url_generator(_endpoint, _keys, "YOUR_KEY_PAIR_ID", "YOUR_SIGNING_SECRET");
                string _url = b.generate(expiryInMillis);

                SourceUrl = _url;

                // The timer starts when the page appears and repeats only while CheckNetwork
                // returns true, so the check runs every 10 seconds until the first weak-connection
                // warning, then stops for good; it pauses while the page is hidden.
                // Logging runs off the UI thread so Init returns without waiting for the server;
                // SaveUserLog swallows every failure, so nothing surfaces here.
                Task.Run(() => SaveUserLogsInBackground());

                // Embeds the settings user id and the product id in the chat query string; both
                // come from values already set above.
                ChatUrl = string.Format("https://chat-cdn.example/chat.html?userid={0}&meetingid={1}", _settingsService.UserId, CurrentProduct.ProductId);
            }
        }
        /// <summary>
        /// Each read builds a new Command, so bindings hold the instance they fetched.
        /// </summary>
        public Command BackCommand => new Command(Back);
        public Command RefreshChatCommand => new Command(RefreshChat);
        public Command RestartCommand => new Command(RestartPlayer);

        /// <summary>
        /// Wraps a ConfUserLogs entity in a SaveRequest, serializes it with Json.NET and posts it
        /// as application/json with the tenant id and a token in custom headers. Any exception,
        /// from the entity build, the send or the status check, is caught and dropped, so callers
        /// never see a failure.
        /// </summary>
        async Task SaveUserLog(int playMode)
        {
            try
            {
                var _config = new Serenity.Services.SaveRequest<ConfUserLogs>();
                var _entity = new ConfUserLogs
                {
                    Id = Guid.NewGuid(),
                    DisplayName = _settingsService.DisplayName,
                    Email = _settingsService.Email,
                    ProductName = CurrentProduct.Name,
                    PlayMode = playMode,
                    MobileNumber = CurrentProduct.UserMobilePhoneNumber,
                    SerialiKey = InitialData.SERIALKEY,
                    TenantId = (int)CurrentProduct.TenantId,
                    InsertDate = DateTime.Now,
                    InsertUserId = _settingsService.UserId,
                    UpdateDate = DateTime.Now,
                    UpdateUserId = _settingsService.UserId,
                    IsActive = 1

                };

                _config.Entity = _entity;
                var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(_config);

                var client = new System.Net.Http.HttpClient();
                var request = new System.Net.Http.HttpRequestMessage
                {
                    Method = System.Net.Http.HttpMethod.Post,
                    RequestUri = new Uri("https://media-portal.example/ConfigurationHubs/paylog"),
                };

                request.Headers.Add("X-Authorization", CurrentProduct.TenantId.ToString());
                request.Headers.Add("X-Authorization-Token", "YOUR_API_TOKEN");
                request.Content = new StringContent(jsonObject)
                {
                    Headers =
                    {
                        ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json"),
                    }
                };

                HttpResponseMessage response = await client.SendAsync(request);

                try
                {
                    // A non-2xx status throws HttpRequestException; the finally disposes the
                    // response before the outer catch discards the error.
                    response.EnsureSuccessStatusCode();
                    var jsonString = response.IsSuccessStatusCode;


                }
                finally
                {
                    response?.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fixes play mode 2 so Init can start the log from Task.Run without arguments.
        /// </summary>
        async Task SaveUserLogsInBackground()
        {
            await SaveUserLog(2);
        }

        async void Back()
        {
            await CoreMethods.PopPageModel(true, true);
        }
        private bool CheckNetwork()
        {
            // Offline products skip the speed check and always report true.
            if (!CurrentProduct.IsOffline)
            {
                // Any NetworkSpeed above 1 counts as weak; the alert is not awaited, so false
                // returns at once.
                if (_deviceService.NetworkSpeed > 1)
                {
                    CoreMethods.DisplayAlert("Connection Quality", "Sorry, your internet connection is weak, ensure you are connected to a very stable internet to enjoy the stream.", "Ok.");
                    return false;
                }
            }
            return true;
        }
        async void RefreshChat()
        {
            // Replaces the per-user chat URL from Init with a fixed page; it is not restored
            // afterwards.
            ChatUrl = "https://chat-cdn.example/livestreamminiclip/html/ask1.html";
        }
        async void RestartPlayer()
        {
            // Repeats Init's signing with a new 30-second expiry. Two restarts within the same
            // second produce the same expiry value.
            DateTime nowUtc = DateTime.UtcNow;
            TimeSpan ts = (nowUtc.AddSeconds(30) - new DateTime(1970, 1, 1));
            long startTimeSecs = (long)ts.TotalSeconds;

            long expiryInMillis = startTimeSecs * 1000;

            string _key = _bcCrypt.AESDecryption(ProductRetrive.ConfSettingsEncServerAddress, GetKey(), false);
            string _endpoint = string.Format("{0}/{1}/index.fmp4.m3u8", _key, CurrentProduct.ProductId);

            string _keys = _bcCrypt.AESDecryption(ProductRetrive.ConfSettingsEncHashSecretKey, GetKey(), false);

            signed_policy_url_generator b = new signed_policy_url_generator(_endpoint, _keys, "YOUR_KEY_PAIR_ID", "YOUR_SIGNING_SECRET");
            string _url = b.generate(expiryInMillis);

            SourceUrl = _url;

            // Unlike Init, the log is awaited here, but its failures are still swallowed.
            await SaveUserLog(2);
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Without a product, CheckNetwork would dereference null, so the timer only starts
            // after Init received data.
            if (CurrentProduct != null)
                _networkTimer.Start(CheckNetwork);
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // Stops the checks before the base handler runs, so no alert is raised for a hidden
            // page.
            _networkTimer.Stop();
            base.ViewIsDisappearing(sender, e);
        }
    }
}
