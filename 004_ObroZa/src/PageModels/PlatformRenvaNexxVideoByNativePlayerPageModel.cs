using System;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
#pragma warning disable CA1501 // Avoid excessive inheritance

    /// <summary>
    /// Drives one viewing session: loads analytics on appearing and persists watch data on
    /// disappearing.
    /// </summary>
    public class PlatformRenvaNexxVideoByNativePlayerPageModel : FreshBasePageModel
#pragma warning restore CA1501 // Avoid excessive inheritance
    {
        private Models.PlayMembers playMember;
        private Analytics21 analytics21;
        private AnalyticsDetails21 analyticsDetails21;
        private AnalyticsLog21 analyticsLog21;
        private ContentValidationTrackingModel contentValidationTrackingModel;
        private readonly Database.ILocalDataService localDataService;
        public readonly ISettingsService _settingsService;
        private readonly IDeviceService deviceService;

        public Models.PlayMembers PlayMember
        {
            get { return playMember; }
            set
            {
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
        /// Overwrites rather than adds to the stored watch time, so the caller must pass the
        /// running total for this session.
        /// </summary>
        public void SaveAnalyticsDetailsAfter360SecondsInterval(Int64 watchTimeInSeconds)
        {
            AnalyticsDetails21.WatchTimeInSecondsDetails = watchTimeInSeconds;
            AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;
            // Keeps the returned row id so later saves of this same record reuse it.
            AnalyticsDetails21.RowId = localDataService.SaveAnalyticsDetails(AnalyticsDetails21);
        }

        public PlatformRenvaNexxVideoByNativePlayerPageModel(ILocalDataService localDataService, ISettingsService settingsService)
        {
            this.localDataService = localDataService;
            this._settingsService = settingsService;
            this.deviceService = DependencyService.Get<IDeviceService>(DependencyFetchTarget.GlobalInstance);
        }

        /// <summary>
        /// Expects a PlayMembers instance; any other non-null type throws on the cast, and null
        /// leaves PlayMember unset so ViewIsAppearing would fail.
        /// </summary>
        public override void Init(object initData)
        {
           base.Init(initData);
           if (initData != null)
            {
                PlayMember = (PlayMembers)initData;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            //Get Analytics21 Details
            Analytics21 = localDataService.GetAnalytics21ById(PlayMember.ProductContent.ContentId.Value, PlayMember.ProductContent.TenantId.Value, _settingsService.UserId, PlayMember.Product.ActivationId);
            // A missing record falls back to an empty instance, so the percent points passed to
            // the tracker below start from their defaults.
            if (Analytics21 == null)
            {
                Analytics21 = new Analytics21();
            }

            //Get AnalyticsDetails21 Details
            AnalyticsDetails21 = localDataService.GetAnalyticsDetailsById(PlayMember.ProductContent.ContentId.Value, PlayMember.ProductContent.TenantId.Value, _settingsService.UserId, PlayMember.Product.ActivationId);
            // A new details record starts with zero opens and zero watch time; the open count is
            // only raised on disappearing.
            if (AnalyticsDetails21 == null)
            {
                AnalyticsDetails21 = new AnalyticsDetails21
                {
                    SyncId = Guid.Empty,
                    ActivationId = PlayMember.Product.ActivationId,
                    ProductId = PlayMember.Product.ProductId,
                    ContentId = PlayMember.ProductContent.ContentId.Value,
                    TenantId = PlayMember.Product.TenantId.Value,
                    UserId = _settingsService.UserId,
                    OpensDetails = 0,
                    WatchTimeInSecondsDetails = 0,
                    StartDateTimeDetails = DateTime.Now
                };
            }

            // Get Device Details
            var deviceName = Device.RuntimePlatform;
            var deviceType = deviceService.GetDeviceType();
            var deviceIDiom = deviceService.IsTablet() ? "" : "";

            // Get IP Addresses
            var publicIpAddress = PublicIpProvider.GetPublicIpAddress();

            // Read before the tracker exists so the adjustment below runs only when the product
            // has a consume time.
            var videoDuration = PlayMember.Product.ConsumeTime;

            // Safety: Gather all not sync data at database
            AnalyticsLog21 = new AnalyticsLog21
            {
                ActivationId = PlayMember.Product.ActivationId,
                ProductId = PlayMember.Product.ProductId,
                ContentId = PlayMember.ProductContent.ContentId.Value,
                ContentKey = PlayMember.ProductContent.ContentKey,
                StartedAt = DateTime.Now,
                Sync = false,
                SyncId = Guid.Empty,
                SyncDate = DateTime.MinValue,
                TenantId = PlayMember.Product.TenantId.Value,
                UserId = _settingsService.UserId,
                DeviceName = deviceName,
                DeviceIdeom = deviceIDiom,
                DeviceType = deviceType,
                PublicIpAddress = publicIpAddress,
            };

            // Debited watch time already recorded for this activation, passed to the tracker as
            // its starting debit.
            var videoWatchTimeInSeconds = (Int64)0;

            // Get Video Watch Time
            videoWatchTimeInSeconds = localDataService.WatchTimeInSecondsDebitForProductByActivationId(PlayMember.Product.ActivationId);
                        
            // Make ContentValidationTrackingModel
            ContentValidationTrackingModel = new ContentValidationTrackingModel(
                PlayMember.Product.MinimumDuration.Value,
                Analytics21.MediaPlayPercentPoint25,
                Analytics21.MediaPlayPercentPoint50,
                AnalyticsDetails21.WatchTimeInSecondsDetails,
                PlayMember.ProductContent.ContentKey,
                Analytics21.MediaPlayPercentPoint75,
                PlayMember.Product.ContentId.Value,
                Analytics21.MediaPlayPercentPoint100,
                AnalyticsDetails21.OpensDetails,
                PlayMember.Product.NumberOfOpenings.Value,
                videoWatchTimeInSeconds,
                PlayMember.Product.PricingModeType
            );

            // Removes the tracker's played time from the remaining consume time now;
            // ViewIsDisappearing adds the played time back, so the two steps must stay paired.
            if (videoDuration != null && ContentValidationTrackingModel != null)
            {
                Product productModel = PlayMember.Product;
                productModel.ConsumeTime = PlayMember.Product.ConsumeTime - ContentValidationTrackingModel.VideoPlayedTimeSpanDouble;
            }
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // Sessions shorter than thirty seconds store no opens, watch time or log, but still
            // update progress and consume time below.
            if (ContentValidationTrackingModel.VideoPlayedTimeSpan >= 30)
            {
                //AnalyticsDetails21: Calculate and persist analytics details
                AnalyticsDetails21.OpensDetails = AnalyticsDetails21.OpensDetails + 1;
                // Replaces the stored watch time with the tracker's played time instead of adding
                // to it.
                AnalyticsDetails21.WatchTimeInSecondsDetails = ContentValidationTrackingModel.VideoPlayedTimeSpan;
                AnalyticsDetails21.EndDateTimeDetails = System.DateTime.Now;
                localDataService.SaveAnalyticsDetails(AnalyticsDetails21);

                //AnalyticsLog21: Calculate and persist Custom Analytics logs
                AnalyticsLog21.WatchDurationInSeconds = ContentValidationTrackingModel.VideoPlayedTimeSpan;
                AnalyticsLog21.EndedAt = System.DateTime.Now;
                // The log's start time was set on appearing, so its span covers the whole
                // on-screen session.
                localDataService.SaveAnalyticsLog(AnalyticsLog21);

                // Reset debit watchtime
                ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog = 0;
            }

            // Update Local Product
            PlayMember.Product.CoursePercentage = ContentValidationTrackingModel.VideoPlayedTimeSpanDouble == 0 ? 0 :
                (ContentValidationTrackingModel.VideoPlayedTimeSpanDouble > ContentValidationTrackingModel.VideoDuration ? 1 : (double)ContentValidationTrackingModel.VideoPlayedTimeSpanDouble / (double)ContentValidationTrackingModel.VideoDuration);

            // Undoes the subtraction made on appearing; without that earlier step the remaining
            // time would grow by the played time on every close.
            Product productModel = PlayMember.Product;
            productModel.ConsumeTime = PlayMember.Product.ConsumeTime + ContentValidationTrackingModel.VideoPlayedTimeSpanDouble;
        }
    }
}
