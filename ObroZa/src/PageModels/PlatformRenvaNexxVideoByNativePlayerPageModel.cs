/*
 * Tracks watch counts and watch time for one piece of content shown in the native player page.
 * Init takes the PlayMembers item. ViewIsAppearing then loads the user's summary and detail
 * records for that content, or builds new ones, and starts a fresh log entry. It also builds a
 * ContentValidationTrackingModel from the product's serial-key limits and the stored figures.
 * While the video plays, the interval method can save interim watch time. ViewIsDisappearing saves
 * the detail record and the log, then updates the product's course percentage and consume time, so
 * Init and ViewIsAppearing must run before the other methods.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
#pragma warning disable CA1501 // Avoid excessive inheritance

    public class PlatformRenvaNexxVideoByNativePlayerPageModel : FreshBasePageModel
#pragma warning restore CA1501 // Avoid excessive inheritance
    {
        private Models.PlayMembers playMember;
        private Analytics21 analytics21;
        private AnalyticsDetails21 analyticsDetails21;
        private AnalyticsLog21 analyticsLog21;
        private ContentValidationTrackingModel contentValidationTrackingModel;
        /// <summary>
        /// Reads and writes every analytics record used here; it is injected through the
        /// constructor.
        /// </summary>
        private readonly Database.ILocalDataService localDataService;
        public readonly ISettingsService _settingsService;
        /// <summary>
        /// Resolved from DependencyService rather than injected, so it comes from the platform
        /// registration, not from the constructor arguments.
        /// </summary>
        private readonly IDeviceService deviceService;

        public Models.PlayMembers PlayMember
        {
            get { return playMember; }
            set
            {
                // Skipping unchanged values avoids raising PropertyChanged when the same instance
                // is assigned again; the other properties below follow the same pattern.
                if (Equals(playMember, value))
                    return;
                playMember = value;
                RaisePropertyChanged(nameof(PlayMember));
            }
        }

        public Analytics21 Analytics21
        {
            get { return analytics21; }
            set
            {
                if (Equals(analytics21, value))
                    return;
                analytics21 = value;
                RaisePropertyChanged(nameof(Analytics21));
            }
        }

        public AnalyticsDetails21 AnalyticsDetails21
        {
            get { return analyticsDetails21; }
            set
            {
                if (Equals(analyticsDetails21, value))
                    return;
                analyticsDetails21 = value;
                RaisePropertyChanged(nameof(AnalyticsDetails21));
            }
        }

        public AnalyticsLog21 AnalyticsLog21
        {
            get { return analyticsLog21; }
            set
            {
                if (Equals(analyticsLog21, value))
                    return;
                analyticsLog21 = value;
                RaisePropertyChanged(nameof(AnalyticsLog21));
            }
        }

        public ContentValidationTrackingModel ContentValidationTrackingModel
        {
            get { return contentValidationTrackingModel; }
            set
            {
                if (Equals(contentValidationTrackingModel, value))
                    return;
                contentValidationTrackingModel = value;
                RaisePropertyChanged(nameof(ContentValidationTrackingModel));
            }
        }

        /// <summary>
        /// The video the platform's player is to play next; nothing in these files sets one, so the player keeps the
        /// source it has.
        /// </summary>
        public LorvizaRequest CurrentLorvizaReq { get; set; }

        /// <summary>
        /// When a video ends: no next video is set, so the player page closes.
        /// </summary>
        public Task GetNextVideoOrGoBackAsync() => CurrentLorvizaReq == null ? CoreMethods.PopPageModel(true, true) : Task.CompletedTask;

        /// <summary>
        /// Needs ViewIsAppearing to have run first, or AnalyticsDetails21 is still null and the
        /// first assignment throws.
        /// </summary>
        public void SaveAnalyticsDetailsAfter360SecondsInterval(Int64 watchTimeInSeconds)
        {
            // The passed value replaces the stored watch time rather than adding to it.
            AnalyticsDetails21.WatchTimeInSecondsDetails = watchTimeInSeconds;
            AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;
            // The id returned by the save is kept on the record, unlike the save in
            // ViewIsDisappearing, which ignores it.
            AnalyticsDetails21.RowId = localDataService.SaveAnalyticsDetails(AnalyticsDetails21);
        }

        public PlatformRenvaNexxVideoByNativePlayerPageModel(ILocalDataService localDataService, ISettingsService settingsService)
        {
            this.localDataService = localDataService;
            this._settingsService = settingsService;
            // GlobalInstance makes DependencyService return one shared instance, not a new object
            // on each call.
            this.deviceService = DependencyService.Get<IDeviceService>(DependencyFetchTarget.GlobalInstance);
        }

        /// <summary>
        /// The page must be pushed with a PlayMembers object, because ViewIsAppearing reads
        /// PlayMember without a null check.
        /// </summary>
        public override void Init(object initData)
        {
           base.Init(initData);
           if (initData != null)
            {
                // Any other type of init data throws InvalidCastException here.
                PlayMember = (PlayMembers)initData;
            }
        }

        /// <summary>
        /// Runs every time the page appears, so the records are reloaded and a new log entry is
        /// started on each appearance.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            //Get Analytics21 Details
            Analytics21 = localDataService.GetAnalytics21ById(PlayMember.content.Id.Value, PlayMember.content.ProductId, _settingsService.UserId, PlayMember.product.Id);
            // A missing record falls back to an empty instance, so the figures passed to the
            // tracker below start from their defaults.
            if (Analytics21 == null)
            {
                // An empty summary supplies default additional and consumed opens and watch time
                // to the tracker.
                Analytics21 = new Analytics21();
            }

            //Get AnalyticsDetails21 Details
            AnalyticsDetails21 = localDataService.GetAnalyticsDetailsById(PlayMember.content.Id.Value, PlayMember.content.ProductId, _settingsService.UserId, PlayMember.product.Id);
            // A new detail record starts at zero opens and zero seconds, with an empty SyncId and
            // the current time as its start.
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
                    StartDateTimeDetails = DateTime.Now
                };
            }

            // Get Device Details
            var deviceName = Device.RuntimePlatform;
            // The device type, platform name and public address are copied into the log entry
            // below.
            var deviceType = deviceService.DeviceType();
            var deviceIDiom = deviceService.IsTablet() ? "" : "";

            // Get IP Addresses
            var publicIpAddress = PublicIpProvider.GetPublicIpAddress();

            // This value is read before ConsumeTime is reduced below, and it is only used for the
            // null test there.
            var videoDuration = PlayMember.product.ConsumeTime;

            // Safety: Gather all not sync data at database
            AnalyticsLog21 = new AnalyticsLog21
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
                DeviceName = deviceName,
                DeviceIdeom = deviceIDiom,
                DeviceType = deviceType,
                PublicIpAddress = publicIpAddress,
            };

            var videoWatchTimeInSeconds = (Int64)0;

            // Get Video Watch Time
            videoWatchTimeInSeconds = localDataService.WatchTimeInSecondsDebitForProductByActivationId(PlayMember.product.Id);
                        
            // Make ContentValidationTrackingModel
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
                videoWatchTimeInSeconds,
                PlayMember.product.SerialKeyEWatchTimeType
            );

            // ConsumeTime is lowered by the tracker's debit while the page is shown. For example,
            // 600 with a debit of 40 becomes 560, and ViewIsDisappearing adds the debit back.
            if (videoDuration != null && ContentValidationTrackingModel != null)
            {
                Product productModel = PlayMember.product;
                productModel.ConsumeTime = PlayMember.product.ConsumeTime - (double)ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog;
            }
        }

        /// <summary>
        /// Assumes ViewIsAppearing has already built the tracker and records, since none of them is
        /// checked for null here.
        /// </summary>
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // Only a session with at least 30 debited seconds counts as an open and is saved. With
            // 29 seconds, neither record is written.
            if (ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog >= 30)
            {
                //AnalyticsDetails21: Calculate and persist analytics details
                AnalyticsDetails21.OpensDetails = AnalyticsDetails21.OpensDetails + 1;
                // The tracker's total replaces the stored watch time, while the open count goes up
                // by one.
                AnalyticsDetails21.WatchTimeInSecondsDetails = ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails;
                AnalyticsDetails21.EndDateTimeDetails = System.DateTime.Now;
                localDataService.SaveAnalyticsDetails(AnalyticsDetails21);

                //AnalyticsLog21: Calculate and persist Custom Analytics logs
                AnalyticsLog21.WatchDurationInSeconds = ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog;
                // The log stores this session's debit alone, next to the start time set when the
                // page appeared.
                AnalyticsLog21.EndedAt = System.DateTime.Now;
                localDataService.SaveAnalyticsLog(AnalyticsLog21);

                // Reset debit watchtime
                ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog = 0;
            }

            // Update Local Product
            PlayMember.product.CoursePercentage = (double)ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog == 0 ? 0 :
                ((double)ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog > ContentValidationTrackingModel.WatchTimeInSecondsFromContent ? 1 : (double)(double)ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog / (double)ContentValidationTrackingModel.WatchTimeInSecondsFromContent);

            Product productModel = PlayMember.product;
            // The debit taken off ConsumeTime in ViewIsAppearing is added back here, using the
            // tracker's value as it stands at this point.
            productModel.ConsumeTime = PlayMember.product.ConsumeTime + (double)ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog;
        }
    }
}
