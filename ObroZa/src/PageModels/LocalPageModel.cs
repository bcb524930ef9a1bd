/*
 * Page model behind a command that takes an encrypted media file, reads the information embedded
 * in it, and opens it in a player, PDF viewer or browser page once a chain of checks passes. The
 * file comes either from WelsatroFilePathToBeOpened or from a platform file picker. The command
 * matches the file against locally stored products for this device and user, then finds its
 * content record in a LiteDB cache keyed per product, downloading the product's content list once
 * when the lookup misses. CurrentProduct must be set before the parameterless GetContent runs,
 * because both content helpers read it or its Id to pick the cache collection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FreshMvvm;
using LiteDB;
using ObroZa.Contracts;
using ObroZa.Enums;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services;
using ObroZa.Services.Navigation;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ObroZa.PageModels
{
    public class LocalPageModel : FreshBasePageModel
    {
        readonly ISettingsService settingsService;
        readonly IProductService productService;
        readonly IDeviceService deviceService;
        readonly IFilePickerService filePickerService;
        readonly INavigationService navigationService;
        /// <summary>
        /// When set to a non-empty path, the command opens this file directly and skips the file
        /// picker.
        /// </summary>
        string welsatroFilePathToBeOpened;
        readonly WebClient webClient = new WebClient();
        bool isListViewBusy = false;
        private ObservableCollection<Product> products;
        private ObservableCollection<Content> contents;
        private Product currentProduct;
        private Content currentContent;
        readonly ILocalProductService localProductService;
        
        public string WelsatroFilePathToBeOpened
        {
            get => welsatroFilePathToBeOpened;
            set
            {
                // Ordinal comparison, so a path differing only in letter case still counts as a
                // change and raises PropertyChanged.
                if (string.Equals(welsatroFilePathToBeOpened, value, StringComparison.Ordinal)) return;

                welsatroFilePathToBeOpened = value;

                RaisePropertyChanged(nameof(WelsatroFilePathToBeOpened));
            }
        }

        public ObservableCollection<Product> Products
        {
            get => products;
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning a new collection with the same items still raises PropertyChanged.
                if (Equals(Products, value)) return;

                products = value;
                RaisePropertyChanged(nameof(Products));
            }
        }

        public ObservableCollection<Content> Contents
        {
            get => contents;
            set
            {
                if (Equals(Contents, value)) return;

                contents = value;
                RaisePropertyChanged(nameof(Contents));
            }
        }

        public Product CurrentProduct
        {
            get => currentProduct;
            set
            {
                if (Equals(currentProduct, value)) return;

                currentProduct = value;

                RaisePropertyChanged(nameof(CurrentProduct));
            }
        }

        public Content CurrentContent
        {
            get => currentContent;
            set
            {
                if (Equals(currentContent, value)) return;
                
                currentContent = value;

                RaisePropertyChanged(nameof(CurrentContent));
            }
        }

        /// <summary>
        /// Refreshes the cached content list for CurrentProduct by downloading it from ContentsUrl
        /// and replacing that product's LiteDB collection.
        /// </summary>
        private async Task GetContent()
        {
            // CurrentProduct must not be null here. An empty ContentsUrl returns before any
            // network or database access.
            if (string.IsNullOrEmpty(CurrentProduct.ContentsUrl)) return;

            // Each product keeps its contents in its own collection, named from the product's Id.
            var collectionName = ContentCollectionNames.GetCollectionName(CurrentProduct.Id);
            var contentsUrl = CurrentProduct.ContentsUrl;
            var result = await productService.GetContentsAsync(contentsUrl);

            using (var repository = new LiteRepository(AppConstants.DatabasePath))
            {
                try
                {
                    // A null or empty download leaves the existing collection untouched, so stale
                    // contents survive a failed or empty fetch rather than being wiped.
                    if (result != null && result.Count > 0)
                    {
                        // The collection is dropped and rebuilt rather than merged, so records
                        // absent from the new download disappear from the cache.
                        if (repository.Database.CollectionExists(collectionName))
                        {
                            repository.Database.DropCollection(collectionName);
                        }

                        repository.Insert<Content>(result, collectionName);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        
        /// <summary>
        /// Looks up one cached content record in the collection for sourceId, matching both
        /// ProductId and Id, and returns null when nothing matches or the collection is empty.
        /// </summary>
        private async Task<Content> GetContent(int sourceId, int productId, int contentId)
        {
            var collectionName = ContentCollectionNames.GetCollectionName(sourceId);

            Content content = null;
            // The repository is opened and disposed per call, so no database handle outlives the
            // lookup.
            using (var repository = new LiteRepository(AppConstants.DatabasePath))
            {
                content = repository.Query<Content>(collectionName)
                    .Where(x => x.ProductId == productId && x.Id == contentId)
                    .FirstOrDefault();
            }
              
            // The query runs synchronously inside the using block; the result is only wrapped in a
            // completed Task to fit the async signature.
            return await Task.FromResult(content);
        }

        public LocalPageModel(ISettingsService settingsService, IProductService productService,  INavigationService navigationService, ILocalProductService localProductService)
        {
            this.settingsService = settingsService;
            // IDeviceService and IFilePickerService are not constructor parameters; they are
            // resolved from the Xamarin.Forms DependencyService, so a platform project must
            // register them.
            deviceService = DependencyService.Get<IDeviceService>();
            this.localProductService = localProductService;
            this.productService = productService;

            filePickerService = DependencyService.Get<IFilePickerService>();
            this.navigationService = navigationService;
        }
        
        /// <summary>
        /// Expression-bodied, so every read of this property builds a new Command instance. The
        /// checks run in a fixed order, and each failure shows an alert or returns silently before
        /// anything opens.
        /// </summary>
        public Command OpenContentCommand => new Command(async () =>
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await CoreMethods.DisplayAlert(AppResources.Warning_Title,
                    AppResources.WarningNetworkText,
                    AppResources.ButtonCancel);
                return;
            }
            if (!deviceService.CheckBluetoothConnectivity())
            {
                await CoreMethods.DisplayAlert(AppResources.Warning_Title,
                    AppResources.WarningBluetoothText ,
                    AppResources.ButtonCancel);
                return;
            }
            // This display-size check is skipped entirely on Android.
            if (Device.RuntimePlatform != Device.Android)
            {
                var displayInfo = DeviceDisplay.MainDisplayInfo;
                var width = displayInfo.Width;
                var height = displayInfo.Height;
                if (width >= 2000 && height >= 1200)
                {
                    await CoreMethods.DisplayAlert(AppResources.Warning_Title, AppResources.WarningScreenIsToSmall,
                       AppResources.ButtonCancel);
                    return;
                }
            }
            var path = string.Empty;
            if (string.IsNullOrEmpty(WelsatroFilePathToBeOpened))
            {
                if (Device.RuntimePlatform == Device.Android
                    || Device.RuntimePlatform == Device.iOS)
                {
                    // On Android and iOS a cancelled pick leaves path empty, which ends the
                    // command at the empty-path check below.
                    var r = await filePickerService.GetFileAsync();
                   
                    if (r != null)
                    {
                        path = r.FilePath;
                    }
                }
                else if (Device.RuntimePlatform == Device.UWP)
                {
                    FileResult result = await FilePicker.PickAsync(); 
                    if (result == null)
                        return;
            
                    path = result.FullPath;
                }
                else if (Device.RuntimePlatform == Device.macOS
                    || Device.RuntimePlatform == Device.WPF)
                {
                    // On macOS and WPF the picked file's contents are copied into
                    // CacheDirectory/Picked under its original file name, and that local copy's
                    // path is what the rest of the command uses.
                    FileResult pickedFile = await FilePicker.PickAsync();
                    if (pickedFile == null)
                        return;

                    var folderPath = Path.Combine(FileSystem.CacheDirectory, "Picked");
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }

                    path = Path.Combine(folderPath, pickedFile.FileName);
                    // A same-named file already in the cache folder is removed first, so the
                    // newly picked file always replaces it.
                    File.Delete(path);
                    if (!File.Exists(path))
                    {
                        using (var fileStream = File.Create(path))
                        {
                            var stream = await pickedFile.OpenReadAsync();
                            await stream.CopyToAsync(fileStream);
                        }
                    }
                }
            }
            else   
            {
                // The preset path is not cleared afterwards, so every later run of the command
                // reopens the same file until the property is set to null or empty.
                path = WelsatroFilePathToBeOpened;
            }
            if (string.IsNullOrEmpty(path)) return;

            // Path.GetExtension includes the leading dot, e.g. "C:\media\Track.LORVIZA" gives
            // ".lorviza" after lowering.
            var extension = Path.GetExtension(path).ToLower();
            
            // Matching is by substring on each allowed entry, so any entry that contains the
            // extension text admits the file.
            if (!AppSettings.AllowedEncryptedMediaExtensions.Any(x => x.Contains(extension)))
            {
                await CoreMethods.DisplayAlert(AppResources.ErrorDialogTitle, AppResources.ErrorDialogFileTypeNotSupported,
                    AppResources.ButtonCancel);
                return;
            }

            var containerService = DependencyService.Get<IContainerService>();
            // The container metadata supplies every value the later checks use: ContentId,
            // ProductCode, ProductName, FileName and ContentType.
            var contentInfo = containerService.GetContentInfo(path, AppSettings.WelsatroAudioDigestId);
            
            // Products is replaced with the full list for this device id on every run, and
            // CurrentProduct is then chosen by matching the file's ContentId and the signed-in
            // user.
            var allProducts = await localProductService.GetProducts(deviceService.Id());

            Products = new ObservableCollection<Product>(allProducts);
            CurrentProduct = Products.FirstOrDefault(x => x.ProductId == contentInfo.ContentId && x.UserId == settingsService.UserId);

            if (CurrentProduct == null)
            {
                //show new product form
                await CoreMethods.DisplayAlert(AppResources.NewActivationPageTitle, string.Format(AppResources.WarningRequiredActivationOfTenat, contentInfo.ProductName, contentInfo.FileName), AppResources.ButtonCancel);
                await CoreMethods.PushPageModel<NewActivationPageModel>(true);
                return;
            }

            // Offline products pass regardless of device level; online products are refused when
            // DeviceLevel is above 1.
            if (!CurrentProduct.IsOffline && deviceService.DeviceLevel > 1)
            {
                await CoreMethods.DisplayAlert(AppResources.WarningDeviceNotAllowedTitle, AppResources.WarningDeviceNotAllowedText, AppResources.ButtonCancel);
                return;
            }

            if (CurrentProduct.UserId != settingsService.UserId)
            {
                await CoreMethods.DisplayAlert(AppResources.NewActivationPageTitle, string.Format(AppResources.WarningRequiredActivationOfTenat, contentInfo.ProductName, contentInfo.FileName), AppResources.ButtonCancel);
                await CoreMethods.PushPageModel<NewActivationPageModel>(true);
                return;
            }

            // The arguments are passed as (productId: ContentId, contentId: ProductCode). So the
            // cache is matched on Content.ProductId == contentInfo.ContentId and Content.Id ==
            // contentInfo.ProductCode, while the collection is chosen by CurrentProduct.Id.
            var content = await GetContent(CurrentProduct.Id, contentInfo.ContentId, contentInfo.ProductCode);

            if (content == null)
            {
                await GetContent();
                // Retried only once after the refresh. If the product has no ContentsUrl, or the
                // download returns nothing, this lookup is the same and stays null.
                content = await GetContent(CurrentProduct.Id, contentInfo.ContentId, contentInfo.ProductCode);
            }

            CurrentContent = content;

            if (CurrentContent == null)
            {
                await CoreMethods.DisplayAlert(string.Format(AppResources.WarningContentMissingTitle, contentInfo.ProductCode), AppResources.WarningRequiredProductlicenseMissing, AppResources.ButtonCancel);
                return;
            }

            // When RestrictionType is 2, the file's ProductCode must be listed in SerialKeyItems.
            // For example, items {"101","205"} admit code 205 and reject code 300 with an alert.
            if (CurrentProduct.RestrictionType == 2)
            {
                string[] parts = CurrentProduct.SerialKeyItems;
                // Compared as strings, so SerialKeyItems entries must be the SKU's plain
                // ToString() form with no padding or spaces.
                if (!parts.Contains(contentInfo.ProductCode.ToString()))
                {
                    await CoreMethods.DisplayAlert(AppResources.ErrorDialogTitle, string.Format(AppResources.WarningNotAllowedProduct, contentInfo.ProductCode), AppResources.ButtonCancel);
                    return;
                }

            }
            
            // Expiry is measured against the settings' LastUpdateDate, not the current clock. A
            // product valid to the 1st is refused once LastUpdateDate is the 2nd, even if the
            // device clock says otherwise.
            if (CurrentProduct.ValidTo < settingsService.LastUpdateDate)
            {
                await CoreMethods.DisplayAlert(AppResources.ErrorDialogTitle, string.Format(AppResources.WarningEncryptionDoesNotCatchRequirements, CurrentProduct.ProductTitle, CurrentProduct.ValidTo), AppResources.ButtonCancel);
                return;
            }

            // A null DeviceKey means the product was never activated on a device, which gets its
            // own alert before the key comparison.
            if (CurrentProduct.DeviceKey == null)
            {
                await CoreMethods.DisplayAlert(AppResources.WarningActivationMissingTitle, AppResources.WarningActivationMissingText, AppResources.ButtonCancel);
                return;
            }

            // The key must equal this device's id exactly; a product activated on another device
            // is refused here.
            if (CurrentProduct.DeviceKey != DependencyService.Get<IDeviceService>().Id())
            {
                await CoreMethods.DisplayAlert(AppResources.ChangedProduct_Login_Title, string.Format(AppResources.changedproduct_login_information, CurrentProduct.Name), AppResources.ButtonCancel);
                return;
            }

            // SerialKeyAllowedDevices is split on ',' with no trimming, so "All, Tablet" yields " Tablet",
            // which matches nothing. "Mobile" or "All" admit every device, and "Tablet" admits
            // only tablets.
            var allowedDevices = CurrentProduct.SerialKeyAllowedDevices.Split(',');
            var isTablet = deviceService.IsTablet();
            var isDeviceAllowed = false;
            // The first matching entry sets the flag and stops the loop. For example, "Tablet" on
            // a phone matches nothing and leads to the device-type alert.
            foreach (var allowedDevice in allowedDevices)
            {
                if (allowedDevice == "All"
                    || allowedDevice == "Mobile"
                    || (allowedDevice == "Tablet" & isTablet))
                {
                    isDeviceAllowed = true;
                    break;
                }
            }

            if (!isDeviceAllowed)
            {
                await CoreMethods.DisplayAlert(AppResources.WarningDeviceTypeNotAllowedTitle, AppResources.WarningDeviceTypeNotAllowedText, AppResources.ButtonCancel);
                return;
            }
            
            //open the audio player --> player detail page
            PlayMembers platformItem = new PlayMembers();
            platformItem.content = CurrentContent;
            platformItem.filePath = path;
            UserDefinition userDefinition = new UserDefinition()
            {
                TenantId = settingsService.TenantId,
                DisplayName = settingsService.DisplayName,
                Username = settingsService.Username,
                MobilePhoneNumber = settingsService.MobilePhoneNumber,
                UserId = settingsService.UserId
            };

            platformItem.userDefinition = userDefinition;
            platformItem.product = CurrentProduct;

            // The full check chain also runs for other allowed extensions, but only .lorviza is
            // opened. Anything else ends silently here.
            if (extension.ToLower() != ".lorviza") return;

            // Content types other than video, audio, pdf and html fall through the switch and end
            // without any message.
            switch (contentInfo.ContentType.ToLower())
            {
                case "video":
                case "audio":
                    // Audio and video open only on Android; other platforms return silently at
                    // this point.
                    if (Device.RuntimePlatform != Device.Android) return;

                    // If PlayerType matches neither player type, nothing opens and no alert is
                    // shown.
                    if (settingsService.PlayerType == (int)EPlayerType.NativePlayer)
                    {
                        // Which Android player page opens depends on the PlayerType setting, with
                        // platformItem passed as the page's init data.
                        await CoreMethods.PushPageModel<PlatformRenvaNexxVideoByNativePlayerPageModel>(platformItem, true, false);
                        return;
                    }

                    if (settingsService.PlayerType == (int)EPlayerType.AlternatePlayer1)
                    {
                        await CoreMethods.PushPageModel<PlatformRenvaNexxVideoByVlcPlayerPageModel>(platformItem, true, false);
                    }
                    return;

                case "pdf":
                    // On Android a PDF goes straight to the platform PDF service with the file
                    // path and product, without pushing a page.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        var platformPlayer = DependencyService.Get<IPdfService>();
                        platformPlayer.OpenPdfViewer(platformItem.filePath, platformItem.product);
                        return;
                    }

                    // UWP, WPF and macOS show PDFs in ViewPdfPageModel; iOS matches neither
                    // branch, so a PDF there opens nothing.
                    if (Device.RuntimePlatform == Device.UWP
                        || Device.RuntimePlatform == Device.WPF
                        || Device.RuntimePlatform == Device.macOS)
                    {
                        await CoreMethods.PushPageModel<ViewPdfPageModel>(platformItem, true, false);
                    }
                    return;

                case "html":
                    // HTML content opens in BrowserPageModel on every platform.
                    await CoreMethods.PushPageModel<BrowserPageModel>(platformItem, true, true);
                    return;
            }
        });

    }
}
