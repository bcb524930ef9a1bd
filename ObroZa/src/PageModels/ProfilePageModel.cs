/*
 * Page model for a profile and settings screen. Init builds the player-type and library-version
 * choice lists from enums, preselects the entries that match stored values, and fills a fresh
 * UserDefinition from the settings service. Its commands save those choices, change the password,
 * or log out. Logout loads products through GetProducts, posts an analytics log per product,
 * clears the stored credentials and swaps the app to the shop. GetProducts and ProductFilter share
 * Products, SelectedFilter and UserName; every load ends by replacing Products with the filtered
 * subset.
 */
using FreshMvvm;
using MonkeyCache;
using MonkeyCache.LiteDB;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Enums;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services.Identity;
using ObroZa.Services.LocalSync;
using ObroZa.Services.Navigation;
using ObroZa.Services.Products;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using ObroZa.Services.Sync;
using Serenity.Data;
using Serenity.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObroZa.PageModels
{
    public class ProfilePageModel : FreshBasePageModel
    {
        /// <summary>
        /// Holds the list currently shown. GetProducts and ProductFilter replace it with new
        /// collections rather than editing it in place, so every change raises PropertyChanged.
        /// </summary>
        ObservableCollection<Product> _products;
        public ObservableCollection<Product> Products
        {
            get { return _products; }
            set
            {
                // Equals on two collections compares references, so assigning a new collection
                // with the same items still raises the notification.
                if (Equals(Products, value)) return;
                _products = value;
                RaisePropertyChanged(nameof(Products));
            }
        }

        private IBarrel _barrel;
        private EProductFilter _selectedFilter;
        private IProductService _productService;
        private string _username;
        private UserDefinition _userProfile;
        private ISettingsService _settingsService;
        private IIdentityService _identityService;
        private INavigationService _navigationService;
        private List<EnumValueDataAttribute> _ePlayerTypes;
        private EnumValueDataAttribute _selectedPlayerType;
        private List<EnumValueDataAttribute> _eLibVersions;
        private EnumValueDataAttribute _selectedLibVersion;
        private ChangePassword _changePassword;
        private bool _forceCloudRefresh;
        private ISyncService _syncService;
        private ILocalDataService _localDataService;
        private ILocalSyncService _localSyncService;

        private EProductFilter SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                if (_selectedFilter == value) return;
                _selectedFilter = value;
                RaisePropertyChanged(nameof(SelectedFilter));
            }
        }

        /// <summary>
        /// Holds the device Id taken in the constructor, not an account name; ProductFilter
        /// compares it with each product's DeviceKey.
        /// </summary>
        private string UserName
        {
            get { return _username; }
            set
            {
                if (string.Equals(_username, value)) return;

                _username = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public UserDefinition UserProfile
        {
            get
            {
                return _userProfile;
            }
            set
            {
                if (Equals(_userProfile, value)) return;

                _userProfile = value;
                RaisePropertyChanged(nameof(UserProfile));
            }
        }

        public List<EnumValueDataAttribute> EPlayerTypes
        {
            get { return _ePlayerTypes; }
            set
            {
                if (Equals(EPlayerTypes, value)) return;
                _ePlayerTypes = value;
                RaisePropertyChanged(nameof(EPlayerTypes));
            }
        }

        public EnumValueDataAttribute SelectedPlayerType
        {
            get { return _selectedPlayerType; }
            set
            {
                if (Equals(_selectedPlayerType, value)) return;

                _selectedPlayerType = value;
                RaisePropertyChanged(nameof(SelectedPlayerType));
            }
        }
        public List<EnumValueDataAttribute> ELibVersions
        {
            get { return _eLibVersions; }
            set
            {
                if (Equals(ELibVersions, value)) return;
                _eLibVersions = value;
                RaisePropertyChanged(nameof(ELibVersions));
            }
        }

        public EnumValueDataAttribute SelectedLibVersion
        {
            get { return _selectedLibVersion; }
            set
            {
                if (Equals(_selectedLibVersion, value)) return;

                _selectedLibVersion = value;
                RaisePropertyChanged(nameof(SelectedLibVersion));
            }
        }

        public ChangePassword changePassword
        {
            get { return _changePassword; }
            set
            {
                if (Equals(_changePassword, value)) return;
                _changePassword = value;
                RaisePropertyChanged(nameof(changePassword));
            }
        }

        public bool ForceCloudRefresh
        {
            get { return _forceCloudRefresh; }
            set
            {
                if (_forceCloudRefresh == value) return;
                _forceCloudRefresh = value;
                RaisePropertyChanged(nameof(ForceCloudRefresh));
            }
        }
        /// <summary>
        /// Barrel.ApplicationId and EncryptionKey are set before Barrel.Current is read, because
        /// MonkeyCache needs an application id before the barrel is used. The default filter set
        /// here is the only value SelectedFilter is given in this class.
        /// </summary>
        public ProfilePageModel(
                   ISettingsService settingsService,
                   IIdentityService identityService, 
                   ISyncService syncService, 
                   ILocalDataService localDataService,
                   INavigationService navigationService,
                   ILocalSyncService localSyncService,
                   IProductService productService)
        {
            _settingsService = settingsService;
            _syncService = syncService;
            _identityService = identityService;
            _localDataService = localDataService;
            _navigationService = navigationService;
            _localSyncService = localSyncService;
            _productService = productService;

            UserName = DependencyService.Get<IDeviceService>().Id();
            Barrel.ApplicationId = AppSettings.AppName;
            Barrel.EncryptionKey = AppSettings.ApiKey;

            _barrel = Barrel.Current;
            SelectedFilter = EProductFilter.RegisteredAndUnregisteredSubscriptions;
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // FirstOrDefault below leaves SelectedPlayerType null when the stored PlayerType
            // matches no enum value. SaveSettingsCommand then skips writing it.
            EPlayerTypes = EnumExtensions.ConvertEnumToList<EPlayerType>().ToList();

            SelectedPlayerType = EPlayerTypes.FirstOrDefault(v => (int)v.DataValue == _settingsService.PlayerType);

            // The library version comes from the platform container service, not the settings
            // service. SaveSettingsCommand writes it back there as well.
            var libVersion = DependencyService.Get<IContainerService>().GetLibVer();

            ELibVersions = EnumExtensions.ConvertEnumToList<ELibVersion>().ToList();

            SelectedLibVersion = ELibVersions.FirstOrDefault(v => (int)v.DataValue == libVersion);

            // UserProfile is only copied from settings here; edits to it are not saved by any
            // command in this class.
            UserProfile = new UserDefinition();

            // A new ChangePassword is created on each Init. Whatever the page binds into it is
            // what ChangePasswordCommand sends.
            changePassword = new ChangePassword();

            UserProfile.DisplayName = _settingsService.DisplayName;

            UserProfile.Email = _settingsService.Email;

            UserProfile.Username = _settingsService.Username;
        }

        /// <summary>
        /// Each read of a command property builds a new Command instance.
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
        /// <summary>
        /// Replaces the whole MainPage with a new navigation container named after the Shop stack.
        /// The current navigation stack is discarded rather than popped.
        /// </summary>
        public void GoToShop()
        {
            var page = FreshPageModelResolver.ResolvePageModel<PlatformShopPageModel>();
            var container = new FreshNavigationContainer(page, ENavigationStacks.Shop.ToString());

            Application.Current.MainPage = container;
        }
        #region Products Methods

        public Command LogoutCommand
        {
            get
            {
                // Logout goes ahead only when IsMobilePlatform() returns true. In every other case the
                // warning is shown and nothing is cleared.
                return new Command(async () =>
                {
                    if (!DependencyService.Get<IDeviceService>().IsMobilePlatform())
                    {
                        await CoreMethods.DisplayAlert(AppResources.General_Warning,
                                AppResources.Dashboard_Warning_Login, AppResources.General_Ok);
                        return;
                    }

                    var confirmed = await CoreMethods.DisplayAlert(
                                       AppResources.General_Confirm_Exit_Title,
                                       AppResources.General_Confirm_Exit_Description,
                                       AppResources.Button_Logout,
                                       AppResources.Button_Cancel);
                    if (!confirmed)
                    {
                        return;
                    }

                    // GetProducts also applies SelectedFilter, which stays
                    // RegisteredAndUnregisteredSubscriptions. So the loop below covers only
                    // non-expired products bound to this device or to none.
                    await GetProducts();

                    // One Guid is shared by every analytics post in this logout, so all of them
                    // are grouped under a single activation id.
                    var currentActivationId = Guid.NewGuid();

                    var productList = Products.ToList();

                    foreach (var item in productList)
                    {
                        await _localSyncService.PostAnalyticsLog21AndAnalyticsDetails21ByActivationId(currentActivationId, item.Id);
                    }                                        

                    // Settings are cleared only after every analytics post has completed. An
                    // exception in the loop would leave the user logged in.
                    _settingsService.UserId = 0;
                    _settingsService.DeviceJson = "";
                    _settingsService.NopCustomerId = 0;
                    _settingsService.Username = string.Empty;
                    _settingsService.AuthAccessToken = string.Empty;
                    _settingsService.LastUpdateDate = DateTime.Now;
                    _settingsService.NopCustomerGuid = Guid.Empty;
                    _settingsService.TenantId = 0;
                    // Navigation happens last, after the credentials have been wiped.
                    GoToShop();
                });
            }
        }
        #endregion
        #region Products Methods

         
        private async Task GetProducts(string productName = "", bool forceCloudRefresh = false)
        {
            // The cache key is the full request URL, including the custom query string built from
            // settings. Each distinct query string therefore gets its own cache entry.
            var url = string.Concat(AppConstants.BaseUrl, AppConstants.Product_ActivationList_Url, AppSettings.CustomQueryString(_settingsService));

            // When IsMobilePlatform() is false, only the cache is read. The expiry and forceCloudRefresh
            // are ignored, and no server call is made.
            if (!DependencyService.Get<IDeviceService>().IsMobilePlatform())
            {
                Products = _barrel.Get<ObservableCollection<Product>>(url);

                // The name filter is a case-sensitive Contains on ProductTitle. It runs before
                // ProductFilter, so both narrow the same list.
                if (!string.IsNullOrEmpty(productName))
                    Products = new ObservableCollection<Product>(Products.Where(v => v.ProductTitle.Contains(productName)));

                ProductFilter(SelectedFilter);

                return;
            }

            // When IsMobilePlatform() is true, the server is only called if a refresh is forced or the
            // cached entry has expired.
            if (!forceCloudRefresh && !_barrel.IsExpired(url))
            {
                Products = _barrel.Get<ObservableCollection<Product>>(url);

                if (!string.IsNullOrEmpty(productName))
                    Products = new ObservableCollection<Product>(Products.Where(v => v.ProductTitle.Contains(productName)));

                ProductFilter(SelectedFilter);

                return;
            }

            // This call is reached on mobile only when a refresh is forced or the cached entry has
            // expired.
            var lstProducts = await _productService.GetActivatedProducts(_settingsService.AuthAccessToken);

            // Newest first by ProductId. For example, ids 3, 7 and 5 become 7, 5, 3.
            Products = new ObservableCollection<Product>(lstProducts.OrderByDescending(v => v.ProductId));

            // The full unfiltered list is cached for 30 days, before the name and status filters
            // run. Later cache reads start from every product and apply the filters again.
            _barrel.Add(url, Products, TimeSpan.FromDays(30));

            if (!string.IsNullOrEmpty(productName))
                Products = new ObservableCollection<Product>(Products.Where(v => v.ProductTitle.Contains(productName)));

            ProductFilter(SelectedFilter);
        }

        /// <summary>
        /// Applies the status filter to the current Products. An EProductFilter value not listed
        /// here leaves Products unchanged.
        /// </summary>
        private void ProductFilter(EProductFilter filter)
        {
            switch (filter)
            {
                case EProductFilter.RegisteredAndUnregisteredSubscriptions:
                    // With UserName "abc", a product with DeviceKey "abc" or null is kept if not
                    // expired. One with DeviceKey "xyz" is dropped.
                    Products = new ObservableCollection<Product>(Products.Where(v => (v.DeviceKey == UserName || v.DeviceKey == null) && !v.IsExpired));
                    break;
                case EProductFilter.RegisteredOnOtherDevices:
                    Products = new ObservableCollection<Product>(
                        Products.Where(v => v.DeviceKey != UserName && !v.IsExpired));
                    break;
                case EProductFilter.ExpiredSubscriptions:
                    // Expiry is the only test here; products with any DeviceKey are kept.
                    Products = new ObservableCollection<Product>(Products.Where(v => v.IsExpired));
                    break;

            }
        }
        #endregion
        #region Change PasswordMethods


        public Command ChangePasswordCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Both a non-null query string and a non-empty access token are required
                    // before the identity service is called. Otherwise the user is asked to log
                    // in.
                    if (AppSettings.CustomQueryString(_settingsService) == null || string.IsNullOrEmpty(_settingsService.AuthAccessToken))
                    {
                        await CoreMethods.DisplayAlert(AppResources.Dialog_Title_Retry, AppResources.Need_to_logged_in, AppResources.Dialog_Button_Ok);

                        return;
                    }

                    await _identityService.changePassword(changePassword, _settingsService.AuthAccessToken);
                });
            }
        }
        #endregion

        public Command SaveSettingsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Null selections leave the stored player type and library version as they
                    // were.
                    if (SelectedPlayerType != null)
                        _settingsService.PlayerType = (int)SelectedPlayerType.DataValue;
                    if (SelectedLibVersion != null)
                        DependencyService.Get<IContainerService>().SetLibVer((int)SelectedLibVersion.DataValue);
                    
                    // ForceCloudRefresh is always written. Init never loads it from settings, so
                    // it starts false, and saving without toggling it stores false.
                    _settingsService.ForceCloudRefresh = ForceCloudRefresh;

                    await CoreMethods.DisplayAlert(AppResources.Saved,
                                       AppResources.Settings_Saved,
                                       AppResources.Dialog_Button_Ok);
                });
            }
        }
    }
}
