/*
 * Runs one playback of an HLS (m3u8) video and records what was watched against the product's
 * limits. Init downloads the playlist from the signed address, fills in two placeholder tokens
 * with the key address and the IV, and publishes the result through InitialData.InitHls.
 * ViewIsAppearing loads or creates the analytics records, builds a ContentValidationTrackingModel
 * from the allowances and past use, and sets SourceUrl only when both the watch-time and opens
 * balances are positive. ViewIsDisappearing clears SourceUrl and saves the details and a log entry
 * once at least 30 seconds have been debited. Both view handlers dereference m3u8fileDetails, so
 * Init must have been given a non-null M3U8PlayDetails first.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using FreshMvvm;
using Analytics21 = ObroZa.Database.Analytics21;
using AnalyticsDetails21 = ObroZa.Database.AnalyticsDetails21;
using AnalyticsLog21 = ObroZa.Database.AnalyticsLog21;
using ObroZa.Models;
using ObroZa.Database;
using ObroZa.Services.Settings;
using ObroZa.Contracts;
using ObroZa.Services.Products;
using ObroZa.FormsVideoLibrary;
using ObroZa.Utilities;

namespace ObroZa.PageModels
{
    /// <summary>
    /// Each property setter raises PropertyChanged only when the value really changes, so bindings
    /// are not refreshed by re-assigning the same value.
    /// </summary>
    public class M3U8PlayVideoPageModel : FreshBasePageModel
    {
        private ContentValidationTrackingModel _contentValidationTrackingModel;
        public ContentValidationTrackingModel ContentValidationTrackingModel
        {
            get
            {
                return _contentValidationTrackingModel;
            }
            set
            {
                if (object.Equals(_contentValidationTrackingModel, value))
                    return;
                _contentValidationTrackingModel = value;
                RaisePropertyChanged(nameof(ContentValidationTrackingModel));
            }
        }
        private Analytics21 _analytics21;
        public Analytics21 Analytics21
        {
            get
            {
                return _analytics21;
            }
            set
            {
                if (object.Equals(_analytics21, value))
                    return;
                _analytics21 = value;
                RaisePropertyChanged(nameof(Analytics21));
            }
        }
        private AnalyticsDetails21 _analyticsDetails21;
        public AnalyticsDetails21 AnalyticsDetails21
        {
            get
            {
                return _analyticsDetails21;
            }
            set
            {
                if (object.Equals(_analyticsDetails21, value))
                    return;
                _analyticsDetails21 = value;
                RaisePropertyChanged(nameof(AnalyticsDetails21));
            }
        }
        private AnalyticsLog21 _analyticsLog21;
        public AnalyticsLog21 AnalyticsLog21
        {
            get
            {
                return _analyticsLog21;
            }
            set
            {
                if (object.Equals(_analyticsLog21, value))
                    return;
                _analyticsLog21 = value;
                RaisePropertyChanged(nameof(AnalyticsLog21));
            }
        }
        private readonly ILocalDataService _localDataService;
        private readonly ISettingsService _settingsService;
        public readonly IDeviceService _deviceService;
        private readonly IProductService _productService;
        private M3U8VideoSource _videoSource;
        public M3U8VideoSource VideoSource
        {
            get
            {
                return _videoSource;
            }
            set
            {
                if (object.Equals(_videoSource, value))
                    return;
                _videoSource = value;
                RaisePropertyChanged(nameof(VideoSource));
            }
        }
        private readonly BCCrypt _crypt = new BCCrypt();
        private M3U8PlayDetails _m3u8fileDetails;
        public M3U8PlayDetails m3u8fileDetails
        {
            get
            {
                return _m3u8fileDetails;
            }
            set
            {
                if (object.Equals(_m3u8fileDetails, value))
                    return;
                _m3u8fileDetails = value;
                RaisePropertyChanged(nameof(m3u8fileDetails));
            }
        }
        private string _streamStreamId;
        public string streamStreamId
        {
            get
            {
                return _streamStreamId;
            }
            set
            {
                // Ordinal comparison means values that differ only in case or culture still count
                // as a change and notify.
                if (string.Equals(_streamStreamId, value, StringComparison.Ordinal))
                    return;
                _streamStreamId = value;
                RaisePropertyChanged(nameof(streamStreamId));
            }
        }
        private string _token;
        public string Token
        {
            get
            {
                return _token;
            }
            set
            {
                if (string.Equals(_token, value, StringComparison.Ordinal))
                    return;
                _token = value;
                RaisePropertyChanged(nameof(Token));
            }
        }
        private string _sourceUrl;
        public string SourceUrl
        {
            get
            {
                return _sourceUrl;
            }
            set
            {
                if (string.Equals(_sourceUrl, value, StringComparison.Ordinal))
                    return;
                _sourceUrl = value;
                RaisePropertyChanged(nameof(SourceUrl));
            }
        }
        private ObservableCollection<string> _speedList;
        public ObservableCollection<string> SpeedList
        {
            get
            {
                return _speedList;
            }
            set
            {
                // The check reads the getter rather than the field, which returns the same value,
                // so the behaviour matches the other setters.
                if (object.Equals(SpeedList, value))
                    return;
                _speedList = value;
                RaisePropertyChanged(nameof(SpeedList));
            }
        }
        private string _selectedSpeed;
        public string SelectedSpeed
        {
            get
            {
                return _selectedSpeed;
            }
            set
            {
                if (string.Equals(_selectedSpeed, value, StringComparison.Ordinal))
                    return;
                _selectedSpeed = value;
                RaisePropertyChanged(nameof(SelectedSpeed));
            }
        }
        private bool _showVisiblePlaybackControls;
        public bool ShowVisiblePlaybackControls
        {
            get
            {
                return _showVisiblePlaybackControls;
            }
            set
            {
                if (_showVisiblePlaybackControls == value)
                    return;
                _showVisiblePlaybackControls = value;
                RaisePropertyChanged(nameof(ShowVisiblePlaybackControls));
            }
        }
        public M3U8PlayVideoPageModel(ISettingsService settingsService, IProductService productService, ILocalDataService localDataService)
        {
            _settingsService = settingsService;
            // The device service comes from Xamarin's DependencyService, not from the constructor,
            // so it resolves to whichever platform implementation is registered.
            _deviceService = DependencyService.Get<IDeviceService>();
            SpeedList = new ObservableCollection<string>() { "0.5x", "0.75x", "1.0x", "1.25x", "1.5x", "1.75x", "2.0x", "2.5x" };
            // Index 3 of the list above is "1.25x" (0.5x, 0.75x, 1.0x, 1.25x), so that is the
            // speed shown as selected at start.
            SelectedSpeed = SpeedList[3];
            _localDataService = localDataService;
            _productService = productService;
        }

        public Command BackCommand
        {
            get
            {
                Command bc;
                // Every read of the property builds a new Command, so each binding that reads it
                // gets its own instance wired to PopPage.
                return bc = new Command(PopPage);
            }
        }

        private async void PopPage()
        {
            // Goes back through FreshMvvm's CoreMethods; that triggers ViewIsDisappearing, which
            // is where analytics are saved.
            await CoreMethods.PopPageModel(true, true);
        }

        /// <summary>
        /// Writes the running total passed in, not an increment, and stamps the end time. The
        /// name's interval is not enforced here; the caller decides when to call.
        /// AnalyticsDetails21 must already be set by ViewIsAppearing. The id returned by the save
        /// is stored back in RowId, so later saves carry it.
        /// </summary>
        public void SaveAnalyticsDetailsAfter360SecondsInterval(long watchTimeInSeconds)
        {
            int savedId;
            AnalyticsDetails21.WatchTimeInSecondsDetails = watchTimeInSeconds;
            AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;
            savedId = _localDataService.SaveAnalyticsDetails(AnalyticsDetails21);
            AnalyticsDetails21.RowId = savedId;
        }

        public override async void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                m3u8fileDetails = (M3U8PlayDetails)initData;
                String m3u8Content = string.Empty;
                // Each playback gets fresh random client ids for the playlist and the key, paired
                // with the fixed secrets from AppSettings.
                m3u8fileDetails.M3U8ClientId = Guid.NewGuid().ToString();
                m3u8fileDetails.KeyClientId = Guid.NewGuid().ToString();
                m3u8fileDetails.M3U8ClientSecret = AppSettings.M3u8ClientSecret;
                m3u8fileDetails.KeyClientSecret = AppSettings.KeyClientSecret;
                // The playlist is downloaded without blocking the page. A missing address or a
                // network or HTTP error is shown, and the page then gets no playlist.
                try
                {
                    // WebRequest.Create sits inside the try, so an empty or malformed address is
                    // caught and shown like a network failure.
                    WebRequest webRequest = WebRequest.Create(m3u8fileDetails.signedM3U8Url);
                    using (WebResponse response = await webRequest.GetResponseAsync())
                    using (Stream responseStream = response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(responseStream))
                        m3u8Content = await reader.ReadToEndAsync();
                }
                catch (Exception ex)
                {
                    await CoreMethods.DisplayAlert("Failed", ex.Message, "Ok");
                    // Returning here leaves M3U8File unset and InitHls unchanged, so a player
                    // reading it gets no new playlist.
                    return;
                }
                // String.Replace swaps every occurrence of each token. If a token is missing, the
                // content stays as downloaded.
                m3u8Content = m3u8Content.Replace("<#UronIP#>", m3u8fileDetails.signedFileKeyUrl);
                m3u8Content = m3u8Content.Replace("<#CraxIP#>", m3u8fileDetails.IV);
                m3u8fileDetails.M3U8File = m3u8Content;
                // The setter is bypassed because only a member of the same object changed, so the
                // notification is raised by hand.
                RaisePropertyChanged(nameof(m3u8fileDetails));
                // The patched details are placed in InitialData.InitHls once the playlist is in,
                // so anything reading them there sees the filled-in playlist.
                InitialData.InitHls = m3u8fileDetails;
            }
        }

        /// <summary>
        /// m3u8fileDetails is set before Init's first await, so it is available here even while the
        /// download is still running, provided Init ran first.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            long watchTimeDebit = default;
            base.ViewIsAppearing(sender, e);
            // The lookup is keyed by content id, product id, current user and activation id. A
            // null result is replaced with an empty Analytics21, so the tracking model below reads
            // its default counts.
            Analytics21 = _localDataService.GetAnalytics21ById(m3u8fileDetails.activeContent.Id.Value, m3u8fileDetails.activeContent.ProductId, _settingsService.UserId, m3u8fileDetails.activeProduct.Id);
            if (Analytics21 == null)
                Analytics21 = new Analytics21();
            AnalyticsDetails21 = _localDataService.GetAnalyticsDetailsById(m3u8fileDetails.activeContent.Id.Value, m3u8fileDetails.activeContent.ProductId, _settingsService.UserId, m3u8fileDetails.activeProduct.Id);
            // A first-time record starts with zero opens and zero watch time, and Guid.Empty as
            // SyncId, so its counters begin from nothing.
            if (AnalyticsDetails21 == null)
                AnalyticsDetails21 = new AnalyticsDetails21
                {
                    SyncId = Guid.Empty,
                    ActivationId = m3u8fileDetails.activeProduct.Id,
                    ProductId = m3u8fileDetails.activeContent.ProductId,
                    ContentId = m3u8fileDetails.activeContent.Id.Value,
                    TenantId = m3u8fileDetails.activeProduct.TenantId.Value,
                    UserId = _settingsService.UserId,
                    OpensDetails = 0,
                    WatchTimeInSecondsDetails = 0,
                    StartDateTimeDetails = DateTime.Now
                };

            var deviceType = _deviceService.DeviceType();
            var isTablet = _deviceService.IsTablet();
            // The idiom string is stored on the log entry next to the platform name and device
            // type.
            string deviceIdeom = isTablet == true ? "Tablet" : "Mobile";

            // Total watch time already debited across this activation, passed to the tracking
            // model alongside the per-record figures.
            watchTimeDebit = _localDataService.WatchTimeInSecondsDebitForProductByActivationId(m3u8fileDetails.activeProduct.Id);

            // It is built before the balance checks, so ViewIsDisappearing finds it non-null even
            // when playback is refused below.
            ContentValidationTrackingModel = new ContentValidationTrackingModel(m3u8fileDetails.activeProduct.SerialKeyOpens, Analytics21.AdditionalOpens, Analytics21.ConsumedOpens, AnalyticsDetails21.OpensDetails, m3u8fileDetails.activeProduct.SerialKeyWatchTime, Analytics21.AdditionalWatchTime, m3u8fileDetails.activeContent.DurationInSeconds, Analytics21.ConsumedWatchTime, AnalyticsDetails21.WatchTimeInSecondsDetails, m3u8fileDetails.activeProduct.SerialKeyTotalAllowedDuration, watchTimeDebit, m3u8fileDetails.activeProduct.SerialKeyEWatchTimeType);

            // The log entry starts unsynced, with Guid.Empty and DateTime.MinValue as sync markers
            // and a fixed loopback address string. It is saved only in ViewIsDisappearing.
            AnalyticsLog21 = new AnalyticsLog21
            {
                ActivationId = m3u8fileDetails.activeProduct.Id,
                ProductId = m3u8fileDetails.activeContent.ProductId,
                ContentId = m3u8fileDetails.activeContent.Id.Value,
                ContentKey = m3u8fileDetails.activeContent.ContentKey,
                StartedAt = DateTime.Now,
                Sync = false,
                SyncId = Guid.Empty,
                SyncDate = DateTime.MinValue,
                TenantId = m3u8fileDetails.activeProduct.TenantId.Value,
                UserId = _settingsService.UserId,
                DeviceName = Device.RuntimePlatform,
                DeviceIdeom = deviceIdeom,
                DeviceType = deviceType,
                PublicIpAddress = "127.0.0.1",
            };

            // Watch time is checked before opens, so when both are used up only the watch-time
            // message is shown. The alert is not awaited, and the early return leaves SourceUrl
            // unset so no source is offered.
            if (ContentValidationTrackingModel.WatchTimeInSecondsBalanceTotal <= 0)
            {
                base.CoreMethods.DisplayAlert("Validation", ContentValidationTrackingModel.WatchTimeInSecondsBalanceTotalMessage, "Ok");
                return;
            }

            if (ContentValidationTrackingModel.OpensBalanceTotal <= 0)
            {
                base.CoreMethods.DisplayAlert("Content", ContentValidationTrackingModel.OpensBalanceTotalMessage, "Ok");
                return;
            }

            // Reached only when both balances are above zero. Any non-empty value is set here, and
            // ViewIsDisappearing resets it to empty.
            SourceUrl = "Itfound";
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // Cleared first so the source goes away whether or not anything is saved below.
            SourceUrl = "";
            // Sessions under 30 debited seconds save nothing and keep the counter. For example, 45
            // seconds adds one open, saves details and log, then zeroes the counter. A second
            // disappearance with no further viewing then saves nothing more.
            if (ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog >= 30)
            {
                AnalyticsDetails21.OpensDetails = AnalyticsDetails21.OpensDetails + 1;
                // The details record takes the tracking model's cumulative figure rather than
                // adding this session's seconds, so repeated saves do not double-count.
                AnalyticsDetails21.WatchTimeInSecondsDetails = ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails;
                AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;
                _localDataService.SaveAnalyticsDetails(AnalyticsDetails21);
                AnalyticsLog21.WatchDurationInSeconds = ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog;
                AnalyticsLog21.EndedAt = DateTime.Now;
                _localDataService.SaveAnalyticsLog(AnalyticsLog21);
                ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog = 0;
            }

            base.ViewIsDisappearing(sender, e);
        }
    }
}
