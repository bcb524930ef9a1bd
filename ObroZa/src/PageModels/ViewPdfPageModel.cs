/*
 * Shows a PDF for the PlayMembers item it gets as init data and records the open in local
 * analytics. Init either alerts with param1, or loads or creates the analytics records and builds
 * a ContentValidationTrackingModel from the opens counts. When the opens balance is positive, it
 * opens the file through the container service, exposes the stream as DocumentStream for the view,
 * and saves the updated details and a new log entry. Leaving the page closes that stream and the
 * container. SaveCommand copies a stream passed as the command parameter into a new file.
 */
using System;
using System.IO;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using Xamarin.Forms;
namespace ObroZa.PageModels
{
		public class ViewPdfPageModel : FreshBasePageModel
		{
		/// <summary>
		/// Set in Init from the container service's OpenFile and closed in ViewIsDisappearing; it
		/// stays null when Init takes the alert paths.
		/// </summary>
		public Stream DocumentStream
		{
			get => this._documentStream;
			set
			{
				if (!object.Equals(this._documentStream, value))
				{
					this._documentStream = value;
					base.RaisePropertyChanged("DocumentStream");
				}
			}
		}

		public string Message
		{
			get => this._message;
			set
			{
				// Ordinal comparison, so two null values count as no change and raise no
				// notification.
				if (!string.Equals(this._message, value, StringComparison.Ordinal))
				{
					this._message = value;
					base.RaisePropertyChanged("Message");
				}
			}
		}

		/// <summary>
		/// Holds the cast init data; every lookup and record in Init is keyed from its content and
		/// product.
		/// </summary>
		public PlayMembers _playMember
		{
			get => this._playMembers;
			set
			{
				if (!object.Equals(this._playMembers, value))
				{
					this._playMembers = value;
					base.RaisePropertyChanged("_playMember");
				}
			}
		}

		public ContentValidationTrackingModel ContentValidationTrackingModel
		{
			get => this._contentValidationTrackingModel;
			set
			{
				if (!object.Equals(this._contentValidationTrackingModel, value))
				{
					this._contentValidationTrackingModel = value;
					base.RaisePropertyChanged("ContentValidationTrackingModel");
				}
			}
		}

		public Analytics21 analytics21
		{
			get => this._analytics;
			set
			{
				if (!object.Equals(this._analytics, value))
				{
					this._analytics = value;
					base.RaisePropertyChanged("analytics21");
				}
			}
		}

		public AnalyticsLog21 analyticsLog21
		{
			get => this._analyticsLog;
			set
			{
				if (!object.Equals(this._analyticsLog, value))
				{
					this._analyticsLog = value;
					base.RaisePropertyChanged("analyticsLog21");
				}
			}
		}

		public AnalyticsDetails21 analyticsDetails21
		{
			get => this._analyticsDetails;
			set
			{
				if (!object.Equals(this._analyticsDetails, value))
				{
					this._analyticsDetails = value;
					base.RaisePropertyChanged("analyticsDetails21");
				}
			}
		}

		/// <summary>
		/// Services are resolved once here, from both DependencyService global instances and the
		/// FreshIOC container; all later methods use these fields.
		/// </summary>
		public ViewPdfPageModel()
		{
			this._containerService = DependencyService.Get<IContainerService>(DependencyFetchTarget.GlobalInstance);
			this._deviceService = DependencyService.Get<IDeviceService>(DependencyFetchTarget.GlobalInstance);
			this._settingsService = FreshIOC.Container.Resolve<ISettingsService>();
			this._localDataService = FreshIOC.Container.Resolve<ILocalDataService>();
			this._navigationService = FreshIOC.Container.Resolve<INavigationService>();
		}

		/// <summary>
		/// Being async void, Init returns to FreshMvvm at the first await, and exceptions there are
		/// not returned to the caller; the cast throws if initData is not a PlayMembers.
		/// </summary>
		public override async void Init(object initData)
		{
			base.Init(initData);
			if (initData == null)
			{
				return;
			}
			else
			{
				this._playMember = (PlayMembers)initData;
				// A non-empty param1 ends Init after the alert: no analytics are read and no file
				// is opened.
				if (!string.IsNullOrEmpty(this._playMember.param1))
				{
					string message = string.Format("System.Object[]", this._playMember.param1);
					await this.CoreMethods.DisplayAlert("System.Object[]", message, "System.Object[]");
				}
				else
				{
					// A missing summary is replaced by a default Analytics21 that is used only as
					// input to the opens model and is not saved here.
					this.analytics21 = this._localDataService.GetAnalytics21ById(this._playMember.content.Id.Value, this._playMember.content.ProductId, this._settingsService.UserId, this._playMember.product.Id);
					if (this.analytics21 == null)
					{
						this.analytics21 = new Analytics21();
					}
					this.analyticsDetails21 = this._localDataService.GetAnalyticsDetailsById(this._playMember.content.Id.Value, this._playMember.content.ProductId, this._settingsService.UserId, this._playMember.product.Id);
					if (this.analyticsDetails21 == null)
					{
						// A new details record starts with zero opens and zero watch time; it is
						// saved only when the balance allows viewing.
						this.analyticsDetails21 = new AnalyticsDetails21
						{
							SyncId = Guid.Empty,
							ActivationId = this._playMember.product.Id,
							ProductId = this._playMember.content.ProductId,
							ContentId = this._playMember.content.Id.Value,
							TenantId = this._playMember.product.TenantId.Value,
							UserId = this._settingsService.UserId,
							OpensDetails = 0L,
							WatchTimeInSecondsDetails = 0L,
							StartDateTimeDetails = DateTime.Now
						};
					}
					string deviceType = this._deviceService.DeviceType();
					string CastDeideomToType = this._deviceService.IsTablet() ? "Tablet" : "Phone";
					// One log entry per successful open; the public IP lookup is skipped on tvOS,
					// where an empty string is stored.
					this.analyticsLog21 = new AnalyticsLog21
					{
						ActivationId = this._playMember.product.Id,
						ProductId = this._playMember.content.ProductId,
						ContentId = this._playMember.content.Id.Value,
						ContentKey = this._playMember.content.ContentKey,
						StartedAt = DateTime.Now,
						Sync = false,
						SyncId = Guid.Empty,
						TenantId = this._playMember.product.TenantId.Value,
						UserId = this._settingsService.UserId,
						DeviceName = Device.RuntimePlatform,
						DeviceIdeom = CastDeideomToType,
						DeviceType = deviceType,
						PublicIpAddress = ((Device.RuntimePlatform != "tvOS") ? PublicIpProvider.GetPublicIpAddress() : "")
					};
					// Combines the product's serial key opens, the additional and consumed opens
					// and the locally counted opens into one balance.
					this.ContentValidationTrackingModel = new ContentValidationTrackingModel(this._playMember.product.SerialKeyOpens, this.analytics21.AdditionalOpens, this.analytics21.ConsumedOpens, this.analyticsDetails21.OpensDetails);
					// Only a positive opens balance allows viewing; zero or a negative balance
					// shows the opens texts as an alert and saves nothing.
					if (this.ContentValidationTrackingModel.OpensBalanceTotal > 0L)
					{
						this.Message = this.ContentValidationTrackingModel.OpensBalanceTotalMessage;
						// Open comes first; OpenFile is then given the container's filename
						// property, not the original path.
						this._containerService.Open(this._playMember.filePath, "application/pdf", false);
						this.DocumentStream = this._containerService.OpenFile(this._containerService.filename, "application/pdf", "");
						// Counts this open locally, for example 3 becomes 4, and the next Init
						// passes 4 into the opens model.
						this.analyticsDetails21.OpensDetails = this.analyticsDetails21.OpensDetails + 1L;
						this.analyticsDetails21.EndDateTimeDetails = DateTime.Now;
						this._localDataService.SaveAnalyticsDetails(this.analyticsDetails21);
						// EndedAt is stamped right after loading, inside Init, not when the page
						// closes.
						this.analyticsLog21.EndedAt = DateTime.Now;
						this._localDataService.SaveAnalyticsLog(this.analyticsLog21);
					}
					else
					{
						await this.CoreMethods.DisplayAlert(this.ContentValidationTrackingModel.OpensBalanceTotalTitle, this.ContentValidationTrackingModel.OpensBalanceTotalMessage, "System.Object[]");
					}
				}
			}
		}

		protected override void ViewIsDisappearing(object sender, EventArgs e)
		{
						// The stream is closed before the container so the file is released first.
						Stream documentStream = this.DocumentStream;
						if (documentStream != null)
						{
							documentStream.Close();
						}
			IContainerService containerService = this._containerService;
			if (containerService != null)
			{
				containerService.Close(false);
			}
			base.ViewIsDisappearing(sender, e);
		}

		public Command BackCommand
		{
			get
			{
				// A new Command is built on every read of the property.
				return new Command(delegate()
				{
					this.Back();
				});
			}
		}

		private async void Back()
		{
			// Both flags are true: the page is popped as modal, with animation.
			await this.CoreMethods.PopPageModel(true, true);
		}

		public Command SaveCommand
		{
			get
			{
				return new Command(delegate(object obj)
				{
					this.SaveFileAsync(obj);
				});
			}
		}

		private async void SaveFileAsync(object obj)
		{
			// The parameter must be a seekable Stream; the cast throws for other types.
			Stream sourceStream = (Stream)obj;
			// The target path comes from a resource format string filled with the container's
			// filename; any existing file there is deleted and recreated.
			string path = string.Format((string)Application.Current.Resources["RxdpfnmPopupMsg2189"], this._containerService.filename);
			this._containerService.DeleteFile(path);
			// Rewinds the source, so the copy starts at byte 0 whatever the view has already read.
			sourceStream.Position = 0L;
			Stream fileStream = this._containerService.CreateFileEx(path);
			try
			{
				byte[] buffer = new byte[1048576];
				long totalBytes = 0L;
				while (sourceStream.Position < sourceStream.Length)
				{
					long bytesDealt;
					// Copies in 1 MiB chunks; for a 2,500,000 byte stream the reads are 1,048,576,
					// 1,048,576 and then 402,848.
					if (sourceStream.Length - sourceStream.Position < 1048576L)
					{
						bytesDealt = sourceStream.Length - sourceStream.Position;
					}
					else
					{
						bytesDealt = 1048576L;
					}
					// The write length is what Read actually returned, which may be less than
					// requested.
					bytesDealt = sourceStream.Read(buffer, 0, (int)bytesDealt);
					fileStream.Write(buffer, 0, (int)bytesDealt);
					totalBytes += bytesDealt;
				}
				fileStream.Flush();
				fileStream.Close();
			}
			finally
			{
				// Disposes even after Close, so the file handle is released if a read or write
				// throws; in that case the alert below is not shown.
				if (fileStream != null)
				{
					fileStream.Dispose();
				}
			}
			// Shown only after the whole copy has finished.
			await this.CoreMethods.DisplayAlert("RxdpfnmButton2191", "RxdpfnmPopupMsg2193", "RxdpfnmButton2210");
		}

		private Stream _documentStream;

		private string _message;

		private readonly IContainerService _containerService;

		private readonly ISettingsService _settingsService;

		private readonly ILocalDataService _localDataService;

		private readonly IDeviceService _deviceService;

		private readonly INavigationService _navigationService;

		private PlayMembers _playMembers;

		private ContentValidationTrackingModel _contentValidationTrackingModel;

		private Analytics21 _analytics;

		private AnalyticsLog21 _analyticsLog;

		private AnalyticsDetails21 _analyticsDetails;
	}
}
