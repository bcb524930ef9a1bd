/*
 * Backs the login screen. LoginCommand sends the typed details in LoginData to the identity
 * service, copies the returned token and user fields into settings, and then opens the main page.
 * A LoginComplete message from EmailSmsVerificationPageModel also leads to the main page. Other
 * commands push the forgot-password and register page models or open a store listing. IsRunning is
 * true while a login request is in flight.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using FreshMvvm;
using Microsoft.AppCenter.Analytics;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Services;
using ObroZa.Services.Identity;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using Serenity;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    #region PageModel

    /// <summary>
    /// The constructor receives the three services, and FreshMvvm calls Init before the page uses
    /// LoginData.
    /// </summary>
    public class LoginPageModel : FreshBasePageModel
    {
        #region Services

        /// <summary>
        /// Used to get the auth token and then the user record for that token.
        /// </summary>
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Holds the session values that a successful login writes.
        /// </summary>
        private readonly ISettingsService _settingsService;
        private readonly INavigationService _navigationService;

        #endregion

        #region Properties

        private bool _isUpdateComplete;

        public bool IsUpdateComplete
        {
            get => _isUpdateComplete;
            set
            {
                // Change notification is raised only when the value really changes, so bindings
                // are not refreshed for repeated equal assignments.
                if (_isUpdateComplete != value)
                {
                    _isUpdateComplete = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool _isInvalidEmail;

        public bool IsInvalidEmail
        {
            get => _isInvalidEmail;
            set
            {
                if (_isInvalidEmail != value)
                {
                    _isInvalidEmail = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _email;

        public string Email
        {
            get => _email;
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Set to true as a login attempt starts and reset in its finally block, so it clears on
        /// both success and failure.
        /// </summary>
        private bool _isRunning;

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                if (_isRunning != value)
                {
                    _isRunning = value;
                    RaisePropertyChanged();
                }
            }
        }

        private Login _loginData;
        public Login LoginData
        {
            get => _loginData;
            set
            {
                // The static object.Equals handles a null on either side without throwing.
                if (!Equals(_loginData, value))
                {
                    _loginData = value;
                    RaisePropertyChanged();
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each Init gives LoginData a new empty Login, so details typed on an earlier visit are
        /// not carried into the next one.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            LoginData = new Login();
        }

        public LoginPageModel(IIdentityService identityService,
            ISettingsService settingsService,
            INavigationService navigationService)
        {
            _identityService = identityService;
            _settingsService = settingsService;
            _navigationService = navigationService;

            // The subscriber is this page model. The handler runs only for LoginComplete messages
            // sent by an EmailSmsVerificationPageModel, and it goes straight to the main page.
            MessagingCenter.Subscribe<EmailSmsVerificationPageModel>(this, Constants.LoginComplete,
                async (obj) =>
                {
                    var appVersion = GetAppVersion();
                    await _navigationService.NavigateToMainPage();
                });
        }

        /// <summary>
        /// Returns the version of the executing assembly and writes any exception message to debug
        /// output.
        /// </summary>
        private Version GetAppVersion()
        {
            try
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"Unable to get app version.: " + ex.Message);
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The getter builds a new Command on each read.
        /// </summary>
        public Command LoginCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The typed details are exchanged for a token and the user's data, which are
                    // stored as the session before the main page opens; a refusal keeps the user here.
                    IsRunning = true;
                    try
                    {
                        var token = await _identityService.GetAuthTokenAsync(LoginData);
                        // The user lookup needs the access token from the first call, so the two
                        // requests must run in this order.
                        var user = (await _identityService.GetUserData(token.AccessToken)).Entity;
                        _settingsService.AuthAccessToken = token.AccessToken;
                        _settingsService.UserId = user.UserId;
                        _settingsService.Username = user.Username;
                        _settingsService.DisplayName = user.DisplayName;
                        _settingsService.Email = user.Email;
                        _settingsService.MobilePhoneNumber = user.MobilePhoneNumber;
                        _settingsService.TenantId = user.TenantId;
                        _settingsService.LoginDate = DateTime.UtcNow;
                    }
                    catch (Exception ex)
                    {
                        // The return skips navigation, but the finally block still runs, so
                        // IsRunning is cleared before the user closes the alert.
                        await CoreMethods.DisplayAlert("Login Failed", ex.Message, "OK");
                        return;
                    }
                    finally
                    {
                        IsRunning = false;
                    }
                    // This is reached only when every settings write succeeded, and it runs after
                    // IsRunning has already been set back to false.
                    await _navigationService.NavigateToMainPage();
                });
            }
        }

        /// <summary>
        /// Hands tab navigation to the navigation service and does no work of its own.
        /// </summary>
        public async Task tabnavigationAsync()
        {
            await _navigationService.NavigateToserveTabPage();
        }

        /// <summary>
        /// Pushes ForgotPasswordPageModel onto the FreshMvvm stack, so going back returns to this
        /// login page.
        /// </summary>
        public Command ForgotPasswordCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await CoreMethods.PushPageModel<ForgotPasswordPageModel>();
                });
            }
        }

        /// <summary>
        /// Pushes RegisterPageModel the same way, so this page stays beneath it.
        /// </summary>
        public Command RegisterCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await CoreMethods.PushPageModel<RegisterPageModel>();
                });
            }
        }

        /// <summary>
        /// Opens the same fixed store address on every platform, choosing only which Essentials API
        /// opens it.
        /// </summary>
        public Command TapCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // On non-Android platforms the listing opens through the Essentials browser; on
                    // Android it goes through the Essentials launcher with the same address.
                    if (Device.RuntimePlatform != "Android")
                    {
                        await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.zendalio.ObroZa");
                    }
                    else
                    {
                        await Launcher.OpenAsync("https://play.google.com/store/apps/details?id=com.zendalio.ObroZa");
                    }
                });
            }
        }

        #endregion
    }

    #endregion
}
