/*
 * Backs a detail page for one activated product: Init receives the Product, and bindings read
 * Product, SerialKeySysInfo and the inverted IsRegistered flag. The DeregisterProduct command
 * sends a deregistration request built from device data and the product's serial key. On success
 * it logs analytics, reloads the product list through GetProducts, clears the product's DeviceKey
 * in both the page copy and the list, writes the list back to the MonkeyCache barrel via
 * SetProducts, and returns the product to the previous page. GetProducts and SetProducts share one
 * cache key built from the base URL, the activation list path and the access token.
 */
using System;
using Serenity.Services;
using System.Threading.Tasks;
using ObroZa.Services.Settings;
using System.Collections.ObjectModel;
using System.Linq;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using MonkeyCache;
using ObroZa.Models;
using ObroZa.Contracts;
using ObroZa.Services.Sync;
using ObroZa.Services.Products;
using ObroZa.Database;
using ObroZa.Services.LocalSync;
using MonkeyCache.LiteDB;

namespace ObroZa.PageModels
{
    public class ViewDetailsPageModel : FreshBasePageModel
    {
        ILocalDataService localDataService=null;
        readonly ISettingsService settingsService;
        readonly IProductService productService;
        readonly ISyncService syncService;
        readonly ILocalSyncService localSyncService;
        readonly IBarrel barrel;
       
        public ViewDetailsPageModel(ISettingsService settingsService, IProductService productService, ISyncService syncService, ILocalDataService localDataService, ILocalSyncService localSyncService)
        {
            this.settingsService = settingsService;
            this.productService = productService;
            this.syncService = syncService;
            this.localSyncService = localSyncService;
            this.localDataService = localDataService;
            // MonkeyCache needs ApplicationId set before Barrel.Current is first read, so these
            // assignments come before the barrel is taken.
            Barrel.ApplicationId = AppSettings.AppName;
            Barrel.EncryptionKey = AppSettings.ApiKey;
            barrel = MonkeyCache.LiteDB.Barrel.Current;
        }

        private bool isRunning;
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                // An equal value returns early so bound views get no redundant change event.
                if (isRunning == value)
                    return;
                isRunning = value;
                this.RaisePropertyChanged(nameof(IsRunning));
            }
        }

        private string serialKeySysInfo;
        public string SerialKeySysInfo
        {
            get
            {
                return serialKeySysInfo;
            }
            set
            {
                if (string.Equals(serialKeySysInfo, value))
                    return;
                serialKeySysInfo = value;
                this.RaisePropertyChanged(nameof(SerialKeySysInfo));
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            
            // Expects initData to be a Product; any other type makes the cast throw, and null
            // leaves Product null so the next line throws when it reads SerialKeySysInfo.
            Product = (Product)initData as Product;
            SerialKeySysInfo = Product.SerialKeySysInfo;
        }

        private Product product;
        public Product Product
        {
            get
            {
                return product;
            }
            set
            {
                // object.Equals defers to the Product type's Equals; an equal value skips both
                // notifications.
                if (object.Equals(product, value))
                {
                    return;
                }
                
                product = value;
                this.RaisePropertyChanged(nameof(Product));
                this.RaisePropertyChanged(nameof(IsRegistered));
            }
        }

        public bool IsRegistered
        {
            get
            {
                // Inverts Product.Registered, so the binding is true when the product is not
                // registered. Product's setter raises change for this property because it has no
                // field of its own.
                return Product.Registered ? false : true;
            }
        }


        ObservableCollection<Product> products;
        public ObservableCollection<Product> Products
        {
            get
            {
                return products;
            }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check: a
                // new collection holding the same items still raises the change.
                if (object.Equals(this.Products, value))
                {
                    return;
                }
                
                products = value;
                this.RaisePropertyChanged("Products");
            }
        }

        public Command BackCommand
        {
            get
            {
                // Each read of the property builds a new Command; PopPageModel(true, true) closes
                // the page as modal, with animation.
                return new Command(async () =>
                {
                    await CoreMethods.PopPageModel(true, true);
                });
            }
        }

        public Command TapCommand => new Command<string>((url) =>
        {
             // new Uri throws UriFormatException for a string that is not an absolute URI. The
             // launch task is not awaited, so the command returns before the launcher finishes.
             Launcher.TryOpenAsync(new Uri(url));
        });

        public Command DeregisterProduct
        {
            get
            {
                return new Command(async () =>
                {
                    var deviceService = DependencyService.Get<IDeviceService>();
                    if (!deviceService.IsMobilePlatform())
                    {
                        await CoreMethods.DisplayAlert("Powered By vendor.example", "This feature is only available for Desktop Platform", "Ok");
                        return;
                    }
                    
                    // Status 2 with a switch count at or above SerialKeySwitichingDevice stops
                    // here with a warning and no server call, for example count 3 against a limit
                    // of 3.
                    if (Product.SerialKeyEStatus == 2 && Product.SerialKeySwitchCount >= Product.SerialKeySwitichingDevice)
                    {
                        await CoreMethods.DisplayAlert("Attention", "Deregister the license configuration will reset all of the settings of the ObroZa App.", "Ok");
                        return;
                    }
                
                    // The request carries the device id, device type, system info, the product's
                    // serial and the public IP address.
                    var serialkeyDeregister = new SerialkeyDeregister();
                    serialkeyDeregister.DeviceKey = deviceService.Id();
                    serialkeyDeregister.DeviceType = deviceService.DeviceType();
                    serialkeyDeregister.SysInfo = deviceService.SysInfo();
                    serialkeyDeregister.SerialKey = Product.SerialKeySerial;
                    serialkeyDeregister.PublicIpAddress = PublicIpProvider.GetPublicIpAddress();

                    try
                    {   
                        var serialkey = await productService.UnRegisterSerialKey(serialkeyDeregister, settingsService.AuthAccessToken);
                        // A null result is treated as a connectivity failure. An exception from
                        // any later step in this try, including the cache and navigation calls,
                        // lands in the catch and shows the failure alert instead.
                        if (serialkey != null)
                        {
                            // A fresh GUID per deregistration is passed with the product id to the
                            // analytics call.
                            var activationId = Guid.NewGuid();
                            await localSyncService.PostAnalyticsLog21AndAnalyticsDetails21ByActivationId(activationId, Product.Id);
                    
                            settingsService.LastUpdateDate = DateTime.Now;
                           
                            // GetProducts replaces Products, from an unexpired cache entry on
                            // mobile and otherwise from the server, so it must run before the
                            // DeviceKey is cleared in the list.
                            await GetProducts("", true);

                            Product.DeviceKey = null;
                            // SingleOrDefault throws on duplicate Ids, and no match yields null so
                            // the assignment throws; both cases end in the catch.
                            Products.SingleOrDefault(e => e.Id == Product.Id).DeviceKey = null;
                            // Writing the list back to the barrel means the next cached load
                            // already has the cleared DeviceKey.
                            await SetProducts(Products);
                            await CoreMethods.DisplayAlert("Success", "Deactivation is Successfull", "Ok");
                            // Passing Product to PopPageModel hands it to the previous page
                            // model's ReverseInit.
                            await CoreMethods.PopPageModel(Product, true, true);
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert("Failed", "No internet connection. Please connect to the Internet", "Ok");
                        }
                    }
                    
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Network Error", "Deactivation Failed", "Ok");
                       
                    }
                });
            }
        }
        async Task SetProducts(ObservableCollection<Product> productItems)
        {
            // This is the same key GetProducts reads, so the write overwrites that entry and
            // restarts its 30-day expiry.
            string url = string.Concat(AppConstants.BaseUrl, AppConstants.Product_ActivationList_Url, settingsService.AuthAccessToken);
            // The list is copied into a new collection, so Products changes its reference and
            // always raises a change.
            this.Products = new ObservableCollection<Product>(productItems);
            barrel.Add<ObservableCollection<Product>>(url, Products, TimeSpan.FromDays(30));
            await Task.Delay(1);
        }

        async Task GetProducts(string searchText = "", bool isRefreshCache = false)
        {
            string url = string.Concat(AppConstants.BaseUrl, AppConstants.Product_ActivationList_Url, settingsService.AuthAccessToken);
           
            // Off mobile, the cached list is used regardless of expiry and no server call is made.
            if (!DependencyService.Get<IDeviceService>().IsMobilePlatform())
            {
                Products = barrel.Get<ObservableCollection<Product>>(url);
                if (!string.IsNullOrEmpty(searchText))
                {
                    // Contains is an ordinal, case-sensitive match, so the search text "ab" does
                    // not match a name "AB".
                    Products = new ObservableCollection<Product>(Products.Where(e => e.Name.Contains(searchText)));
                }
                return;
            }

            // When true, an unexpired entry is used instead of the server. When false, the list is
            // always fetched.
            if (isRefreshCache == true)
            {
                if (!barrel.IsExpired(url))
                {
                    Products = barrel.Get<ObservableCollection<Product>>(url);
                    if (!string.IsNullOrEmpty(searchText))
                    {
                        Products = new ObservableCollection<Product>(Products.Where(e=>e.Name.Contains(searchText)));
                    }
                    return;
                }
            }
            
            var products = await productService.GetActivatedProducts(settingsService.AuthAccessToken);
            Products = new ObservableCollection<Product>(products);
            // The unfiltered list is cached before filtering, so a search here never shrinks the
            // cached list.
            barrel.Add<ObservableCollection<Product>>(url, Products, TimeSpan.FromDays(30));
            if (!string.IsNullOrEmpty(searchText))
            {
                Products = new ObservableCollection<Product>(Products.Where(e => e.Name.Contains(searchText)));
            }            
        }
    }
}
