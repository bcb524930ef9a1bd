/*
 * Loads a product's conference settings, turns its encrypted server address into a playback URL,
 * and can fetch a fresh stream token from the server. Init receives a Product and fetches its
 * ProductRetrive through ProductResponse, which puts a MonkeyCache barrel in front of the product
 * service. Init then calls OpenLive, which decrypts the address and sets streamStreamId,
 * LocalPlayMode and SourceUrl. Reconnect runs StopBroadCast, which signs a 24-hour JWT, checks the
 * stream status and, when it is Live, stores the returned token before OpenLive rebuilds
 * SourceUrl. OpenLive and Reconnect both need the CurrentProduct and productRetrive that Init
 * sets.
 */
using FreshMvvm;
using JWT;
using JWT.Algorithms;
using JWT.Serializers;
using MonkeyCache;
using MonkeyCache.LiteDB;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using ObroZa.Utilities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using static ObroZa.Models.ProductJson;

namespace ObroZa.PageModels
{
    public class ConfPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Used only by Decrptip, which decrypts the three encrypted settings fields of
        /// productRetrive.
        /// </summary>
        BCCrypt bCCryptHelper = new BCCrypt();
        private readonly ISettingsService _settingsService;
        private readonly ObroZa.Services.Products.IProductService _productService;
        /// <summary>
        /// Taken from Barrel.Current in the constructor, after the static ApplicationId and
        /// EncryptionKey are set.
        /// </summary>
        IBarrel _barrel;
        private string _sourceurl;
        private Product _currentproduct;
        private ProductRetrive _ProductRetrive;
        private int _LocalPlayMode;
        private string _streamStreamId;
        private string _Token;
        private bool _IsBroadCasting;
        
        /// <summary>
        /// Each setter below returns early when the value has not changed, comparing strings
        /// ordinally and other values with Equals, so bindings get PropertyChanged only on a real
        /// change.
        /// </summary>
        public string SourceUrl
        {
            get => _sourceurl;
            set
            {
                if (string.Equals(_sourceurl, value, StringComparison.Ordinal))
                    return;
                _sourceurl = value;
                RaisePropertyChanged(nameof(SourceUrl));
            }
        }
        public Product CurrentProduct
        {
            get => _currentproduct;
            set
            {
                if (Equals(_currentproduct, value))
                    return;
                _currentproduct = value;
                RaisePropertyChanged(nameof(CurrentProduct));
            }
        }
        public ProductRetrive productRetrive
        {
            get => _ProductRetrive;
            set
            {
                if (Equals(_ProductRetrive, value))
                    return;
                _ProductRetrive = value;
                RaisePropertyChanged(nameof(productRetrive));
            }
        }
        /// <summary>
        /// OpenLive sets this to 4 when InitialData.IsDashPlay is true and to 1 otherwise.
        /// </summary>
        public int LocalPlayMode
        {
            get => _LocalPlayMode;
            set
            {
                if (_LocalPlayMode == value)
                    return;
                _LocalPlayMode = value;
                RaisePropertyChanged(nameof(LocalPlayMode));
            }
        }
        public string streamStreamId
        {
            get => _streamStreamId;
            set
            {
                if (string.Equals(_streamStreamId, value, StringComparison.Ordinal))
                    return;
                _streamStreamId = value;
                RaisePropertyChanged(nameof(streamStreamId));
            }
        }
        /// <summary>
        /// Starts as InitialData.Token in Init and is replaced by the token that StopBroadCast
        /// receives.
        /// </summary>
        public string Token
        {
            get => _Token;
            set
            {
                if (string.Equals(_Token, value, StringComparison.Ordinal))
                    return;
                _Token = value;
                RaisePropertyChanged(nameof(Token));
            }
        }
        public bool IsBroadCasting
        {
            get => _IsBroadCasting;
            set
            {
                if (_IsBroadCasting == value)
                    return;
                _IsBroadCasting = value;
                RaisePropertyChanged(nameof(IsBroadCasting));
            }
        }
        public ConfPageModel(ISettingsService settingsService, IProductService productService)
        {
            _settingsService = settingsService;
            _productService = productService;
            // These static settings are assigned before Barrel.Current is read, because
            // MonkeyCache needs ApplicationId to place its store; every instance assigns the same
            // values.
            Barrel.ApplicationId = AppSettings.AppName;
            Barrel.EncryptionKey = AppSettings.ApiKey;
            _barrel = Barrel.Current;
        }
        /// <summary>
        /// Being async void, Init cannot be awaited, so callers do not see when loading finishes; a
        /// null initData leaves the model empty.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                // The cast sits outside both try blocks, so an initData that is not a Product
                // throws from Init itself.
                CurrentProduct = (Product)initData;
                Token = InitialData.Token;
                bool loadFailed = false;
                try
                {
                    // This first attempt may return the cached copy; any exception, including
                    // ProductId.Value on an empty id, moves on to the retry below.
                    productRetrive = await ProductResponse(Convert.ToString(CurrentProduct.ProductId.Value));
                    // A null result, for example offline with nothing cached, skips OpenLive
                    // without an alert.
                    if (productRetrive != null)
                        OpenLive();
                }
                catch (Exception)
                {
                    loadFailed = true;
                }
                if (loadFailed)
                {
                    try
                    {
                        // With isrefresh true an online device skips the unexpired cache and asks
                        // the service again; a second failure shows its message.
                        productRetrive = await ProductResponse(Convert.ToString(CurrentProduct.ProductId.Value), true);
                        if (productRetrive != null)
                            OpenLive();
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Alert", ex.Message, "OK");
                    }
                }
            }
        }
        /// <summary>
        /// Reads productRetrive and CurrentProduct without null checks, so Init must have loaded
        /// both first.
        /// </summary>
        public async void OpenLive()
        {
            if (!string.IsNullOrEmpty(productRetrive.ConfSettingsEncServerAddress))
            {
                var endPoint = Decrptip(productRetrive.ConfSettingsEncServerAddress);
                int productNumber = CurrentProduct.ProductId.Value;
                // For ProductId 42 the stream id is "100042".
                streamStreamId = (100000 + productNumber).ToString();
                string url = endPoint;
                url = url.Replace("localhost", "0.0.0.0");
                url = url.Replace("127.0.0.1", "0.0.0.0");
                var displayName = _settingsService.DisplayName;
                var TransactionTime = CurrentProduct.TransactionTime;
                if (InitialData.IsDashPlay)
                {
                    LocalPlayMode = 4;
                    // Both formats put streamStreamId in CustomerName, Token in MobilePhone and
                    // TransactionTime in startDate and endDate; the p2p one also passes the
                    // display name as isTrial.
                    SourceUrl = string.Format("{0}&source=dash&CustomerName={1}&MobilePhone={2}&startDate={3}&endDate={4}&access=false&sig=true", url, streamStreamId, Token, TransactionTime, TransactionTime);
                }
                else
                {
                    LocalPlayMode = 1;
                    SourceUrl = string.Format("{0}&source=p2p&CustomerName={1}&MobilePhone={2}&isTrial={3}&startDate={4}&endDate={5}&access=false&sig=true", url, streamStreamId, Token, displayName, TransactionTime, TransactionTime);
                }
            }
            else
            {
                await CoreMethods.DisplayAlert("Alert", "No Url", "OK");
            }
        }
        /// <summary>
        /// Offline it returns whatever the barrel holds for this URL, which may be null; online it
        /// uses an unexpired cached entry unless isrefresh is set, and otherwise calls the service
        /// and caches the result.
        /// </summary>
        async Task<ProductRetrive> ProductResponse(string entityId, bool isrefresh = false)
        {
            // The full retrieve URL doubles as the cache key, so each product id has its own
            // entry.
            var retrivedetails = string.Format("{0}/{1}", AppConstants.BaseUrl + AppConstants.Product_Retrieve_Url, entityId);
            if (!Xamarin.Forms.DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                ProductRetrive rtt = _barrel.Get<ProductRetrive>(retrivedetails);
                return rtt;
            }
            else
            {
                if (!isrefresh && !_barrel.IsExpired(retrivedetails))
                {
                    ProductRetrive retdata = _barrel.Get<ProductRetrive>(retrivedetails);
                    return retdata;
                }
                else
                {
                    ProductRetrive productRetrive = new ProductRetrive()
                    {
                        EntityId = entityId,
                    };
                    var result = await _productService.ProductResponse(productRetrive, this._settingsService.AuthAccessToken);
                    // Cached for 30 days, which is also the window in which the first attempt in
                    // Init skips the network.
                    _barrel.Add(retrivedetails, result, TimeSpan.FromDays(30));
                    return result;
                }
            }
        }
        /// <summary>
        /// The getter builds a new Command on every read.
        /// </summary>
        public Command Reconnect => new Command(async () =>
        {
            // The new token must be in before the address is built; a failed refresh is shown.
            try
            {
                await StopBroadCast();
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Alert", ex.Message, "OK");
                return;
            }
            // Also reached when StopBroadCast found the stream not Live, in which case SourceUrl
            // is rebuilt with the old Token.
            OpenLive();
        });
        string Decrptip(string ip)
        {
            string str = bCCryptHelper.AESDecryption(ip, Confkey(), false);
            return str;
        }
        public static string Confkey()
        {
            return "CONF_KEY_PLACEHOLDER";
        }
        /// <summary>
        /// Signs an HS256 token with the decrypted secret, valid from now until 24 hours later;
        /// DateTimeOffset carries the local offset, so both values are correct Unix seconds.
        /// </summary>
        string Jwttoken(string userpass)
        {
            var dtNow = DateTime.Now;//getting current system time
            var dtExp = dtNow.AddHours(24);
            var expiryTime = new DateTimeOffset(dtExp);
            var epoch = expiryTime.ToUnixTimeSeconds();
            // Side effect: StopBroadCast later sends this same expiry as endDate, so Jwttoken must
            // run before that URL is formatted.
            InitialData.ExpiryDate = epoch;
            var payload = new Dictionary<string, object>
            {
                { "request", "stream_token" },
                { "nbf", new DateTimeOffset(dtNow).ToUnixTimeSeconds()},
                { "exp", epoch},
            };
            // key used to sign the token. Dont share this with the client
            var secret = userpass;
            IJwtAlgorithm algorithm = new HMACSHA256Algorithm(); // symmetric
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);
            var token = encoder.Encode(payload, secret);
            return token;
        }
        /// <summary>
        /// Sends two GET requests with the JWT in a Token header: a status check, and only if it
        /// reports Live, a second call that returns the new token. A null productRetrive or a
        /// non-success status throws to Reconnect.
        /// </summary>
        async Task StopBroadCast()
        {
            string url = Decrptip(productRetrive.ConfSettingsEncRestUrl);
            var endPoint = Decrptip(productRetrive.ConfSettingsEncServerAddress);
            string passvalue = Decrptip(productRetrive.ConfSettingsEncApiSecretKey);
            string token = Jwttoken(passvalue);
            HttpClient client = new HttpClient();
            // The decrypted REST URL must lack a port, since ":8585" is appended to it.
            string statusUrl = string.Format("{0}:8585/Redirect?LiveStreamId={1}", url, streamStreamId);
            HttpRequestMessage statusRequest = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(statusUrl),
                Headers =
                {
                    {"Token", token},
                }
            };
            using (var statusResponse = await client.SendAsync(statusRequest))
            {
                statusResponse.EnsureSuccessStatusCode();
                var statusText = await statusResponse.Content.ReadAsStringAsync();
                StreamStatusResponse status = await Task.Run(() => JsonConvert.DeserializeObject<StreamStatusResponse>(statusText));
                // Exact, case-sensitive comparison; a null status object would throw here.
                if (status.status == "Live")
                {
                    // streamStreamId fills both LiveStreamId and CustomerName.
                    string urlToPost = string.Format("{0}:8585/Redirect?LiveStreamId={1}&CustomerName={2}&endDate={3}",
                       url,
                       streamStreamId,
                       streamStreamId,
                       InitialData.ExpiryDate.ToString());
                    HttpClient redirectClient = new HttpClient();
                    HttpRequestMessage redirectRequest = new HttpRequestMessage
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(urlToPost),
                        Headers =
                        {
                            {"Token", token},
                        }
                    };
                    using (var response = await redirectClient.SendAsync(redirectRequest))
                    {
                        response.EnsureSuccessStatusCode();
                        var str = await response.Content.ReadAsStringAsync();
                        TokenResponse output = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(str));
                        // Setting Token before IsBroadCasting means the following OpenLive call in
                        // Reconnect picks up the new value.
                        Token = output.token;
                        IsBroadCasting = true;
                    }
                }
                else
                {
                    // Ends without throwing, so Reconnect still goes on to OpenLive.
                    await CoreMethods.DisplayAlert("Alert", "No Token", "OK");
                }
            }
        }

    }
}
