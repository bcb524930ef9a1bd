/*
 * Tracks how much of one piece of content a user opens and watches while a player page is shown.
 * Init receives the PlayMembers item. Each time the view appears, the page model loads or creates
 * the stored totals and per-content details, builds a ContentValidationTrackingModel from the
 * product's limits and the amounts already used, and starts a new log entry. When the view
 * disappears, it saves the details and the log if the tracking model reports at least 30 logged
 * seconds, then sets the content's completion fraction. Init must run before the view appears,
 * because ViewIsAppearing reads PlayMember without a null check.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Settings;
using System;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class PlatformRenvaNexxVideoByVlcPlayerPageModel : FreshBasePageModel
    {
        PlayMembers _member;

        public PlayMembers PlayMember
        {
            get { return _member; }
            set
            {
                // Assigning an equal value returns early, so bindings are not notified again for
                // an unchanged value.
                if (Equals(_member, value))
                    return;
                _member = value;
                RaisePropertyChanged();
            }
        }

        ContentValidationTrackingModel _contentValidationTrackingModel;

        public ContentValidationTrackingModel ContentValidationTrackingModel
        {
            get { return _contentValidationTrackingModel; }
            set
            {
                if (Equals(_contentValidationTrackingModel, value))
                    return;
                _contentValidationTrackingModel = value;
                RaisePropertyChanged();
            }
        }
        Analytics21 _analytics21;
        public Analytics21 Analytics21
        {
            get { return _analytics21; }
            set
            {
                if (Equals(_analytics21, value))
                    return;
                _analytics21 = value;
                RaisePropertyChanged();
            }
        }

        AnalyticsDetails21 _analyticsDetails21;
        public AnalyticsDetails21 AnalyticsDetails21
        {
            get { return _analyticsDetails21; }
            set
            {
                if (Equals(_analyticsDetails21, value))
                    return;
                _analyticsDetails21 = value;
                RaisePropertyChanged();
            }
        }

        AnalyticsLog21 _analyticsLog21;
        public AnalyticsLog21 AnalyticsLog21
        {
            get { return _analyticsLog21; }
            set
            {
                if (Equals(_analyticsLog21, value))
                    return;
                _analyticsLog21 = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The text of the platform player's play button, and whether its stop button was pressed.
        /// </summary>
        public string PlayButtonText { get; set; }

        public bool IsVideoStopButtonClicked { get; set; }

        private readonly ILocalDataService _localDataService;
        public readonly ISettingsService _settingsService;
        private readonly IDeviceService _deviceService;

        public PlatformRenvaNexxVideoByVlcPlayerPageModel(ILocalDataService localDataService, ISettingsService settingsService)
        {
            _localDataService = localDataService;
            _settingsService = settingsService;
            // This service is resolved through the Xamarin DependencyService instead of the
            // constructor, and it is read in ViewIsAppearing for the device type and the tablet
            // check.
            _deviceService = DependencyService.Get<IDeviceService>();
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // When initData is null, PlayMember keeps its previous value; any other type than
            // PlayMembers makes the cast throw InvalidCastException.
            if (initData != null)
            {
                PlayMember = (PlayMembers)initData;
            }
        }

        /// <summary>
        /// Writes the given watch time and the current end time into the in-memory details and
        /// saves them, then keeps the value the save returns in RowId. AnalyticsDetails21 is only
        /// assigned in ViewIsAppearing, so this must be called after the view has appeared.
        /// </summary>
        public void SaveAnalyticsDetailsAfter360SecondsInterval(long watchTimeInSeconds)
        {
            AnalyticsDetails21.WatchTimeInSecondsDetails = watchTimeInSeconds;
            AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;

            var analyticsDetails21 = _localDataService.SaveAnalyticsDetails(AnalyticsDetails21);

            AnalyticsDetails21.RowId = analyticsDetails21;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            // Stored totals are looked up by content id, the content's product id, the user id and
            // the product id. When none are found, an empty instance stands in, so the constructor
            // arguments below never read from null.
            Analytics21 = _localDataService.GetAnalytics21ById(PlayMember.content.Id.Value, PlayMember.content.ProductId, _settingsService.UserId, PlayMember.product.Id);
            if (Analytics21 == null) Analytics21 = new Analytics21();

            AnalyticsDetails21 = _localDataService.GetAnalyticsDetailsById(PlayMember.content.Id.Value, PlayMember.content.ProductId, _settingsService.UserId, PlayMember.product.Id);

            // New details start with zero opens, zero watch time, an empty SyncId and the current
            // time as start.
            if (AnalyticsDetails21 == null)
            {
                AnalyticsDetails21 = new AnalyticsDetails21
                {
                    SyncId = Guid.Empty,
                    ActivationId = PlayMember.product.Id,
                    ProductId = PlayMember.content.ProductId,
                    ContentId = PlayMember.content.Id.Value,
                    TenantId = PlayMember.product.TenantId.Value,
                    UserId = _settingsService.UserId,
                    OpensDetails = 0,
                    WatchTimeInSecondsDetails = 0,
                    StartDateTimeDetails = DateTime.Now,
                };
            }

            var deviceType = _deviceService.DeviceType();
            var isTablet = _deviceService.IsTablet();
            // A tablet yields the enum name "Tablet"; anything else yields "Phone".
            var deviceIdeom = isTablet == true? TargetIdiom.Tablet.ToString() : TargetIdiom.Phone.ToString();
            
            // This is the watch time already charged across the whole product activation, and it
            // is passed to the tracking model together with the serial-key limits.
            var watchTimeInSecondsDebitForProductByActivationId = _localDataService.WatchTimeInSecondsDebitForProductByActivationId(PlayMember.product.Id);
            
            // The arguments are positional, so their order must match the constructor: opens limit
            // and usage first, then watch-time limit and usage, the content duration, the total
            // allowed duration, the product-wide debit and the watch-time type.
            ContentValidationTrackingModel = new ContentValidationTrackingModel(
                    PlayMember.product.SerialKeyOpens,
                    Analytics21.AdditionalOpens,
                    Analytics21.ConsumedOpens,
                    AnalyticsDetails21.OpensDetails,
                    PlayMember.product.SerialKeyWatchTime,
                    Analytics21.AdditionalWatchTime,
                    PlayMember.content.DurationInSeconds,
                    Analytics21.ConsumedWatchTime,
                    AnalyticsDetails21.WatchTimeInSecondsDetails,
                    PlayMember.product.SerialKeyTotalAllowedDuration,
                    watchTimeInSecondsDebitForProductByActivationId,
                    PlayMember.product.SerialKeyEWatchTimeType
                );

            //Salvar AnalyticsLog21
            var analytics = new AnalyticsLog21
            {
                ActivationId = PlayMember.product.Id,
                ProductId = PlayMember.content.ProductId,
                ContentId = PlayMember.content.Id.Value,
                ContentKey = PlayMember.content.ContentKey,
                StartedAt = DateTime.Now,
                Sync = false,
                SyncId = Guid.Empty,
                SyncDate = DateTime.MinValue,
                TenantId = PlayMember.product.TenantId.Value,
                UserId = _settingsService.UserId,
                DeviceName = Device.RuntimePlatform,
                DeviceIdeom = deviceIdeom,
                DeviceType = deviceType,
                PublicIpAddress = PublicIpProvider.GetPublicIpAddress()
            };
            AnalyticsLog21 = analytics;
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // Sessions under 30 logged seconds record neither an open nor a log entry. For
            // example, 29 seconds leaves OpensDetails unchanged and saves nothing, while 45
            // seconds adds one open and saves both records.
            if (ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog >= 30)
            {
                AnalyticsDetails21.OpensDetails += 1;

                // The watch time is assigned, not added, so the tracking model's value is treated
                // as the running total.
                AnalyticsDetails21.WatchTimeInSecondsDetails = ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails;
                AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;

                _localDataService.SaveAnalyticsDetails(AnalyticsDetails21);

                //Salvar AnalyticsLog21
                AnalyticsLog21.WatchDurationInSeconds = ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog;
                AnalyticsLog21.EndedAt = DateTime.Now;

                _localDataService.SaveAnalyticsLog(AnalyticsLog21);

                // The logged seconds on this model are cleared after saving, so a further
                // disappearance on the same model does not log them again.
                ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog = 0;
            }

            // The completion fraction is set whether or not anything was saved. For example, 90 of
            // 360 seconds gives 0.25, 400 of 360 is capped at 1, and 0 watched gives 0. A zero
            // duration with any watched time falls into the cap branch, so no division by zero
            // occurs.
            var watchedSeconds = ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails;
            var durationInSeconds = ContentValidationTrackingModel.WatchTimeInSecondsFromContent;
            PlayMember.content.CoursePercentage = watchedSeconds == 0
                ? 0d
                : watchedSeconds > durationInSeconds ? 1d : (double)watchedSeconds / (double)durationInSeconds;
        }
    }
}
