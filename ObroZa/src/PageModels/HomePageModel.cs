/*
 * Holds the home screen's product list, search text, totals and device key as bindable state, and
 * exposes the commands the view binds to. Each property setter compares the incoming value with
 * the stored one and raises a change notification only when they differ. The constructor stores
 * the injected services, computes the device key and publishes it in the shared InitialData, then
 * wires the load-more command to its guard. Most commands are thin wrappers that forward a tapped
 * Product or a command parameter to other methods of this class. When a page returns true through
 * ReverseInit, the product list is reloaded on a long-running task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.NopServices;
using ObroZa.Pages;
using ObroZa.Services;
using ObroZa.Services.Control;
using ObroZa.Services.Identity;
using ObroZa.Services.LocalSync;
using ObroZa.Services.Navigation;
using ObroZa.Services.NewActivation;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        /// <summary>
        /// Backing field for HeightCache2; assigning it directly raises no notification.
        /// </summary>
        Dictionary<int, double[]> HeightCache;
        /// <summary>
        /// Setting this replaces HeightCache and notifies bindings under the name "ratios".
        /// </summary>
        Dictionary<int, double[]> HeightCache2
        {
            get => HeightCache;
            set
            {
                // Dictionary does not override Equals, so this is a reference check: assigning the
                // same instance is ignored, but a new dictionary with identical contents still
                // notifies.
                if (Equals(HeightCache2, value))
                    return;

                HeightCache = value;
                RaisePropertyChanged("ratios");
            }
        }

        private bool isShown;
        public bool Show
        {
            get => isShown;
            set
            {
                if (isShown == value)
                    return;

                isShown = value;
                RaisePropertyChanged(nameof(Show));

            }
        }

        private string title;
        private string subtitle;
        private double scrollY;
        private double lastScrollY;

        /// <summary>
        /// A public field rather than a property, so assigning it raises no change notification.
        /// </summary>
        public Frame layout;
        /// <summary>
        /// Starts as an empty collection, so CanLoadMoreItems can read Count before any load.
        /// </summary>
        ObservableCollection<Product> productItems = new ObservableCollection<Product>();
        public ObservableCollection<Product> Products
        {
            get => productItems;
            set
            {
                // Reference comparison: replacing the collection notifies, while adding items to
                // the existing one relies on ObservableCollection's own events.
                if (Equals(Products, value))
                    return;

                productItems = value;
                RaisePropertyChanged(nameof(Products));

            }
        }

        private string searchText;
        public string SearchedText
        {
            get => searchText;
            set
            {
                // Ordinal comparison, so "shoe" and "Shoe" count as different and the second
                // assignment notifies.
                if (string.Equals(searchText, value, StringComparison.Ordinal))
                    return;


                searchText = value;
                RaisePropertyChanged(nameof(SearchedText));

            }
        }

        private int totalCount;
        /// <summary>
        /// Upper bound that CanLoadMoreItems compares against the loaded count.
        /// </summary>
        public int TotalProducts
        {
            get => totalCount;
            set
            {
                if (totalCount == value)
                    return;


                totalCount = value;
                RaisePropertyChanged(nameof(TotalProducts));
            }
        }

        readonly ISettingsService settingsService;
        readonly IProductService productService;
        readonly ILocalSyncService localSyncService;
        readonly ILocalDataService localDataService;
        readonly INavigationService navigationService;
        readonly IControlService controlService;
        readonly ILocalProductService localProductService;
        readonly IProductActivationService productActivationService;
        readonly INopAuthService nopAuthService;
        readonly IIdentityService identityService;

        private string deviceKey;
        string DeviceKey
        {
            get => deviceKey;
            set
            {
                if (string.Equals(deviceKey, value, StringComparison.Ordinal))
                    return;

                deviceKey = value;
                // Notifies under "device_key" rather than the property's own name.
                RaisePropertyChanged("device_key");
            }
        }

        private string registerText;
        public string registerUnicode
        {
            get => registerText;
            set
            {
                if (string.Equals(registerText, value, StringComparison.Ordinal))
                    return;

                registerText = value;
                RaisePropertyChanged(nameof(registerUnicode));
            }
        }

        Command<object> loadMoreCommand;

        public Command<object> LoadMoreItemsCommand
        {
            get => loadMoreCommand;
            set
            {
                if (Equals(LoadMoreItemsCommand, value))
                    return;

                loadMoreCommand = value;
                RaisePropertyChanged(nameof(LoadMoreItemsCommand));
            }
        }

        public HomePageModel(ISettingsService settingsService,
                             IProductService productService,
                             ILocalSyncService localSyncService,
                             ILocalDataService localDataService,
                             INavigationService navigationService,
                             IControlService controlService,
                             ILocalProductService localProductService,
                             INopAuthService nopAuthService,
                             IIdentityService identityService,
                             IProductActivationService productActivationService)
        {
            this.settingsService = settingsService;
            this.productService = productService;
            this.localSyncService = localSyncService;
            this.localDataService = localDataService;
            this.navigationService = navigationService;
            this.controlService = controlService;
            this.localProductService = localProductService;
            this.nopAuthService = nopAuthService;
            this.localDataService = localDataService;
            // The device service is resolved through DependencyService, not injected, so a
            // platform implementation must be registered before this page model is created.
            DeviceKey = DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>());
            // Copies the key into the static InitialData so it is readable outside this page
            // model.
            InitialData.device_key = DeviceKey;
            this.productActivationService = productActivationService;
            // The view asks CanLoadMoreItems before LoadMoreItems can run.
            LoadMoreItemsCommand = new Command<object>(LoadMoreItems, CanLoadMoreItems);
            this.identityService = identityService;
        }

        bool CanLoadMoreItems(object arg)
        {
            // Example: 20 of 45 loaded gives true; 45 of 45 gives false; with TotalProducts still
            // 0, an empty list also gives false.
            if (Products.Count >= TotalProducts) return false;

            return true;
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            // A null return from the popped page means no refresh.
            if (returnedData != null)
            {
                // Any non-null value that is not a bool throws InvalidCastException here.
                bool shouldRefresh = (bool)returnedData;
                // Runs the reload on a long-running task, so ReverseInit returns without waiting
                // for it.
                if (shouldRefresh == true)
                    Task.Factory.StartNew(() => RefreshProductsAsync(), TaskCreationOptions.LongRunning);
            }
        }

        /// <summary>
        /// Each read builds a new Command. A tap stores the product's password as the current key
        /// and opens the product's discussion.
        /// </summary>
        public Command startDiscussion
        {
            get
            {
                // return a Command object with a new Command
                return new Command<Product>((product) =>
                {
                    // do work in delegate
                    InitialData.SERIALKEY = product.SerialKeySerial;
                    ShowNotification(product);
                });
            }
        }

        /// <summary>
        /// Like the other expression-bodied commands below, each read returns a new Command
        /// wrapping the same method.
        /// </summary>
        public Command SearchCommand => new Command(SearchProducts);

        public Command ClearCommand => new Command(ClearSearch);

        /// <summary>
        /// Routes to SyncAsync, which reloads only after the server call completes.
        /// </summary>
        public Command RefreshCommand => new Command(SyncAsync);

        public Command TappedCommand => new Command<Product>(LoadProductDetailAsync);

        /// <summary>
        /// The delegate body discards whatever BuildMessage returns, so its completion and
        /// errors are not observed.
        /// </summary>
        public Command ProductInfoCommand => new Command<Product>((product) => { BuildMessage(product); });

        /// <summary>
        /// Register and Deregister forward the tapped Product to OnProdcutChanged and
        /// Product_ProductSelect respectively.
        /// </summary>
        public Command RegisterCommand => new Command<Product>((product) => { Register(product); });
        public Command DeregisterCommand => new Command<Product>((product) => { Deregister(product); });

        /// <summary>
        /// Takes no parameter and forwards to PushNewActivation.
        /// </summary>
        public Command NewActivationCommand => new Command(OpenNewActivation);

        /// <summary>
        /// Joining a meeting is routed to JoinLiveClass with the tapped product.
        /// </summary>
        public Command JoinMeetingViaHls => new Command<Product>(JoinLiveClass);

        private string fullName;
        /// <summary>
        /// The user's folder name in the download path; the display name until it is sanitized.
        /// </summary>
        string FullName
        {
            // Falls back to the settings display name while the field is null; assigning null
            // restores the fallback.
            get => fullName ?? settingsService.DisplayName;
            set => fullName = value;
        }

        void OpenProductAsync(Product product) => BuyProduc(product);

        void LoadProductDetailAsync(Product product) => ButtonClicked(product);

        void Register(Product product) => OnProdcutChanged(product);

        void Deregister(Product product) => Product_ProductSelect(product);

        /// <summary>
        /// Forwards to ActivateProduct with the same product.
        /// </summary>
        void ForceDeregister(Product product) => ActivateProduct(product);

        void SearchProducts() => getproducts();

        /// <summary>
        /// Clearing forwards to GetMoreProducts rather than to a dedicated reset.
        /// </summary>
        void ClearSearch() => GetMoreProducts();

        /// <summary>
        /// As async void, an exception raised after the first await is not returned to the invoking
        /// Command.
        /// </summary>
        async void SyncAsync()
        {
            // Awaited first, so LoadProducts(true) starts only after the server information call
            // finishes.
            await RetrieveServerInfo();
            LoadProducts(true);
        }

        void OpenNewActivation() => PushNewActivation();

        void JoinLiveClass(Product product) => OnSetupLiveTrainingSelected(product);

        /// <summary>
        /// Passes the command parameter as the sender and EventArgs.Empty as the arguments, so the
        /// scrolling handler also serves the load-more command.
        /// </summary>
        void LoadMoreItems(object listView) => OnListView_Scrolling(listView, EventArgs.Empty);

        /// <summary>
        /// Calls LoadProducts with its default argument, unlike SyncAsync, which passes true.
        /// </summary>
        void RefreshProductsAsync() => LoadProducts();

        /// <summary>
        /// Returns FetchProducts' task unchanged, so callers can await it and observe its errors.
        /// </summary>
        Task GetTopSellers() => FetchProducts();

        /// <summary>
        /// The product shown in the info panel, with the panel's button actions.
        /// </summary>
        class ProductLinkContext
        {
            /// <summary>
            /// Back-reference that HideAndPurchase uses to reach the page model's methods.
            /// </summary>
            public HomePageModel Page;
            public Product product;
            public bool IsLinkEnabled;

            /// <summary>
            /// Opens the address that ProductNoteChecker.hya builds from the product in the system
            /// browser; as async void, its failures are not returned to the caller.
            /// </summary>
            public async void OpenProductLink() => await Xamarin.Essentials.Browser.OpenAsync(ProductNoteChecker.hya(product));

            public void HideAndPurchase()
            {
                // ResetShow runs before BuyProduc, so the panel is reset before the purchase flow
                // starts.
                Page.ResetShow();
                Page.BuyProduc(product);
            }
        }
    }
}
