/*
 * Backs a shop sign-in screen with two paths, chosen by the LoginWithPassword flag: a
 * credential-and-password sign-in and a phone-number one-time-code request. Bound properties hold
 * the typed credential, password and country code, and LoginCommand sends them to OnLogin, which
 * branches on the flag. On a successful password sign-in, the customer id and guid are stored
 * first and then used to request an access token, and that token fetches the user's profile. The
 * profile fields are written into the shared settings service before navigation switches to the
 * main stack. The phone path asks the auth service to confirm the number and, on success, pushes
 * the OTP page with the returned customer data.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Enums;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.NopModels;
using ObroZa.NopModels.Enums;
using ObroZa.NopModels.QuareFen;
using ObroZa.NopServices;
using ObroZa.PageModels.Nop;
using ObroZa.Services.Identity;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using Serenity.Services;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class ShopLoginPageModel : FreshBasePageModel
    {
        private const string ForgotPasswordNavigationParameter = "";

        /// <summary>
        /// Numeric calling code for the phone path; the constructor starts it at 91, and OnLogin
        /// treats 0 as not chosen.
        /// </summary>
        private int _countrycode;

        public int countrycode
        {
            get
            {
                return _countrycode;
            }

            set
            {
                // Compares before assigning, so setting the same number raises no change
                // notification.
                if (_countrycode != value)
                {
                    _countrycode = value;
                    this.RaisePropertyChanged("countrycode");
                }
            }
        }

        private string _username;
        /// <summary>
        /// Holds an email, a phone number or another credential on the password path, and the bare
        /// phone number on the OTP path.
        /// </summary>
        public string username
        {
            get
            {
                return _username;
            }

            set
            {
                // Ordinal comparison means a change of letter case alone still counts as a new
                // value and notifies the view.
                if (!string.Equals(_username, value, StringComparison.Ordinal))
                {
                    _username = value;
                    this.RaisePropertyChanged("username");
                }
            }
        }

        private string _password;
        public string password
        {
            get { return _password; }

            set
            {
                if (!string.Equals(_password, value, StringComparison.Ordinal))
                {
                    _password = value;
                    this.RaisePropertyChanged("password");
                }
            }
        }

        private bool _loginWithPassword;
        /// <summary>
        /// Selects the branch OnLogin takes: true sends username and password to sign-in, false
        /// starts the phone OTP request.
        /// </summary>
        public bool LoginWithPassword
        {
            get
            {
                return _loginWithPassword;
            }
            set
            {
                if (_loginWithPassword != value)
                {
                    _loginWithPassword = value;
                    this.RaisePropertyChanged("LoginWithPassword");
                    // A change also raises LoginWithOtp, so any binding on that name re-reads
                    // after each toggle.
                    this.RaisePropertyChanged("LoginWithOtp");
                }
            }
        }



        readonly INopAuthService _nopAuthService;
        readonly IIdentityService _identityService;

        ISettingsService _settingsService;

        INavigationService _navigationService;

        /// <summary>
        /// Clears the stored customer id, guid, token, user id, username and display name before
        /// keeping the services, so each new instance starts signed out locally, with password
        /// login as the starting mode.
        /// </summary>
        public ShopLoginPageModel(INopAuthService nopAuthService, IIdentityService identityService, ISettingsService settingsService, INavigationService navigationService)
        {
            countrycode = 91;

            settingsService.NopCustomerId = 0;
            settingsService.AuthAccessToken = string.Empty;
            settingsService.NopCustomerGuid = Guid.Empty;
            settingsService.UserId = 0;
            settingsService.Username = string.Empty;
            settingsService.DisplayName = string.Empty;
            LoginWithPassword = true;

            _nopAuthService = nopAuthService;
            _identityService = identityService;
            _settingsService = settingsService;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Each read of these expression-bodied properties builds a new Command around its handler.
        /// </summary>
        public Command BackCommand => new Command(async () => await OnBack());

        public Command LoginWithPasswordCommand => new Command(OnLoginWithPassword);
        public Command RegisterCommand => new Command(async () => await OnRegister());
        public Command ForgotPasswordCommand => new Command(async () => await OnForgotPassword());
        public Command LoginCommand => new Command(async () => await OnLogin());

        async Task OnBack()
        {
            await CoreMethods.PopPageModel(false, true);
        }

        void OnLoginWithPassword()
        {
            // Flips between password and OTP modes; the setter notifies both property names.
            LoginWithPassword = !LoginWithPassword;
        }

        async Task OnRegister()
        {
            await CoreMethods.PushPageModel<ShopRegisterPageModel>(true);
        }

        async Task OnForgotPassword()
        {
            await CoreMethods.PushPageModel<ShopForgotPasswordPageModel>(ForgotPasswordNavigationParameter);
        }

        /// <summary>
        /// Runs the login for the current mode; any exception from the service calls or navigation
        /// is caught at the end and shown as an alert instead of escaping the command.
        /// </summary>
        async Task OnLogin()
        {
            try
            {
                // 1. check if password, valid username, password combination
                if (LoginWithPassword)
                {
                    var signInModel = new NopModels.SignInModel(LoginWithPassword);
                    signInModel.Credential = username;

                    // The email pattern is tested before the phone pattern, so a username matching
                    // both ends up typed as PhoneNumber, and one matching neither keeps whatever
                    // CredentialType the SignInModel constructor set.
                    if (!string.IsNullOrEmpty(username))
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(username, QuareFenConstants.EmailRegexPattern))
                        {
                            signInModel.CredentialType = CredentialType.Email;
                        }
                    }

                    if (!string.IsNullOrEmpty(username))
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(username, QuareFenConstants.PhoneNumberRegexPattern))
                        {
                            signInModel.CredentialType = CredentialType.PhoneNumber;

                            // the selected country country two letter iso code in format as he into the country picker
                            signInModel.SelectedCountryTwoLetterIsoCode = QuareFenConstants.IndiaTwoLetterIsoCode;
                            // Phone credentials are always sent with the India ISO code and
                            // calling code constants; the countrycode property is not read on this
                            // path.
                            signInModel.CountryCallingCode = QuareFenConstants.IndiaCountryCallingCode;
                        }
                    }

                    signInModel.Password = password;

                    var signInResponse = await _nopAuthService.NopApi_SignIn(signInModel);

                    if (signInResponse.success)
                    {
                        // 1. set login success, store customer
                        _settingsService.NopCustomerId = signInResponse.customerid;
                        _settingsService.NopCustomerGuid = signInResponse.customerguid;

                        // 2. get quarefen access Token
                        var tokenRequest = new GenerateTokenRequest();
                        // Reads back the guid just stored in settings, so the two assignments
                        // above must run before the token request is built.
                        tokenRequest.NopGuid = _settingsService.NopCustomerGuid;
                        var tokenResponse = await _nopAuthService.GetToken(tokenRequest);

                        if (tokenResponse != null)
                        {
                            // The profile is fetched only with a non-empty token, and that same
                            // token string is then saved as AuthAccessToken.
                            if (!string.IsNullOrEmpty(tokenResponse.Token.Token))
                            {
                                var user = await _identityService.GetUserData(tokenResponse.Token.Token);

                                _settingsService.Username = user.Entity.Username;
                                _settingsService.ServerDate = DateTime.UtcNow;
                                _settingsService.DisplayName = user.Entity.DisplayName;
                                _settingsService.AuthAccessToken = tokenResponse.Token.Token;
                                _settingsService.UserId = user.Entity.UserId;
                                _settingsService.MobilePhoneNumber = user.Entity.MobilePhoneNumber;
                                InitialData.IsLogin = true;
                                _settingsService.TenantId = user.Entity.TenantId;
                                ObroZa.Helpers.InitialData_Instances.IsAuthorisedOnServer = true;
                                _settingsService.LoginDate = DateTime.UtcNow;
                                _settingsService.Email = user.Entity.Email;
                                // LastUpdateDate is taken in local time, unlike ServerDate and
                                // LoginDate, which use UTC.
                                _settingsService.LastUpdateDate = DateTime.Now;
                            }
                        }

                        // Runs on every successful sign-in, even when no token came back; in that
                        // case the profile fields keep the values the constructor cleared.
                        _navigationService.SwitchNavigation(ENavigationStacks.Main, this);
                        tokenResponse = null;
                    }
                    else
                    {
                        // 3. show failed dialog box
                        await CoreMethods.DisplayAlert(LoginPageConstants.LoginErrorTitle, signInResponse.message, LoginPageConstants.DialogOkButton);
                    }
                }
                else
                {
                    // Checks run in order, so with countrycode 0 and an empty username only the
                    // country-code alert appears, and the confirmation request is sent only when
                    // both are set.
                    if (countrycode == 0)
                    {
                        await CoreMethods.DisplayAlert(LoginPageConstants.LoginErrorTitle, LoginPageConstants.CountryCodeNullError, LoginPageConstants.DialogOkButton);
                    }
                    else if (string.IsNullOrEmpty(username))
                    {
                        await CoreMethods.DisplayAlert(LoginPageConstants.LoginErrorTitle, LoginPageConstants.PhoneNumberEmptyError, LoginPageConstants.DialogOkButton);
                    }
                    else
                    {
                        var phoneNumber = new PhoneNumberConfirmationModel();
                        phoneNumber.PhoneNumber = username;
                        phoneNumber.SelectedCountryTwoLetterIsoCode = string.Format(QuareFenConstants.PakistanTwoLetterIsoCode, countrycode);

                        phoneNumber.SelectedCountryTwoLetterIsoCode = string.Format(QuareFenConstants.PakistanTwoLetterIsoCode, countrycode);

                        var response = await _nopAuthService.PhoneNumberConfirmation(phoneNumber);

                        if (response != null && response.success)
                        {
                            // 1. if Succeeded move to otp page
                            // 2. set dependecy for sent response in otp of phone nubmer for re upload otp veryfication
                            var confirmedCustomerAndPhoneNumber = new ConfirmedCustomerAndPhoneNumber {
                                CallingCode = phoneNumber.SelectedCountryTwoLetterIsoCode,
                                PhoneNumber = phoneNumber.PhoneNumber,
                                CustomerId = response.customerid,
                                CustomerGuid = response.customerguid
                            };

                            // FreshMvvm hands this object to the OTP page model's Init, carrying
                            // the customer id and guid returned by the confirmation together with
                            // the typed number.
                            await CoreMethods.PushPageModel<ShopOtpPageModel>(confirmedCustomerAndPhoneNumber);
                        }
                        else
                        {
                            // 3. show failed dialog box
                            await CoreMethods.DisplayAlert(LoginPageConstants.LoginErrorTitle, response.message, LoginPageConstants.DialogOkButton);
                        }

                        phoneNumber = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the exception's own message under the same error title, so a failure at
                // any step, including the profile fetch, reaches the user as an alert.
                await CoreMethods.DisplayAlert(LoginPageConstants.LoginErrorTitle, ex.Message, LoginPageConstants.DialogOkButton);
            }
        }
    }
}
