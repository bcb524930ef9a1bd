/*
 * Shows a PDF taken from a content container, enforces an opens quota for it, records usage
 * analytics, and can export the shown document to a file. Init receives a PlayMembers, loads or
 * creates the access and consumption records, builds an open log, and compares opens against
 * credit through ContentValidationTrackingModel before opening the container and publishing
 * DocumentStream. ViewIsDisappearing closes the stream and container and then saves the
 * consumption record and the log, so analytics are written when the page is left rather than when
 * it opens. SaveCommand copies a stream passed by the view into a file built from the container's
 * filename and then pops the page.
 */
using System;
using System.IO;
using FreshMvvm;
using MonkeyCache;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class PlatformViewPdfPageModel : FreshBasePageModel
    {
        #region campos

        private Stream _documentStream;
        private String _message;

        private readonly IContainerService _containerService;
        private PlayMembers _playMembers;
        private readonly ISettingsService _settingsService;
        private readonly ILocalDataService _localDataService;
        private readonly IDeviceService _deviceService;
        private readonly INavigationService _navigationService;
        private ContentValidationTrackingModel _contentValidationTrackingModel;
        private Analytics21 _analytics21;
        private AnalyticsLog21 _analyticsLog21;
        private AnalyticsDetails21 _analyticsDetails21;
        #endregion campos

        #region properties
        public Stream DocumentStream
        {
            get { return _documentStream; }
            set
            {
                // Skips assignment and the change notification when the same instance is set
                // again, so a bound viewer is not reloaded needlessly.
                if (Equals(_documentStream, value)) return;
                _documentStream = value;
                RaisePropertyChanged(nameof(DocumentStream));
            }
        }
        
        public String Message
        {
            get { return _message; }
            set
            {
                // Ordinal comparison: only an exact character match counts as unchanged, so a
                // case-only change still notifies the view.
                if (string.Equals(_message, value, StringComparison.Ordinal)) return;
                _message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }
        public PlayMembers _playMember
        {
            get { return _playMembers; }
            set
            {
                if (Equals(_playMembers, value)) return;
                _playMembers = value;
                RaisePropertyChanged(nameof(_playMember));
            }
        }

        public ContentValidationTrackingModel ContentValidationTrackingModel
        {
            get { return _contentValidationTrackingModel; }
            set
            {
                if (Equals(_contentValidationTrackingModel, value)) return;
                _contentValidationTrackingModel = value;
                RaisePropertyChanged(nameof(ContentValidationTrackingModel));
            }
        }

        public Analytics21 analytics21
        {
            get { return _analytics21; }
            set
            {
                if (Equals(_analytics21, value)) return;
                _analytics21 = value;
                RaisePropertyChanged(nameof(analytics21));
            }
        }
        public AnalyticsLog21 analyticsLog21
        {
            get { return _analyticsLog21; }
            set
            {
                if (Equals(_analyticsLog21, value)) return;
                _analyticsLog21 = value;
                RaisePropertyChanged(nameof(analyticsLog21));
            }
        }
        public AnalyticsDetails21 analyticsDetails21
        {
            get { return _analyticsDetails21; }
            set
            {
                if (Equals(_analyticsDetails21, value)) return;
                _analyticsDetails21 = value;
                RaisePropertyChanged(nameof(analyticsDetails21));
            }
        }

        /// <summary>
        /// The text the viewer lays over the document: the serial key of the product it belongs to.
        /// </summary>
        public string WatermarkText
        {
            // An explicitly set value wins; otherwise the serial key is read, giving null when
            // there is no member or product yet.
            get => _watermarkText ?? _playMember?.product?.SerialKeySerial;
            set => _watermarkText = value;
        }
        private string _watermarkText;
        #endregion properties

        #region construtor
        public PlatformViewPdfPageModel()
        {
            //pegando a instancia do servico
            _containerService = DependencyService.Get<IContainerService>();
            _localDataService = FreshIOC.Container.Resolve<ILocalDataService>();
            _settingsService = FreshIOC.Container.Resolve<ISettingsService>();
            _deviceService = DependencyService.Get<IDeviceService>();
            _navigationService = FreshIOC.Container.Resolve<INavigationService>();
        }
        #endregion construtor

        #region methods

        #region ViewEvents

        public override async void Init(object initData)
        {
            base.Init(initData);

            // With no initData nothing is loaded, DocumentStream stays null and the analytics
            // fields stay null, which the guard in ViewIsDisappearing relies on.
            if (initData != null)
            {
                // A direct cast: initData of any other type throws InvalidCastException here.
                _playMember = (PlayMembers) initData;

                if (string.IsNullOrEmpty(_playMember.content.ParentId.ToString()))
                {
                    var mensagem = string.Format(Resources.Strings.Validate_Content_Member, _playMember.content.ParentId.ToString());

                    await CoreMethods.DisplayAlert(Resources.Strings.Msg_Warning, mensagem, Resources.Strings.Msg_Ok);
                    // Returning here leaves both analytics records null, so leaving the page saves
                    // nothing.
                    return;
                }

                //balizador de acessos
                analytics21 = _localDataService.GetAnalytics21ById(_playMember.content.Id.Value,
                    _playMember.content.ProductId, _settingsService.UserId,
                    _playMember.product.Id);

                // No stored access record yet; a new one is used so the counts passed to
                // ContentValidationTrackingModel below are read from an object rather than null.
                if (analytics21 == null)
                {
                    analytics21 = new Analytics21();
                }
                //balizador de consumo
                analyticsDetails21 = _localDataService.GetAnalyticsDetailsById(_playMember.content.Id.Value,
                    _playMember.content.ProductId, _settingsService.UserId,
                    _playMember.product.Id);

                if (analyticsDetails21 == null)
                {
                    // A first-time consumption record starts at zero opens with an empty SyncId;
                    // OpensDetails is only incremented when the page disappears.
                    analyticsDetails21 = new AnalyticsDetails21
                    {
                        SyncId = Guid.Empty,
                        ActivationId = _playMember.product.Id,
                        ProductId = _playMember.content.ProductId,
                        ContentId = _playMember.content.Id.Value,
                        TenantId = _playMember.product.TenantId.Value,
                        UserId = _settingsService.UserId,
                        OpensDetails = 0,
                        WatchTimeInSecondsDetails = 0,
                        StartDateTimeDetails = DateTime.Now
                    };
                }

                //criando log de abertura do conteudo.
                var deviceType = _deviceService.DeviceType();
                var deviceIOS = Device.RuntimePlatform == Device.iOS;
                // DeviceIdeom gets a platform label from resources, while DeviceName gets the raw
                // runtime platform string.
                var deviceName = deviceIOS ? Resources.Settings.DeviceIOS : Resources.Settings.DeviceAndroid;

                analyticsLog21 = new AnalyticsLog21
                {
                    ActivationId = _playMember.product.Id,
                    ContentId = _playMember.content.Id.Value,
                    ContentKey = _playMember.content.ContentKey,
                    ProductId = _playMember.content.ProductId,
                    StartedAt = System.DateTime.Now,
                    Sync = false,
                    SyncId = Guid.Empty,
                    TenantId = _playMember.product.TenantId.Value,
                    UserId = _settingsService.UserId,
                    DeviceName = Device.RuntimePlatform,
                    DeviceIdeom = deviceName,
                    DeviceType = deviceType,
                    PublicIpAddress = Connectivity.NetworkAccess.ToString()
                };
                // Combines the product's serial-key opens with the stored additional, consumed and
                // detail opens to produce the totals and balance message checked next.
                ContentValidationTrackingModel = new ContentValidationTrackingModel(
                    _playMember.product.SerialKeyOpens,
                    analytics21.AdditionalOpens,
                    analytics21.ConsumedOpens,
                    analyticsDetails21.OpensDetails);

                // The view limit applies only when the opens credit is above zero; a product
                // with no opens credit opens the document without a cap.
                if (ContentValidationTrackingModel.OpensDebitTotal >=
                    ContentValidationTrackingModel.OpensCreditTotal && ContentValidationTrackingModel.OpensCreditTotal>0)
                {
                    // For example debit 3 and credit 3 shows this alert and no document; debit 7
                    // with credit 0 skips the check and opens.
                    var mensagem = Resources.Strings.Launch_Execed_Plays;

                    await CoreMethods.DisplayAlert(Resources.Strings.Msg_Mensagem, mensagem,
                        Resources.Strings.Msg_Ok);
                    return;
                }

                // The balance message is set before the container is opened so it is shown
                // alongside the document.
                Message = ContentValidationTrackingModel.OpensBalanceTotalMessage;
                _containerService.Open(_playMember.filePath, Resources.Strings.Msg_Mensagem, false);
                // Open must run first; OpenFile reads the filename that the container holds
                // for the file just opened.
                DocumentStream = _containerService.OpenFile(_containerService.filename,
                    Resources.Strings.Msg_Mensagem, "");
            }
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            // The stream is closed before the container that supplied it; both calls tolerate a
            // null.
            DocumentStream?.Close();
            _containerService?.Close(false);

            // Both records exist only when Init got past the ParentId check.
            if (analyticsDetails21 == null || analyticsLog21 == null) return;

            analyticsDetails21.EndDateTimeDetails = DateTime.Now;
            // One open is counted per visit, at the moment the page is left.
            ++analyticsDetails21.OpensDetails;
            _localDataService.SaveAnalyticsDetails(analyticsDetails21);
            analyticsLog21.EndedAt = DateTime.Now;
            _localDataService.SaveAnalyticsLog(analyticsLog21);
        }

        public Command SaveCommand
        {
            // A new Command is built on each read; it takes the stream to export as its parameter.
            get { return new Command(ExportPdf); }
        }

        private async void ExportPdf(object obj)
        {
            // The command parameter must be a Stream; another type throws InvalidCastException.
            var documentStream = (Stream) obj;
            var path = string.Format(Resources.Settings.PathGeneric, _containerService.filename);
            // The target path depends only on the container's filename, so the earlier copy of that
            // file is removed before writing.
            _containerService.DeleteFile(path);
            // Rewinds so the whole document is copied even if the viewer has already read from it.
            documentStream.Position = 0;

            using (var fileStream = _containerService.CreateFileEx(path))
            {

                // 1 MiB chunks; a 2.5 MiB document is copied as 1 MiB, 1 MiB and 0.5 MiB.
                var buffersize = 1024 * 1024L;
                var buffer = new Byte[buffersize];
                long count;
                long counttotal = 0;

                while (documentStream.Position < documentStream.Length)
                {
                    // The last chunk is shortened to the bytes remaining so Read is never asked
                    // past the end.
                    if ((documentStream.Length - documentStream.Position) < buffersize)
                        count = (documentStream.Length - documentStream.Position);
                    else
                        count = buffersize;

                    // Only the amount that Read returns is written; the loop ends only when the
                    // stream Position reaches its Length.
                    count = documentStream.Read(buffer, 0, (int) count);
                    fileStream.Write(buffer, 0, (int) count);
                    counttotal += count;
                }

                // Flushes and closes explicitly before the success alert; the using block then
                // disposes the already closed stream.
                fileStream.Flush();
                fileStream.Close();
            }
            await CoreMethods.DisplayAlert(Resources.Strings.Warning_Title, Resources.Strings.Message_Success,
                Resources.Strings.Msg_Ok);

            // The page is popped only after the user dismisses the success alert.
            await CoreMethods.PopPageModel(true, true);
        }

        #endregion events

        #endregion methods
    }
}
