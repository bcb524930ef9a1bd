/*
 * Builds the address of an embedded Zoom meeting client page from data passed in at navigation.
 * Init takes a PlayMembers object and stores its product and retrieval data. It decrypts the
 * meeting number and password with AES under one fixed key. It URL-encodes them together with the
 * user name and email from the settings service and assigns the resulting query string to
 * SourceUrl for the view to bind. Each time the view appears, the page model calls the device
 * service, and BackCommand clears SourceUrl before popping the page.
 */
using System;
using FreshMvvm;
using ObroZa.Models;
using zoom_meeting_sdk_javascript_client;
using System.Web;
using ObroZa.Contracts;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class PlayZoomPageModel : FreshBasePageModel
    {
        private string _sourceUrl;
        public string SourceUrl
        {
            get { return _sourceUrl; }
            set
            {
                // Ordinal comparison means only an actual character change raises a notification;
                // assigning the same string again does nothing.
                if (string.Equals(_sourceUrl, value, StringComparison.Ordinal))
                    return;

                _sourceUrl = value;
                RaisePropertyChanged("SourceUrl");
            }
        }

        private Product _currentProduct;
        public Product CurrentProduct
        {
            get { return _currentProduct; }
            set
            {
                // object.Equals uses Product's own equality if it overrides it, otherwise
                // reference equality, so reassigning the same instance raises nothing.
                if (Equals(_currentProduct, value))
                    return;

                _currentProduct = value;
                RaisePropertyChanged("CurrentProduct");
            }
        }

        private ProductRetrive _productRetrive;
        public ProductRetrive ProductRetrive
        {
            get { return _productRetrive; }
            set
            {
                if (Equals(_productRetrive, value))
                    return;

                _productRetrive = value;
                RaisePropertyChanged("ProductContent");
            }
        }

        private readonly IDeviceService deviceService;
        private readonly Services.Settings.ISettingsService _settingsService;
        private readonly Utilities.BCCrypt _bcCrypt;
        public PlayZoomPageModel(Services.Settings.ISettingsService settingsService)
        {
            _settingsService = settingsService;
            // DependencyService.Get returns null when no platform implementation is registered, so
            // this field can be null.
            deviceService = DependencyService.Get<IDeviceService>();
            _bcCrypt = new Utilities.BCCrypt();
        }
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                // initData must be a PlayMembers; any other non-null type throws
                // InvalidCastException here. A null productRetrive makes the following lines
                // throw NullReferenceException.
                var playMembers = (PlayMembers)initData;
                ProductRetrive = playMembers.productRetrive;
                CurrentProduct = playMembers.product;

                // EncZoomMeetingID holds the encrypted meeting number, not an address. It and
                // EncZoomMeetingPassword, the password, are decrypted with the same key.
                var convertZoomMeetingIdDecrypt = _bcCrypt.AESDecryption(playMembers.productRetrive.EncZoomMeetingID, GetKeyCommonCipher(), false);
                ZoomMeetingModel zoomMeetingModel = new ZoomMeetingModel();
                // Each value is URL-encoded so spaces, ampersands or equals signs in names, emails
                // or passwords cannot split the query string built below; for example a user name
                // "Ann Lee" becomes "Ann+Lee".
                zoomMeetingModel.Username = HttpUtility.UrlEncode(_settingsService.Username);
                zoomMeetingModel.UserEmail = HttpUtility.UrlEncode(_settingsService.Email);
                zoomMeetingModel.MeetingNumber = HttpUtility.UrlEncode(convertZoomMeetingIdDecrypt);
                var convertZoomPasswordDecrypt = _bcCrypt.AESDecryption(playMembers.productRetrive.EncZoomMeetingPassword, GetKeyCommonCipher(), false);
                zoomMeetingModel.Password = HttpUtility.UrlEncode(convertZoomPasswordDecrypt);
                // The address is relative and carries exactly four parameters, in the order name,
                // meeting number, email, password, each already encoded above.
                var uriFormatNew = $"zoom_meeting_client?zoom_meeting={zoomMeetingModel.Username}&meeting_number={zoomMeetingModel.MeetingNumber}&meeting_email={zoomMeetingModel.UserEmail}&meeting_pwd={zoomMeetingModel.Password}";
                SourceUrl = uriFormatNew;
            }
        }
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Runs on every appearance, not once, so returning to this page repeats the call.
            deviceService.SetSecure("");
        }
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
        }
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Clearing SourceUrl first removes the meeting address from the bound view
                    // before the page is popped; the two true arguments ask FreshMvvm for a modal,
                    // animated pop.
                    SourceUrl = string.Empty;

                    await CoreMethods.PopPageModel(true, true);

                    return;
                });
            }
        }


        /// <summary>
        /// Returns the one fixed key string that Init uses to decrypt both the meeting number and
        /// the password.
        /// </summary>
        private string GetKeyCommonCipher()
        {
            return "CONTENT_CIPHER_KEY_PLACEHOLDER";
        }
    }
}
