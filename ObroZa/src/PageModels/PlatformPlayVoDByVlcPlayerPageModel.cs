/*
 * Records analytics for one video-on-demand playback. Init stores the play details, and every
 * later step derives its ids from them. When the view appears, the stored totals record and
 * per-user details record are loaded from the local data service (or created empty), a fresh log
 * record is built with device data, and a ContentValidationTrackingModel is built from these
 * values. When the view disappears, the details and log are saved if the tracked watch time is
 * long enough. Init must run before the view appears, because ViewIsAppearing reads PlayMember
 * throughout.
 */
using System;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
	public class PlatformPlayVoDByVlcPlayerPageModel : FreshBasePageModel
	{
		/// <summary>
		/// Play details passed to Init; the content, license and id lookups in ViewIsAppearing all
		/// start from this value.
		/// </summary>
		private M3U8PlayDetails playMember;

		public M3U8PlayDetails PlayMember
		{
			get
			{
				return this.playMember;
			}
			set
			{
				// An equal value returns early, so no change notification is raised.
				if (object.Equals((object)this.playMember, (object)value))
				{
					return;
				}
				this.playMember = value;
				this.RaisePropertyChanged(PropertyNames.Get(12073));
			}
		}

		/// <summary>
		/// Rebuilt on every appearance, so tracking starts over each time; its watch time decides
		/// whether anything is saved when the view disappears.
		/// </summary>
		private ContentValidationTrackingModel contentValidationTrackingModel;

		public ContentValidationTrackingModel ContentValidationTrackingModel
		{
			get
			{
				return this.contentValidationTrackingModel;
			}
			set
			{
				if (object.Equals((object)this.contentValidationTrackingModel, (object)value))
				{
					return;
				}
				this.contentValidationTrackingModel = value;
				this.RaisePropertyChanged(PropertyNames.Get(12061));
			}
		}

		private Analytics21 analytics21;

		public Analytics21 Analytics21
		{
			get
			{
				return this.analytics21;
			}
			set
			{
				if (object.Equals((object)this.analytics21, (object)value))
				{
					return;
				}
				this.analytics21 = value;
				this.RaisePropertyChanged(PropertyNames.Get(12239));
			}
		}

		private AnalyticsDetails21 analyticsDetails21;

		public AnalyticsDetails21 AnalyticsDetails21
		{
			get
			{
				return this.analyticsDetails21;
			}
			set
			{
				if (object.Equals((object)this.analyticsDetails21, (object)value))
				{
					return;
				}
				this.analyticsDetails21 = value;
				this.RaisePropertyChanged(PropertyNames.Get(11830));
			}
		}

		private AnalyticsLog21 analyticsLog21;

		public AnalyticsLog21 AnalyticsLog21
		{
			get
			{
				return this.analyticsLog21;
			}
			set
			{
				if (object.Equals((object)this.analyticsLog21, (object)value))
				{
					return;
				}
				this.analyticsLog21 = value;
				this.RaisePropertyChanged(PropertyNames.Get(11785));
			}
		}

		/// <summary>
		/// Injected through the constructor, while deviceService is resolved from
		/// DependencyService.
		/// </summary>
		private readonly ILocalDataService localDataService;

		public readonly ISettingsService _settingsService;

		private readonly IDeviceService deviceService;

		private string sourceUrl;

		public string SourceUrl
		{
			get
			{
				return this.sourceUrl;
			}
			set
			{
				if (string.Equals(this.sourceUrl, value, StringComparison.Ordinal))
				{
					return;
				}
				this.sourceUrl = value;
				this.RaisePropertyChanged(PropertyNames.Get(11992));
			}
		}

		/// <summary>
		/// How much of the video was played, as the platform's player reports it when the video ends (hh:mm:ss).
		/// </summary>
		public string TotalInMinutesCompleted { get; set; }

		public PlatformPlayVoDByVlcPlayerPageModel(
			ILocalDataService localDataService,
			ISettingsService settingsService)
		{
			this.localDataService = localDataService;
			this.deviceService = DependencyService.Get<IDeviceService>();
			this._settingsService = settingsService;
		}

		public override void Init(object initData)
		{
			base.Init(initData);
			// A null initData leaves PlayMember unchanged instead of clearing it.
			if (initData != null)
			{
				// A non-null value of any other type makes this cast throw InvalidCastException.
				this.PlayMember = (M3U8PlayDetails)initData;
			}
		}

		/// <summary>
		/// Puts the given watch time and the current end time on the current details record, saves
		/// it, and keeps the id the save returns as RowId. AnalyticsDetails21 is only assigned in
		/// ViewIsAppearing, so this must be called after the view has appeared.
		/// </summary>
		public void SaveAnalyticsDetailsAfter360SecondsInterval(
			long watchTimeInSeconds)
		{
			int _Id;
			this.AnalyticsDetails21.WatchTimeInSecondsDetails = watchTimeInSeconds;
			this.AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;
			_Id = this.localDataService.SaveAnalyticsDetails(
				this.AnalyticsDetails21);
			this.AnalyticsDetails21.RowId = _Id;
		}

		protected override void ViewIsAppearing(object sender, EventArgs e)
		{
			long watchTimeDebit;
			// Looks up the stored totals using the content id, the license-derived id, the current
			// user id and the activation id.
			this.Analytics21 = this.localDataService.GetAnalytics21ById(
				ContentIds.Get(ContentReader.Get(this.PlayMember)).Value,
				IdExtractor.Get(LicenseReader.Get(this.PlayMember)).Value,
				UserIdProvider.Get(this._settingsService),
				ActivationIdResolver.Get(LicenseReader.Get(this.PlayMember)));
			// With no stored record, an empty one is used, so the tracking model below still gets
			// an object to read from.
			if (this.Analytics21 == null)
			{
				this.Analytics21 = new Analytics21();
			}
			this.AnalyticsDetails21 = this.localDataService.GetAnalyticsDetailsById(
				ContentIds.Get(ContentReader.Get(this.PlayMember)).Value,
				IdExtractor.Get(LicenseReader.Get(this.PlayMember)).Value,
				UserIdProvider.Get(this._settingsService),
				ActivationIdResolver.Get(LicenseReader.Get(this.PlayMember)));
			if (this.AnalyticsDetails21 == null)
			{
				// A first viewing starts with zero opens, zero watch time and the current time as
				// its start.
				this.AnalyticsDetails21 = new AnalyticsDetails21()
				{
					SyncId = Guid.Empty,
					ActivationId = ActivationIdResolver.Get(LicenseReader.Get(this.PlayMember)),
					ProductId = ContentKeyLookup.Get(ContentReader.Get(this.PlayMember)),
					ContentId = ContentIds.Get(ContentReader.Get(this.PlayMember)).Value,
					TenantId = TenantIdMapper.Get(LicenseReader.Get(this.PlayMember)).Value,
					UserId = UserIdProvider.Get(this._settingsService),
					OpensDetails = 0L,
					WatchTimeInSecondsDetails = 0L,
					StartDateTimeDetails = DateTime.Now,
				};
			}
			var deviceType = DeviceTypeProvider.Get(this.deviceService);
			var platformIdiom = DeviceChecks2.Get(this.deviceService);
			// The device check picks one of two string resources as the idiom stored on the log.
			var ideom = platformIdiom
				? StringResources.Get(15204)
				: StringResources.Get(15150);
			AnalyticsLog21 analyticsLog;
			// Each appearance creates a new log record marked as not synced, with an empty SyncId
			// and DateTime.MinValue as SyncDate.
			analyticsLog = new AnalyticsLog21()
			{
				ActivationId = ActivationIdResolver.Get(LicenseReader.Get(this.PlayMember)),
				ProductId = ContentKeyLookup.Get(ContentReader.Get(this.PlayMember)),
				ContentId = ContentIds.Get(ContentReader.Get(this.PlayMember)).Value,
				ContentKey = ContentKeyResolver.Get(ContentReader.Get(this.PlayMember)),
				StartedAt = DateTime.Now,
				Sync = false,
				SyncId = Guid.Empty,
				SyncDate = DateTime.MinValue,
				TenantId = TenantIdMapper.Get(LicenseReader.Get(this.PlayMember)).Value,
				UserId = UserIdProvider.Get(this._settingsService),
				DeviceName = Device.RuntimePlatform,
				DeviceIdeom = ideom,
				DeviceType = deviceType,
				PublicIpAddress = PublicIpProvider.Get()
			};
			this.AnalyticsLog21 = analyticsLog;
			// Watch time already debited for this activation; it is passed to the tracking model
			// with the other limits.
			watchTimeDebit = this.localDataService.WatchTimeInSecondsDebitForProductByActivationId(
				ActivationIdResolver.Get(LicenseReader.Get(this.PlayMember)));
			// The constructor takes all of its arguments by position, so their order must match
			// its parameters.
			this.ContentValidationTrackingModel = new ContentValidationTrackingModel(
				(long)ContentDurationProvider.Get(LicenseReader.Get(this.PlayMember)),
				AnalyticsStartLookup.Get(this.Analytics21),
				AdditionalOpensReader.Get(this.Analytics21),
				OpensCounter.Get(this.AnalyticsDetails21),
				ContentDurationReader.Get(LicenseReader.Get(this.PlayMember)),
				AdditionalWatchTimeReader.Get(this.Analytics21),
				ContentFlagLookup.Get(ContentReader.Get(this.PlayMember)),
				AnalyticsStats.Get(this.Analytics21),
				DetailStats.Get(this.AnalyticsDetails21),
				(long)RoyaltyAmountReader.Get(ContentReader.Get(this.PlayMember)),
				watchTimeDebit,
				ContentTitleReader.Get(LicenseReader.Get(this.PlayMember)));
		}

		protected override void ViewIsDisappearing(object sender, EventArgs e)
		{
			// A session counts only from 30 seconds of tracked watch time: at 29 nothing is saved
			// and opens stay the same; at 30 or more the details and the log are both written.
			if (WatchTimeReader.Get(this.ContentValidationTrackingModel) >= 30L)
			{
				var detail = this.AnalyticsDetails21;
				// Adds one to the stored open count, for example 4 becomes 5.
				detail.OpensDetails = OpensCounter.Get(detail) + 1L;
				this.AnalyticsDetails21.WatchTimeInSecondsDetails =
					AnalyticsWatchTimeReader.Get(this.ContentValidationTrackingModel);
				this.AnalyticsDetails21.EndDateTimeDetails = DateTime.Now;
				this.localDataService.SaveAnalyticsDetails(this.AnalyticsDetails21);
				this.AnalyticsLog21.WatchDurationInSeconds =
					WatchTimeReader.Get(this.ContentValidationTrackingModel);
				this.AnalyticsLog21.EndedAt = DateTime.Now;
				this.localDataService.SaveAnalyticsLog(this.AnalyticsLog21);
				// After the log is saved, the tracking model's debit for the log is reset to zero.
				this.ContentValidationTrackingModel.
					WatchTimeInSecondsDebitForAnalyticsLog = 0L;
			}
		}
	}
}
