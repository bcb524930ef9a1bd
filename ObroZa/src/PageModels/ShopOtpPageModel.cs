/*
 * Runs a one-time-password sign-in screen. Init takes the customer and phone data, asks the auth
 * service to send a code, and on success starts a one-second timer that counts down from 120 and
 * pops the page at zero. The timer pauses while the view is hidden and resumes when it reappears
 * with seconds left. VerifyOTP signs in with the typed code, exchanges the stored customer GUID
 * for a token, loads the user's data with that token into settings and switches to the main
 * navigation stack.
 */
using System;
using Serenity;
using Serenity.Data;
using Serenity.Services;
using System.Threading;
using Newtonsoft.Json;
using Xamarin.Forms;
using FreshMvvm;
using ObroZa.NopModels;
using ObroZa.NopServices;
using System.Timers;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using ObroZa.Services.Identity;
using ObroZa.NopModels.QuareFen;
using ObroZa.Enums;

namespace ObroZa.PageModels
{
    public class ShopOtpPageModel : FreshBasePageModel
    {
        #region Services
            private readonly INopAuthService _nopAuthService;
            private readonly INavigationService _navigationService;
            private readonly ISettingsService _settingsService;
            private readonly IIdentityService _identityService;
            #endregion
            #region Properties
            private ConfirmedCustomerAndPhoneNumber _confirmedCustomerPhoneData;
            public ConfirmedCustomerAndPhoneNumber ConfirmedCustomerPhoneData
            {
                get { return _confirmedCustomerPhoneData; }
                set
                {
                    if (System.Object.Equals(_confirmedCustomerPhoneData, value))
                        return;
                    _confirmedCustomerPhoneData = value;
                    RaisePropertyChanged();
                }
            }
            /// <summary>
            /// Created only when the code was sent, so it stays null otherwise; every later use
            /// checks for null.
            /// </summary>
            System.Timers.Timer timer;
            /// <summary>
            /// Seconds left in the countdown, reset to 120 in Init and lowered by one on each tick.
            /// </summary>
            int _sec = 120;
            private string _timerValue;
            public string TimerValue
            {
                get
                {
                    return _timerValue;
                }
                set
                {
                    if (string.Equals(_timerValue, value, StringComparison.Ordinal))
                        return;
                    _timerValue = value;
                    RaisePropertyChanged();
                }
            }
            private string _OTP;
            public string OTP
            {
                get
                {
                    return _OTP;
                }
                set
                {
                    if (string.Equals(_OTP, value, StringComparison.Ordinal))
                        return;
                    _OTP = value;
                    RaisePropertyChanged();
                }
            }
            private SignInResponse _signInResponse;
            public SignInResponse SignInResponse
            {
                get { return _signInResponse; }
                set
                {
                    if (System.Object.Equals(_signInResponse, value))
                        return;
                    _signInResponse = value;
                    RaisePropertyChanged();
                }
            }
            #endregion

            #region Command
            /// <summary>
            /// A new Command is built on each access; executing it runs the parameterless
            /// BackButtonPressed overload, which disposes the timer and pops the page.
            /// </summary>
            public Command BackCommand => new Command(BackButtonPressed);
            public ShopOtpPageModel(INopAuthService nopAuthService, INavigationService navigationService, ISettingsService settingsService, IIdentityService identityService)
            {
                _nopAuthService = nopAuthService;
                _navigationService = navigationService;
                _settingsService = settingsService;
                _identityService = identityService;
            }

            public async override void Init(object initData)
            {
                base.Init(initData);
                #region send SMS
                // Without init data there is no phone number to send to, so the page pops at once,
                // and the return keeps the code below from reading a null
                // ConfirmedCustomerPhoneData.
                if (initData != null)
                {
                    ConfirmedCustomerPhoneData = (ConfirmedCustomerAndPhoneNumber)initData;
                }
                else
                {
                    BackCommand.Execute(this);
                    return;
                }
                var model = new NopModels.SMSCodeVerificationModel()
                {
                    CustomerId = ConfirmedCustomerPhoneData.CustomerId,
                    PhoneNumber = ConfirmedCustomerPhoneData.PhoneNumber,
                    SelectedCountryTwoLetterIsoCode = ConfirmedCustomerPhoneData.CallingCode
                };
                SMSCodeVerificationResponse responseModel = await _nopAuthService.NopApi_SendOTP(model);
                // A code counts as sent only when the response is non-null and ResponseException
                // is null; otherwise no timer starts and the page stays open with no countdown.
                if (responseModel != null && responseModel.ResponseException == null && String.IsNullOrEmpty(responseModel.ResponseException))
                {
                    #region TimerPart
                    timer = new System.Timers.Timer();
                    // The Elapsed handler is the two-argument overload, the countdown tick, and a
                    // System.Timers.Timer raises it on a thread-pool thread.
                    timer.Elapsed += new ElapsedEventHandler(BackButtonPressed);
                    timer.Interval = 1000; // 1000 ms = 1 sec
                    _sec = 120;
                    // Enabling starts the ticks; ViewIsAppearing may call Start again, which
                    // leaves it running.
                    timer.Enabled = true;
                    #endregion
                }
                #endregion
            }
            private void BackButtonPressed(object sender, System.Timers.ElapsedEventArgs e)
            {
                _sec--;
                // The timer is stopped before navigating so that no further tick can push _sec
                // below zero.
                if (_sec == 0)
                {
                    timer.Stop();
                    // Navigation is sent to the UI thread because this handler runs on the timer's
                    // pool thread.
                    Device.InvokeOnMainThreadAsync(() => BackCommand.Execute(null));
                    return;
                }
                TimeSpan time = TimeSpan.FromSeconds(_sec);
                // For example, the first tick lowers 120 to 119, which shows as 00:01:59.
                string timerText = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
                TimerValue = timerText;
            }
            #endregion
            public Command VerifyOTPCommand => new Command(VerifyOTP);
            private async void VerifyOTP()
            {
                #region Get SignInResponse
                // The phone number, calling code and typed OTP are sent together as the sign-in
                // credential.
                NopModels.SignInModel model = new NopModels.SignInModel()
                {
                    Credential = ConfirmedCustomerPhoneData.PhoneNumber,
                    CountryCallingCode = _confirmedCustomerPhoneData.CallingCode,
                    OTP = OTP,
                };
                SignInResponse = await _nopAuthService.NopApi_SignIn(model);
                #endregion

                #region Sync UserData From Nop to Serenity
                // Same success test as for sending: a non-null response whose ResponseException is
                // null.
                if (SignInResponse != null && SignInResponse.ResponseException == null && String.IsNullOrEmpty(SignInResponse.ResponseException) )
                {
                    //Save Guid and Nopcommerce Customer Id
                    _settingsService.NopCustomerId = ConfirmedCustomerPhoneData.CustomerId;
                    _settingsService.NopCustomerGuid = ConfirmedCustomerPhoneData.CustomerGuid;
                    // The token request reads the GUID back from settings, so the two saves above
                    // must come first.
                    var request = new GenerateTokenRequest();
                    request.NopGuid = _settingsService.NopCustomerGuid;
                    TokenResponse data = await _nopAuthService.GetToken(request);
                    // If no token comes back, no user data is stored, yet the timer is still
                    // disposed and navigation still switches to the main stack.
                    if (data != null && !String.IsNullOrEmpty(data.Token.Token))
                    {
                        // The token fetches the user record, whose fields, the token and the login
                        // flags and dates are then written to settings.
                        var usersvalues = await _identityService.GetUserData(data.Token.Token);
                        _settingsService.MobilePhoneNumber = usersvalues.Entity.MobilePhone;
                        _settingsService.UserId = usersvalues.Entity.UserId;
                        _settingsService.AuthAccessToken = data.Token.Token;
                        _settingsService.Email = usersvalues.Entity.Email;
                        InitialData.IsLogin = true;
                        _settingsService.LoginDate = DateTime.UtcNow;
                        _settingsService.Username = usersvalues.Entity.Username;
                        _settingsService.ServerDate = DateTime.UtcNow;
                        AppSettings.LoggedIn = true;
                        _settingsService.TenantId = usersvalues.Entity.TenantId;
                        _settingsService.DisplayName = usersvalues.Entity.DisplayName;
                        _settingsService.LastUpdateDate = DateTime.Now;
                    }
                    // Disposing before the switch stops the countdown from popping this page after
                    // it has been left.
                    timer?.Dispose();
                    timer = null;
                    _navigationService.SwitchNavigation(ENavigationStacks.Main, this);
                    data = null;
                }
                else {
                    // On a rejected code the timer keeps running, so the user can retry until the
                    // countdown ends.
                    await CoreMethods.DisplayAlert(Strings.Login, Strings.InvalidOTP, Strings.TryAgain);
                }
                #endregion
            }
            protected override void ViewIsAppearing(object sender, EventArgs e)
            {
                base.ViewIsAppearing(sender, e);
                // Resumes only a timer that exists and has time left; after expiry or verification
                // the timer is null.
                if (timer != null && _sec > 0)
                    timer.Start();
            }
            protected override void ViewIsDisappearing(object sender, EventArgs e)
            {
                base.ViewIsDisappearing(sender, e);
                // Pausing keeps _sec from falling while the page is hidden; its value is kept for
                // ViewIsAppearing.
                timer?.Stop();
            }
            /// <summary>
            /// Shared exit for BackCommand and countdown expiry: it disposes the timer, then pops
            /// the page non-modally with animation.
            /// </summary>
            private async void BackButtonPressed()
            {
                timer?.Dispose();
                timer = null;
                await CoreMethods.PopPageModel(false, true);
            }
        }
}
