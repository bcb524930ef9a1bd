/*
 * Opens a live chat web page for a product inside a WebView2 control after checking a stream's
 * status on a REST service. The constructor marks AppSettings.ChatV1Opened and starts OpenLive,
 * which decrypts the product's chat server address, API secret and REST base URL with the key from
 * Confkey, turns the secret into an Authorization value with DesKey, and requests a token before
 * building the chat URL. Stream, serial key, expiry and publisher mode come from the shared static
 * InitialData. Closing the window clears the flag and disposes the WebView2.
 */
using FreshMvvm;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for OldChatPage.xaml
    /// </summary>
    public partial class OldChatPage : Window
    {

        /// <summary>
        /// Resolved from the FreshIOC container on first use in OpenLive when still null; only
        /// DisplayName is read from it.
        /// </summary>
        private ISettingsService _settings;

        readonly BCCrypt bCCrypt = new();

        public OldChatPage(ProductRetrive productRetrive)
        {
            InitializeComponent();

            // Set before OpenLive starts and cleared in OnClosing, so it stays true for the
            // window's whole lifetime even when the chat page never loads.
            AppSettings.ChatV1Opened = true;
            // OpenLive is async void, so the constructor returns at its first await and the page
            // loads later; its failures surface only through its own catch blocks.
            OpenLive(productRetrive);
        }


        /// <summary>
        /// Same derivation as in McqExamPage: eight salt bytes XORed with the first eight UTF-8
        /// bytes of rand, then Base64. Here rand is the decrypted API secret, and a secret shorter
        /// than eight bytes makes the loop throw, which OpenLive reports as its generic error.
        /// </summary>
        private string DesKey(string rand)
        {
            var hashkeyAsbyteArray = System.Text.Encoding.UTF8.GetBytes("YOUR-DES-SALT");
            var passphrase = hashkeyAsbyteArray.Take(8).ToArray();
            var xorbyte = System.Text.Encoding.UTF8.GetBytes(rand);
            for (int i = 0; i < 8; i++)
            {
                passphrase[i] = (byte)(xorbyte[i] ^ passphrase[i]);
            }
            return Convert.ToBase64String(passphrase);
        }
        public static string Confkey()
        {
            return "YOUR-16-CHAR-KEY";
        }
        /// <summary>
        /// Makes up to two sequential GET requests with the same Authorization header: a status
        /// check, then a token request whose endpoint depends on the status and on
        /// InitialData.ChatForPublisher. Any exception outside the inner AMS try, including a
        /// non-success status from EnsureSuccessStatusCode, ends in the single generic error
        /// message.
        /// </summary>
        public async void OpenLive(ProductRetrive productRetrive)
        {
            try
            {
                string wssUrl = "";
                string tokenid = "";

                string encryptedChatSettingStr = "";
                string sstr = "";
                string restUrl = "";

                if (_settings is null)
                    _settings = FreshIOC.Container.Resolve<ISettingsService>();
                var product = productRetrive;
                // With a null product the three encrypted inputs stay empty strings and are still
                // passed to AESDecryption.
                if (product is not null)
                {
                    encryptedChatSettingStr = product.ChatSettingsEncServerAddress;
                    sstr = product.ChatSettingsEncApiSecretKey;
                    restUrl = product.ChatSettingsEncRestUrl;
                }
                var srIp = bCCrypt.AESDecryption(encryptedChatSettingStr, Confkey(), false);
                var secretKey = bCCrypt.AESDecryption(sstr, Confkey(), false);
                var restdecrypted = bCCrypt.AESDecryption(restUrl, Confkey(), false);
                var chatServer = srIp;
                // Both marker substrings are removed wherever they occur in the decrypted address;
                // what remains goes into the src query parameter of the chat URL.
                chatServer = chatServer.Replace("<server-address-suffix>", "");
                chatServer = chatServer.Replace("<server-address-prefix>", "");
                // For an InitialData.StreamId of 42 this yields stream_42, used as streamId here
                // and later also as expTime.
                var streamId = string.Format($"stream_{InitialData.StreamId}");
                var DisplayName = _settings.DisplayName;
                var acc = DesKey(secretKey);
                // The decrypted REST base followed by /v1/streams/status/?streamId=stream_42 in
                // the example above.
                var reqeq = restdecrypted + string.Format($"/v1/streams/status/?streamId={streamId}");
                HttpClient client = new HttpClient();
                // The DesKey output is sent as the whole Authorization header value, with no
                // scheme prefix.
                HttpRequestMessage request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(reqeq),
                    Headers =
                            {
                                { "Authorization", acc }
                            }
                };
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();

                    string responseString = await response.Content.ReadAsStringAsync();
                    var getResult = await Task.Run(() => JsonConvert.DeserializeObject<StreamStatusResponse>(responseString));
                    // Only the status field of the response is read; any value other than active
                    // takes the else branch.
                    if (getResult.status == "active")
                    {
                        // Same status path with expTime, timeLeft from InitialData.ExpiryDate and
                        // a fixed teststring added; its response is read as a TokenResponse rather
                        // than a stream status.
                        wssUrl = string.Format(restdecrypted + $"/v1/streams/status/?streamId={streamId}" + $"&expTime={streamId}" + $"&timeLeft={InitialData.ExpiryDate}" + $"&teststring=exampletenant");

                        HttpClient tokenClient = new HttpClient();
                        HttpRequestMessage tokenRequest = new HttpRequestMessage
                        {
                            Method = HttpMethod.Get,
                            RequestUri = new Uri(wssUrl),
                            Headers =
                                        {
                                            { "Authorization", acc }
                                        }
                        };
                        using (HttpResponseMessage tokenResponse = await tokenClient.SendAsync(tokenRequest))
                        {
                            tokenResponse.EnsureSuccessStatusCode();

                            string tokenResponseString = await tokenResponse.Content.ReadAsStringAsync();
                            var getToken = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(tokenResponseString));
                            tokenid = getToken.tokenId;
                        }
                        var src = "https://chat.example/customercare";
                        var url = "";
                        // Publisher mode joins under the fixed name publisher, everyone else under
                        // the settings DisplayName; vid carries InitialData.SERIALKEY.
                        if (InitialData.ChatForPublisher == true)
                            url = string.Format($"{src}?src={chatServer}&stream={streamId}&name=publisher&token={tokenid}&vid={InitialData.SERIALKEY}");
                        else
                            url = string.Format($"{src}?src={chatServer}&stream={streamId}&name={DisplayName}&token={tokenid}&vid={InitialData.SERIALKEY}");

                        webView2.Source = new Uri(url);
                    }
                    else
                    {
                        // With an inactive stream, non-publishers fetch their token from
                        // InitialData.AMSURL instead of the decrypted REST base, while publishers
                        // only get a message.
                        if (InitialData.ChatForPublisher is false)
                        {
                            wssUrl = string.Format(InitialData.AMSURL + $"/v1/streams/status/?streamId={streamId}" + $"&expTime={streamId}" + $"&timeLeft={InitialData.ExpiryDate}" + $"&teststring=exampletenant");

                            HttpClient amsClient = new();
                            HttpRequestMessage amsRequest = new()
                            {
                                Method = HttpMethod.Get,
                                RequestUri = new Uri(wssUrl),
                                Headers =
                                            {
                                                { "Authorization", acc }
                                            }
                            };
                            // Failures of the AMS request are caught here rather than by the outer
                            // handler, so the chat page still loads with whatever tokenid holds,
                            // which is the empty string when no token was read.
                            try
                            {
                                using (HttpResponseMessage amsResponse = await amsClient.SendAsync(amsRequest))
                                {
                                    amsResponse.EnsureSuccessStatusCode();

                                    string amsResponseString = await amsResponse.Content.ReadAsStringAsync();
                                    var getToken = await Task.Run(() => JsonConvert.DeserializeObject<TokenResponse>(amsResponseString));
                                    tokenid = getToken.tokenId;
                                }

                                var src = "https://chat.example/customercare";
                                if (InitialData.ChatForPublisher == true)
                                    wssUrl = string.Format($"{src}?src={chatServer}&stream={streamId}&name=publisher&token={tokenid}&vid={InitialData.SERIALKEY}");
                                else
                                    wssUrl = string.Format($"{src}?src={chatServer}&stream={streamId}&name={DisplayName}&token={tokenid}&vid={InitialData.SERIALKEY}");

                                webView2.Source = new Uri(wssUrl);
                            }
                            catch (Exception ex)
                            {
                                var src = "https://chat.example/customercare";
                                var url = "";
                                if (InitialData.ChatForPublisher == true)
                                    url = string.Format($"{src}?src={chatServer}&stream={streamId}&name=publisher&token={tokenid}&vid={InitialData.SERIALKEY}");
                                else
                                    url = string.Format($"{src}?src={chatServer}&stream={streamId}&name={DisplayName}&token={tokenid}&vid={InitialData.SERIALKEY}");

                                webView2.Source = new Uri(url);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Chat is not started by Support Executive yet, Please wait for some time.", "Information");
                        }
                    }
                }

                tokenid = null;
                restdecrypted = null;
                chatServer = null;
                streamId = null;
                DisplayName = null;
                acc = null;
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to open live chat. Please try again later.", "Error");
            }
        }

        /// <summary>
        /// Clears the flag set in the constructor and disposes the WebView2 before the base closing
        /// handler runs.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            AppSettings.ChatV1Opened = false;
            webView2.Dispose();
            base.OnClosing(e);
        }
    }
}
