/*
 * Turns a Product passed in at navigation into a playable stream URL and exposes it as VideoSource
 * for the bound video view. Init stores the product, then LoadProduct fetches its details, either
 * from a MonkeyCache barrel keyed by the request URL or from the product service. Once details
 * exist, initStream decrypts the encrypted server address, rewrites it, and formats it with the
 * token, stream id and serial key into the play URL. initStream reads currentProduct and
 * productRetrive, so both must already be set by Init.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.FormsVideoLibrary;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Services.Products;
using ObroZa.Utilities;
using Xamarin.Forms;
using MonkeyCache.LiteDB;
using MonkeyCache;

namespace ObroZa.PageModels
{
    public class HLSPlayConfPage : FreshBasePageModel
    {
        #region Services
        readonly ISettingsService _settingService;
        readonly IProductService _productService;
        /// <summary>
        /// Product details are cached here for offline use and to skip repeat service calls within
        /// the expiry window.
        /// </summary>
        readonly IBarrel barrel;
        readonly BCCrypt bcCrypt = new BCCrypt();
        #endregion Services 

        #region public Properties 
        private Product currentProduct_;
        public Product currentProduct
        {
            get { return currentProduct_; }
            set
            {
                // Each setter returns early on an equal value, so bindings are only notified of
                // real changes.
                if (Equals(currentProduct_, value)) return;
                currentProduct_ = value;
                RaisePropertyChanged(nameof(currentProduct));
            }
        }

        private UriVideoSource videoSource_;
        public UriVideoSource VideoSource
        {
            get { return videoSource_; }
            set
            {
                if (Equals(videoSource_, value)) return;
                videoSource_ = value;
                RaisePropertyChanged(nameof(VideoSource));
            }
        }

        private ProductRetrive productRetrive_;
        public ProductRetrive productRetrive
        {
            get { return productRetrive_; }
            set
            {
                if (Equals(productRetrive_, value)) return;
                productRetrive_ = value;
                RaisePropertyChanged(nameof(productRetrive));
            }
        }

        private string streamStreamId_;
        public string streamStreamId
        {
            get { return streamStreamId_; }
            set
            {
                // Ordinal comparison treats strings differing only in case or culture as changes.
                if (string.Equals(streamStreamId_, value, StringComparison.Ordinal)) return;
                streamStreamId_ = value;
                RaisePropertyChanged(nameof(streamStreamId));
            }
        }

        private string Token_;
        public string Token
        {
            get { return Token_; }
            set
            {
                if (string.Equals(Token_, value, StringComparison.Ordinal)) return;
                Token_ = value;
                RaisePropertyChanged(nameof(Token));
            }
        }
        #endregion public Properties 
        public HLSPlayConfPage(
            ISettingsService settingsService,
            IProductService productService)
        {
            _settingService = settingsService;
            _productService = productService;

            // The static Barrel settings are assigned before Barrel.Current is read, so the cache
            // uses this encryption key and application id.
            Barrel.EncryptionKey = AppSettings.ApiKey;
            Barrel.ApplicationId = AppSettings.AppName;
            barrel = Barrel.Current;
        }

        public async override void Init(object initData)
        {
            base.Init(initData);

            // Without a product there is nothing to load, and the page stays empty.
            if (initData == null)
                return;

            currentProduct = (Product)initData;
            try
            {
                // The first attempt may answer from the cache when the entry has not expired.
                productRetrive = await LoadProduct(Convert.ToString(currentProduct.ProductId.Value), false);
                if (productRetrive != null)
                {
                    initStream();
                }
            }
            catch (Exception)
            {
                // On any failure, the load is retried with forceUpdate, which skips the expiry
                // check and calls the service when online.
                try
                {
                    productRetrive = await LoadProduct(Convert.ToString(currentProduct.ProductId.Value), true);
                    if (productRetrive != null)
                    {
                        initStream();
                    }
                }
                catch (Exception ex)
                {
                    // Only a failure of the retry reaches the user, shown as its exception
                    // message.
                    await CoreMethods.DisplayAlert("Alert", ex.Message, MenuConstants.OK);
                }
            }
        }

        #region private methods 
        private string DecryptProductId(string Id)
        {
            // The address is decrypted with the fixed Confkey value as the key.
            var decryptedValue = bcCrypt.AESDecryption(Id, Confkey(), false);
            return decryptedValue;
        }
        /// <summary>
        /// Being public and static, this key is readable without an instance of the page model.
        /// </summary>
        public static string Confkey()
        {
            string strCharPicker = "T" + "h" + "u" + "g" + "i" + "s" + "h" + "i" + "v" + "a" + "v" + "e" + "L" + "j" + "c" + "t" + "-" + "s" + "e" + "n" + "a" + "m" + "o" + "n" + "t" + "n" + "e" + ".";
            return strCharPicker;
        }

        /// <summary>
        /// Get product Details - Use offline Details if product details not expired
        /// </summary>
        private async Task<ProductRetrive> LoadProduct(string productId, bool forceUpdate = false)
        {
            // The cache key is the full retrieve URL plus the product id, so each product and base
            // URL gets its own entry.
            var key = $"{ApiBaseUrlProvider.GetBaseUrl() + AppConstants.Product_Retrieve_Url}{productId}";
            ProductRetrive productDetails;
            // When offline, whatever is cached is returned even if expired, and a null result
            // makes Init skip initStream.
            if (!DeviceChecks.IsOnline(DependencyService.Get<IDeviceService>()))
            {
                productDetails = barrel.Get<ProductRetrive>(key);
                return productDetails;
            }

            if (!forceUpdate)
            {
                if (!barrel.IsExpired(key))
                {
                    productDetails = barrel.Get<ProductRetrive>(key);
                    return productDetails;
                }
            }

            // Only the entity id is set on the request; the access token travels as a separate
            // argument.
            var productRetrive = new ProductRetrive { EntityId = productId };

            var productResult = await _productService.ProductResponse(productRetrive, _settingService.AuthAccessToken);
            // Each successful fetch refreshes the cache entry for 30 days.
            barrel.Add<ProductRetrive>(key, productResult, TimeSpan.FromDays(30));
            return productResult;
        }

        private async void initStream()
        {
            Token = InitialData.Token;

            // Without an encrypted server address no URL can be built, so a sign-in prompt is
            // shown instead.
            if (string.IsNullOrEmpty(productRetrive.ConfSettingsEncServerAddress))
            {
                await CoreMethods.DisplayAlert(TranslateExtension.StaticContent_signInRequiredTitle, TranslateExtension.StaticContent_signInRequiredMessage, MenuConstants.OK);
                return;
            }

            string streamUrl = DecryptProductId(productRetrive.ConfSettingsEncServerAddress);

            var streamId = currentProduct.ProductId.Value;
            // The stream id is offset by 100000, so product id 42 gives streamStreamId "100042".
            var itemId = 100000 + streamId;
            streamStreamId = itemId.ToString();

            string decryptedStreamUrl = streamUrl;
            // The replacements run in order, so each one sees the output of the previous step.
            decryptedStreamUrl = decryptedStreamUrl.Replace(StringResources.Get(21146), StringResources.Get(21149));
            decryptedStreamUrl = decryptedStreamUrl.Replace(StringResources.Get(21158), StringResources.Get(21149));
            decryptedStreamUrl = decryptedStreamUrl.Replace(StringResources.Get(21170), StringResources.Get(21160));
            // Every ".vtt" occurrence is removed from the URL.
            decryptedStreamUrl = decryptedStreamUrl.Replace(".vtt", "");

            string serialKey = SerialKeyProvider.hpw(currentProduct);
            // The rewritten URL, token, stream id and serial key fill placeholders 0 to 3 of the
            // format resource, in that order.
            string playUrl = string.Format(StringResources.Get(21346), decryptedStreamUrl, Token, streamStreamId, serialKey);

            // Assigning a new source raises VideoSource's change notification, which gives the
            // bound player the new URL.
            VideoSource = new UriVideoSource { Uri = playUrl };
        }
        #endregion private methods 
    }
}
