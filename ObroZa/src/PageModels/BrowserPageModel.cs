/*
 * Opens a piece of content in a local browser page after checking that the user still has openings
 * left. Init takes the PlayMembers passed in, then loads or creates the stored analytics totals
 * for that content, user and activation. It builds a per-opening log and checks the opens balance.
 * If the balance allows playback, Init starts a local EmbedIO server that serves the member's
 * filePath and sets SourceUrl to it. It then records the opening and saves the totals and the log;
 * BackCommand closes the page and clears SourceUrl.
 */
using System;
using System.Linq;
using FreshMvvm;
using System.Windows.Input;
using Xamarin.Forms;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using EmbedIO;
using ObroZa.Providers;
using EmbedIO.WebApi;
using System.Threading.Tasks;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;

namespace ObroZa.PageModels
{
    public class BrowserPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Set once in the constructor: the device service comes from Xamarin's DependencyService,
        /// and the other two come from FreshIOC.
        /// </summary>
        IDeviceService _device;
        ILocalDataService _localDataService;
        INavigationService _navigationService;

        string _sourceURL;
        /// <summary>
        /// Raises PropertyChanged only when the new value differs by ordinal comparison. Init sets
        /// it to the loopback server address, and BackCommand sets it to an empty string.
        /// </summary>
        public string SourceUrl
        {
            get
            {
                return _sourceURL;
            }
            set
            {
                if (string.Equals(_sourceURL, value, StringComparison.Ordinal))
                    return;

                _sourceURL = value;
                RaisePropertyChanged(nameof(SourceUrl));
            }
        }

        PlayMembers __playMember;
        /// <summary>
        /// Holds the PlayMembers given to Init; its product, content and filePath feed every
        /// analytics record and the web server module.
        /// </summary>
        public PlayMembers _playMember
        {
            get
            {
                return __playMember;
            }
            set
            {
                if (object.Equals(__playMember, value))
                    return;

                __playMember = value;
                RaisePropertyChanged(nameof(_playMember));
            }
        }

        ContentValidationTrackingModel _contentValidationTrackingModel;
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

        Analytics21 _analytics21;
        /// <summary>
        /// Stored open counters for this content; when no record is found, Init puts a new blank
        /// instance here, so the validation reads that instance's AdditionalOpens and
        /// ConsumedOpens.
        /// </summary>
        public Analytics21 analytics21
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
                RaisePropertyChanged(nameof(analytics21));
            }
        }
        AnalyticsLog21 _analyticsLog21;
        /// <summary>
        /// A new log entry is built on every Init that reaches the product checks, so there is one
        /// entry per successful opening. StartedAt and EndedAt are both set within the same Init
        /// call.
        /// </summary>
        public AnalyticsLog21 analyticsLog21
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
                RaisePropertyChanged(nameof(analyticsLog21));
            }
        }

        AnalyticsDetails21 _analyticsDetails21;

        /// <summary>
        /// Running totals for this content, keyed by content id, content product id, user id and
        /// product id; the product id is stored as ActivationId.
        /// </summary>
        public AnalyticsDetails21 analyticsDetails21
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
                RaisePropertyChanged(nameof(analyticsDetails21));
            }
        }

        ISettingsService _settingService;
        /// <summary>
        /// Each service must be registered before this page model is built, or the lookups have
        /// nothing to return.
        /// </summary>
        public BrowserPageModel()
        {
            _device = DependencyService.Get<IDeviceService>();

            _localDataService = FreshIOC.Container.Resolve<ILocalDataService>();

            _navigationService = FreshIOC.Container.Resolve<INavigationService>();

            _settingService = FreshIOC.Container.Resolve<ISettingsService>();

        }

        /// <summary>
        /// Null init data returns early and leaves every analytics property unset.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData == null) return;

            // Throws InvalidCastException when the init data is not a PlayMembers.
            _playMember = (PlayMembers)initData;

            // Every lookup below reads the product, so without one the method stops here.
            if (_playMember.product == null)
            {
                // The null-conditional access keeps this message from throwing when content is
                // also null.
                var payM = $"PlayMemberId: {_playMember.content?.Id}";
                CoreMethods.DisplayAlert("Content Validation Error", payM, "OK");
                return;
            }


            // content.Id.Value throws if the content has no Id, and this happens before any record
            // is created.
            analytics21 = _localDataService.GetAnalytics21ById(_playMember.content.Id.Value, _playMember.content.ProductId, _settingService.UserId, _playMember.product.Id);
            if (analytics21 == null)
                analytics21 = new Analytics21();

            analyticsDetails21 = _localDataService.GetAnalyticsDetailsById(_playMember.content.Id.Value, _playMember.content.ProductId, _settingService.UserId, _playMember.product.Id);
            // A new record starts at zero opens with an empty SyncId. Its TenantId is read with
            // .Value, so a product without a tenant throws here.
            if (analyticsDetails21 == null)
                analyticsDetails21 = new AnalyticsDetails21()
                {
                    SyncId = Guid.Empty,
                    ActivationId = _playMember.product.Id,
                    ProductId = _playMember.content.ProductId,
                    ContentId = _playMember.content.Id.Value,
                    TenantId = _playMember.product.TenantId.Value,
                    UserId = _settingService.UserId,
                    OpensDetails = 0,
                    WatchTimeInSecondsDetails = 0,
                    StartDateTimeDetails = DateTime.Now
                };


            var DeviceType = _device.DeviceType();
            var IsIpad = _device.IsTablet();
            // The idiom and the device type are stored on the log, together with the platform name
            // and the public IP.
            var DeviceIdeom = IsIpad ? "Tablet" : "Phone";

            analyticsLog21 = new AnalyticsLog21()
            {
                ActivationId = _playMember.product.Id,
                ProductId = _playMember.content.ProductId,
                ContentId = _playMember.content.Id.Value,
                ContentKey = _playMember.content.ContentKey,
                StartedAt = DateTime.Now,
                Sync = false,
                SyncId = Guid.Empty,
                TenantId = _playMember.product.TenantId.Value,
                UserId = _settingService.UserId,
                DeviceName = Device.RuntimePlatform,
                DeviceIdeom = DeviceIdeom,
                DeviceType = DeviceType,
                PublicIpAddress = PublicIpProvider.GetPublicIpAddress()
            };

            // Validation is built from the stored open count before this opening is added, so the
            // check sees how many earlier openings there were. An opens balance of zero or less
            // blocks playback.
            ContentValidationTrackingModel = new ContentValidationTrackingModel(_playMember.product.SerialKeyOpens, analytics21.AdditionalOpens, analytics21.ConsumedOpens, analyticsDetails21.OpensDetails);

            // The alert task is discarded, so Init returns at once, without starting a server or
            // saving anything.
            if (ContentValidationTrackingModel.OpensBalanceTotal <= 0)
                _ = CoreMethods.DisplayAlert(ContentValidationTrackingModel.OpensBalanceTotalTitle, ContentValidationTrackingModel.OpensBalanceTotalMessage, "OK");

            else
            {
                // On iOS the port comes from the device service. Other platforms use 4300, which
                // matches the fixed address in the parameterless WebServer.
                if (Device.RuntimePlatform == Device.iOS)
                {

                    var port = _device.FreeTcpPort();
                    // The server runs on a background task that is not awaited, so SourceUrl is
                    // set right after the start is requested.
                    Task.Factory.StartNew(() => WebServer(port));
                    SourceUrl = $"http://127.0.0.1:{port}";
                }
                else
                {
                    Task.Factory.StartNew<Task>(WebServer);
                    SourceUrl = "http://127.0.0.1:4300";
                }

                // The count goes up only after validation passes; for example, a stored 2 becomes
                // 3 and is saved.
                analyticsDetails21.OpensDetails = analyticsDetails21.OpensDetails + 1;

                analyticsDetails21.EndDateTimeDetails = DateTime.Now;
                _localDataService.SaveAnalyticsDetails(analyticsDetails21);
                // EndedAt is set straight after StartedAt, so the saved log covers the setup time
                // and not how long the content was viewed.
                analyticsLog21.EndedAt = DateTime.Now;
                _localDataService.SaveAnalyticsLog(analyticsLog21);
            }

        }

        /// <summary>
        /// A new Command is built on each read. It pops this page modally and clears SourceUrl only
        /// after the pop completes.
        /// </summary>
        public Command BackCommand => new Command(async () =>
                {
                    await CoreMethods.PopPageModel(true);

                    SourceUrl = "";
                });


        /// <summary>
        /// Serves the member's filePath from the root path on port 4300. The server is disposed by
        /// the using declaration when RunAsync completes.
        /// </summary>
        private async Task WebServer()
        {
            var url = "http://127.0.0.1:4300/";
            using var webServer = new WebServer(HttpListenerMode.EmbedIO, url);
            webServer.WithModule(new WelsatroIndexModule("/", _playMember.filePath));

            await webServer.RunAsync();


        }

        /// <summary>
        /// Same as the fixed-port server, except that the listener address is built from the
        /// settings template and the given port.
        /// </summary>
        async Task WebServer(int port)
        {
            // WelsatroLocalWebServer must hold a {0} placeholder; for example, port 5123 gives the
            // listener address with 5123 in place.
            var url = string.Format(WelsatroSettings.WelsatroLocalWebServer, port);
            using var webServer = new WebServer(HttpListenerMode.EmbedIO, url);
            webServer.WithModule(new WelsatroIndexModule("/", _playMember.filePath));

            await webServer.RunAsync();


        }


    }
}
