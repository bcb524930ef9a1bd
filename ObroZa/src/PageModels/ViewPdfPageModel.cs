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
		/// <summary>
		/// Page model for viewing one purchased PDF item. Init decides whether the item may be
		/// opened and records local analytics; ViewIsDisappearing releases the open document.
		/// </summary>
		public class ViewPdfPageModel : FreshBasePageModel
		{
		public Stream DocumentStream
		{
			get => this._documentStream;
			set
			{
				// Setters raise PropertyChanged only when the value actually changes, so bindings
				// are not refreshed for the same reference.
				bool flag = object.Equals(this._documentStream, value);
				if (!flag)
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
				// Ordinal comparison: a message differing only in case or culture still counts as
				// a change.
				bool flag = string.Equals(this._message, value, StringComparison.Ordinal);
				if (!flag)
				{
					this._message = value;
					base.RaisePropertyChanged("Message");
				}
			}
		}

		public PlayMembers _playMember
		{
			get => this._playMembers;
			set
			{
				bool flag = object.Equals(this._playMembers, value);
				if (!flag)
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
				bool flag = object.Equals(this._contentValidationTrackingModel, value);
				if (!flag)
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
				bool flag = object.Equals(this._analytics, value);
				if (!flag)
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
				bool flag = object.Equals(this._analyticsLog, value);
				if (!flag)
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
				bool flag = object.Equals(this._analyticsDetails, value);
				if (!flag)
				{
					this._analyticsDetails = value;
					base.RaisePropertyChanged("analyticsDetails21");
				}
			}
		}

		public ViewPdfPageModel()
		{
			this._containerService = DependencyService.Get<IContainerService>(DependencyFetchTarget.GlobalInstance);
			this._deviceService = DependencyService.Get<IDeviceService>(DependencyFetchTarget.GlobalInstance);
			this._settingsService = FreshIOC.Container.Resolve<ISettingsService>();
			this._localDataService = FreshIOC.Container.Resolve<ILocalDataService>();
			this._navigationService = FreshIOC.Container.Resolve<INavigationService>();
		}

		public override async void Init(object initData)
		{
			base.Init(initData);
			// Without init data there is no item to show, so the page stays empty and nothing is
			// logged.
			bool iRemovedMSG = initData == null;
			if (iRemovedMSG)
			{
				return;
			}
			else
			{
				this._playMember = (PlayMembers)initData;
				// A non-empty param1 short-circuits everything: the user is only alerted, and no
				// analytics rows are read, created or saved.
				bool flag = !string.IsNullOrEmpty(this._playMember.param1);
				if (flag)
				{
					string iRemovedMSG2 = string.Format("System.Object[]", this._playMember.param1);
					await this.CoreMethods.DisplayAlert("System.Object[]", iRemovedMSG2, "System.Object[]");
				}
				else
				{
					this.analytics21 = this._localDataService.GetAnalytics21ById(this._playMember.content.Id.Value, this._playMember.content.ProductId, this._settingsService.UserId, this._playMember.product.Id);
					bool flag2 = this.analytics21 == null;
					// Fall back to an empty record so the contract fields passed to
					// ContentValidationTrackingModel below are read from an object rather than
					// from null.
					if (flag2)
					{
						this.analytics21 = new Analytics21();
					}
					this.analyticsDetails21 = this._localDataService.GetAnalyticsDetailsById(this._playMember.content.Id.Value, this._playMember.content.ProductId, this._settingsService.UserId, this._playMember.product.Id);
					bool flag3 = this.analyticsDetails21 == null;
					if (flag3)
					{
						// First open of this item for this user and purchase: counters start at
						// zero and the start time is taken now. SyncId stays empty until the
						// record is synced.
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
					bool flag4 = this._deviceService.IsTablet();
					// The device service reports a boolean; it is stored as the text "Tablet" or
					// "Phone".
					string CastDeideomToType = flag4 ? "Tablet" : "Phone";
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
					// The tracking model receives the current open count before it is incremented,
					// so the viewing decision reflects the opens already recorded.
					this.ContentValidationTrackingModel = new ContentValidationTrackingModel(this._playMember.product.SerialKeyOpens, this.analytics21.AdditionalOpens, this.analytics21.ConsumedOpens, this.analyticsDetails21.OpensDetails);
					// Only a positive opens balance allows viewing; zero or a negative balance
					// shows the opens texts as an alert and saves nothing.
					bool flag5 = this.ContentValidationTrackingModel.OpensBalanceTotal > 0L;
					if (flag5)
					{
						this.Message = this.ContentValidationTrackingModel.OpensBalanceTotalMessage;
						// The container must be opened on the item's local location first; the
						// stream is then taken from the filename the container reports.
						this._containerService.Open(this._playMember.filePath, "application/pdf", false);
						this.DocumentStream = this._containerService.OpenFile(this._containerService.filename, "application/pdf", "");
						AnalyticsDetails21 analyticsDetails = this.analyticsDetails21;
						// Example: a record with OpensDetails 3 is saved with 4 on this open.
						analyticsDetails.OpensDetails = this.analyticsDetails21.OpensDetails + 1L;
						this.analyticsDetails21.EndDateTimeDetails = DateTime.Now;
						this._localDataService.SaveAnalyticsDetails(this.analyticsDetails21);
						// The log's end time is set at open time, so it marks when the document
						// was loaded, not when viewing stopped.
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
						// Close the viewer's stream before closing the container that produced it.
						Stream documentStream = this.DocumentStream;
						bool flag = documentStream != null;
						if (flag)
						{
							documentStream.Close();
						}
			IContainerService containerService = this._containerService;
			bool flag2 = containerService != null;
			if (flag2)
			{
				containerService.Close(false);
			}
			base.ViewIsDisappearing(sender, e);
		}

		public Command BackCommand
		{
			get
			{
				// A new Command is built on each read of the property.
				return new Command(delegate()
				{
					this.Back();
				});
			}
		}

		private async void Back()
		{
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
			// The command parameter must be the document stream; any other type makes this cast
			// throw.
			Stream sourceStream = (Stream)obj;
			string iRemovedMSG = string.Format((string)Application.Current.Resources["RxdpfnmPopupMsg2189"], this._containerService.filename);
			// Any existing copy at the target name is deleted first so the new file starts empty.
			this._containerService.DeleteFile(iRemovedMSG);
			// Rewind because the viewer may have left the stream anywhere; the copy must start at
			// byte 0.
			sourceStream.Position = 0L;
			Stream iRemovedMSG2 = this._containerService.CreateFileEx(iRemovedMSG);
			try
			{
				// Copy in 1 MiB chunks. Example: a 2.5 MiB file takes reads of 1 MiB, 1 MiB and
				// 0.5 MiB.
				byte[] buffer = new byte[1048576];
				long totalBytes = 0L;
				while (sourceStream.Position < sourceStream.Length)
				{
					// The last chunk is trimmed to the bytes left, so the cast to int never
					// exceeds the buffer size.
					bool flag = sourceStream.Length - sourceStream.Position < 1048576L;
					long bytesDealt;
					if (flag)
					{
						bytesDealt = sourceStream.Length - sourceStream.Position;
					}
					else
					{
						bytesDealt = 1048576L;
					}
					bytesDealt = sourceStream.Read(buffer, 0, (int)bytesDealt);
					iRemovedMSG2.Write(buffer, 0, (int)bytesDealt);
					totalBytes += bytesDealt;
				}
				iRemovedMSG2.Flush();
				iRemovedMSG2.Close();
			}
			finally
			{
				bool flag2 = iRemovedMSG2 != null;
				if (flag2)
				{
					((IDisposable)iRemovedMSG2).Dispose();
				}
			}
			// The confirmation is shown only after the copy loop has finished without throwing.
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
