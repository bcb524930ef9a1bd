/*
 * Holds the bindable state of the product page model: watch time and progress, paging and search,
 * and the module and content navigation. Each property keeps a backing field, and its setter
 * raises PropertyChanged only when the new value differs, so reassigning the same value does not
 * refresh bindings. The constructor stores the injected services, seeds the module stack with a
 * Home entry and builds the load-more and item-click commands. The other commands are created on
 * each property read and forward to handlers such as SearchModules, ClearSearch and PopPage.
 * Loading more is allowed only while fewer items than PageSize are shown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using FreshMvvm;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services;
using ObroZa.Services.Sync;
using ObroZa.Services.LocalSync;
using Xamarin.Forms;
using ObroZa.Services.Products;
using ObroZa.Utilities;
using Amazon.S3;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using ObroZa.Services.Settings;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        #region Properties
        private long totalWatchTime;

        /// <summary>
        /// The setter compares longs with !=, so assigning the stored value again raises nothing.
        /// </summary>
        public long TotalWatchTimeinSeconds
        {
            get { return totalWatchTime; }
            set
            {
                if (totalWatchTime != value)
                {
                    totalWatchTime = value;
                    RaisePropertyChanged(nameof(TotalWatchTimeinSeconds));
                }
            }
        }

        private long productTotalAllowedDuration;
        public long ProductTotalAllowedDuration
        {
            get { return productTotalAllowedDuration; }
            set
            {
                if (productTotalAllowedDuration != value)
                {
                    productTotalAllowedDuration = value;
                    RaisePropertyChanged(nameof(ProductTotalAllowedDuration));
                }
            }
        }

        private string totalDurationHhmmss;
        public string TotalDurationinHHMMSS
        {
            get { return totalDurationHhmmss; }
            set
            {
                // Ordinal comparison is case-sensitive and culture-insensitive, and two nulls
                // count as equal, so setting null over null raises no notification.
                if (!String.Equals(totalDurationHhmmss, value, StringComparison.Ordinal))
                {
                    totalDurationHhmmss = value;
                    RaisePropertyChanged(nameof(TotalDurationinHHMMSS));
                }
            }
        }

        private bool isValidate;
        public bool IsValidate
        {
            get { return isValidate; }
            set
            {
                if (isValidate != value)
                {
                    isValidate = value;
                    RaisePropertyChanged(nameof(IsValidate));
                }
            }
        }

        private double coursePercentage;
        public double CoursePercentage
        {
            get { return coursePercentage; }
            set
            {
                // Plain != on doubles treats NaN as unequal to itself, so assigning NaN over NaN
                // raises the notification each time.
                if (coursePercentage != value)
                {
                    coursePercentage = value;
                    RaisePropertyChanged(nameof(CoursePercentage));
                }
            }
        }

        private string percentage;
        public string Percentage
        {
            get
            {
                return percentage;
            }
            set
            {
                if (!String.Equals(percentage, value, StringComparison.Ordinal))
                {
                    percentage = value;
                    RaisePropertyChanged(nameof(Percentage));
                }
            }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                if (isBusy != value)
                {
                    isBusy = value;
                    RaisePropertyChanged(nameof(IsBusy));
                }
            }
        }

        private int currentPage;
        /// <summary>
        /// This property is private, so only this class sets it, yet its setter still raises the
        /// usual change notification.
        /// </summary>
        private int CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                if (currentPage != value)
                {
                    currentPage = value;
                    RaisePropertyChanged(nameof(CurrentPage));
                }
            }
        }

        private int totalPages;

        /// <summary>
        /// Private like CurrentPage, with the same guarded setter.
        /// </summary>
        private int TotalPages
        {
            get
            {
                return totalPages;
            }
            set
            {
                if (totalPages != value)
                {
                    totalPages = value;
                    RaisePropertyChanged(nameof(TotalPages));
                }
            }
        }

        private int pageSize;

        /// <summary>
        /// CanLoadMoreItems uses this as the cap on loaded items. It starts at 0 until assigned, so
        /// with an empty list 0 &gt;= 0 holds and load-more stays disabled.
        /// </summary>
        private int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                if (pageSize != value)
                {
                    pageSize = value;
                    RaisePropertyChanged(nameof(PageSize));
                }
            }
        }

        private string searchedText;

        public string SearchedText
        {
            get
            {
                return searchedText;
            }
            set
            {
                if (!String.Equals(searchedText, value, StringComparison.Ordinal))
                {
                    searchedText = value;
                    RaisePropertyChanged(nameof(SearchedText));
                }
            }
        }

        private string filterText;

        private string sortKey;

        private List<Content> contentList;

        private double playedPercentage;

        private double bufferedPercentage;

        private Command<object> loadMoreItemsCommand;

        private Command<object> itemClickedCommand;

        private ObservableCollection<IViewMapper> modulesAndContents;

        private Product currentProduct;

        private Module currentModule;

        private string errorMessage;

        private Content selectedContent;

        private ObservableCollection<Module> moduleStack;

        private PlayMembers playMembersValue;

        private bool isPlaying;

        public Command<object> LoadMoreItemsCommand
        {
            get
            {
                return loadMoreItemsCommand;
            }
            set
            {
                // The comparison reads the property getter, which returns the backing field.
                // Object.Equals treats two nulls as equal and otherwise uses the command's own
                // Equals.
                if (!Object.Equals(LoadMoreItemsCommand, value))
                {
                    loadMoreItemsCommand = value;
                    RaisePropertyChanged(nameof(LoadMoreItemsCommand));
                }
            }
        }

        public Command<object> ItemClickedCommand
        {
            get
            {
                return itemClickedCommand;
            }
            set
            {
                if (!Object.Equals(ItemClickedCommand, value))
                {
                    itemClickedCommand = value;
                    RaisePropertyChanged(nameof(ItemClickedCommand));
                }
            }
        }

        public ObservableCollection<IViewMapper> ModulesAndContents
        {
            get
            {
                return modulesAndContents;
            }
            set
            {
                // Replacing the whole collection raises a notification, while changes inside the
                // same collection reach the view through ObservableCollection's own events.
                if (!Object.Equals(ModulesAndContents, value))
                {
                    modulesAndContents = value;
                    RaisePropertyChanged(nameof(ModulesAndContents));
                }
            }
        }


        public Product CurrentProduct
        {
            get
            {
                return currentProduct;
            }
            set
            {
                if (!Object.Equals(currentProduct, value))
                {
                    currentProduct = value;
                    // A change is raised for the name "ProductDictionary" before CurrentProduct,
                    // so anything bound to that name also re-reads when the product changes.
                    RaisePropertyChanged("ProductDictionary");
                    RaisePropertyChanged(nameof(CurrentProduct));
                }
            }
        }

        public Module CurrentModule
        {
            get
            {
                return currentModule;
            }
            set
            {
                // Object.Equals means a different Module instance that compares equal by Module's
                // own Equals does not trigger a notification.
                if (!Object.Equals(currentModule, value))
                {
                    currentModule = value;
                    RaisePropertyChanged(nameof(CurrentModule));
                }
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                if (!String.Equals(errorMessage, value, StringComparison.Ordinal))
                {
                    errorMessage = value;
                    RaisePropertyChanged(nameof(ErrorMessage));
                }
            }
        }

        public Content SelectedContent
        {
            get
            {
                return selectedContent;
            }
            set
            {
                if (!Object.Equals(selectedContent, value))
                {
                    selectedContent = value;
                    RaisePropertyChanged(nameof(SelectedContent));
                }
            }
        }

        /// <summary>
        /// The constructor seeds this stack with a Home module, so it starts with one entry.
        /// </summary>
        public ObservableCollection<Module> ModuleStack
        {
            get
            {
                return moduleStack;
            }
            set
            {
                if (!Object.Equals(ModuleStack, value))
                {
                    moduleStack = value;
                    RaisePropertyChanged(nameof(ModuleStack));
                }
            }
        }

        /// <summary>
        /// The property name is lowercase, and nameof(playMembers) keeps the notification name
        /// identical to it.
        /// </summary>
        public PlayMembers playMembers
        {
            get
            {
                return playMembersValue;
            }
            set
            {
                if (!Object.Equals(playMembersValue, value))
                {
                    playMembersValue = value;
                    RaisePropertyChanged(nameof(playMembers));
                }
            }
        }

        /// <summary>
        /// Reads CurrentProduct directly, so CurrentProduct must be set before this is read. If a
        /// product has both IsDash and IsHls true, the result is false, so DASH takes precedence.
        /// The CurrentProduct setter raises no notification for this name, so bindings do not
        /// re-read it when the product changes.
        /// </summary>
        public bool IsHlsEnabled
        {
            get
            {
                return
                         !CurrentProduct.IsDash
                         &&
                         CurrentProduct.IsHls;
            }
        }



        #endregion

        #region Fields 
        private readonly ISettingsService settingsService;
        private readonly IProductService productService;
        private readonly ILocalDataService localDataService;
        private readonly ISyncService syncService;
        private readonly ILocalSyncService localSyncService;
        /// <summary>
        /// One WebClient is created per page model instance in the constructor.
        /// </summary>
        private readonly WebClient webClient;
        /// <summary>
        /// Unlike the other service fields this one is not readonly and is not set in the
        /// constructor, so it can be assigned later.
        /// </summary>
        private IAmazonS3 amazonS3Client;
        /// <summary>
        /// Each page model gets its own BCCrypt instance, created when the object is constructed.
        /// </summary>
        private readonly BCCrypt bcCrypt = new BCCrypt();

        #endregion

        #region Init

        /// <summary>
        /// Services are stored only through these constructor parameters. The load-more command
        /// pairs LoadMore with CanLoadMoreItems as its can-execute check, so the view enables or
        /// disables it according to the item count.
        /// </summary>
        public ProductPageModel(ISettingsService settingsService, IProductService productService, ISyncService syncService, ILocalDataService localDataService, ILocalSyncService localSyncService)
        {
            // CurrentModule starts as an empty Module instead of null, so bindings to it have an
            // object to read from the start.
            CurrentModule = new Module();
            LoadMoreItemsCommand = new Command<object>(_ => LoadMore(), CanLoadMoreItems);
            ItemClickedCommand = new Command<object>(ItemClickedCommandImpl);
            this.productService = productService;
            this.settingsService = settingsService;
            this.syncService = syncService;
            ModulesAndContents = new ObservableCollection<IViewMapper>();
            ModuleStack = new ObservableCollection<Module>();
            // The stack root is a module with Id 0, and both its Name and Title are the localized
            // Home text.
            ModuleStack.Add(new Module { Id = 0, Name = Languages.Home, Title = Languages.Home });
            webClient = new WebClient();
            this.localSyncService = localSyncService;
            this.localDataService = localDataService;
        }

        #endregion

        #region Commands
        /// <summary>
        /// Every read returns a new Command, so a binding that reads it once keeps that single
        /// instance.
        /// </summary>
        public Command OpenContentCommand
        {
            get
            {
                return new Command<Content>(HandleTapCommand);
            }
        }

        /// <summary>
        /// SearchModules is always called with null, so the view's command parameter is not passed
        /// on.
        /// </summary>
        public Command SearchCommand => new Command(() => SearchModules(null));

        public Command RefreshCommand
        {
            get
            {
                return new Command<object>(_ => Reload_Clicked());
            }
        }

        /// <summary>
        /// ClearSearch gets null and false regardless of any command parameter.
        /// </summary>
        public Command ClearCommand => new Command(() => ClearSearch(null, false));

        public Command ProductInfoCommand => new Command(OpenProductDetails);

        /// <summary>
        /// Typed on Content, so the bound command parameter is passed to
        /// StartOrContinueButtonClicked as a Content.
        /// </summary>
        public Command ExamInfoCommand => new Command<Content>(StartOrContinueButtonClicked);

        public Command BackCommand => new Command(PopPage);

        #endregion

        #region Impl.

        /// <summary>
        /// The argument is ignored. For example, with PageSize 20, nineteen loaded items return
        /// true and twenty return false, so loading stops once the count reaches PageSize.
        /// </summary>
        private bool CanLoadMoreItems(object arg)
        {
            if (ModulesAndContents.Count >= PageSize)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
