/*
 * Runs a page where a user enters a serial key to activate the product. The activate command first
 * checks that a key was entered, that the device is online and that the key is 11 characters long.
 * If a guest key is stored, it then signs that guest up, fetches a token and copies the returned
 * user data into settings. Next it asks the activation service about the key, submits an
 * activation with device details, reads back the result and, for result code 4, creates a device
 * record. The returned log text decides whether the page moves to the home tab or shows the log as
 * an error.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Enums;
using ObroZa.Models;
using ObroZa.NopModels;
using ObroZa.NopModels.QuareFen;
using ObroZa.NopServices;
using ObroZa.Pages;
using ObroZa.Services.Identity;
using ObroZa.Services.Navigation;
using ObroZa.Services.NewActivation;
using ObroZa.Services.Settings;
using Serenity.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using SerialKeyActivation = ObroZa.Models.SerialKeyActivation;

namespace ObroZa.PageModels
{
    /// <summary>
    /// FreshMvvm page model. Its services come in through the constructor, while CoreMethods and
    /// CurrentPage come from the base class.
    /// </summary>
    public class NewActivationPageModel : FreshBasePageModel
    {
        private readonly ISettingsService _settingsService;
        private readonly IProductActivationService _productActivationService;
        /// <summary>
        /// Backing field for SerialKey. It is cleared to an empty string after most failed or
        /// finished activation attempts.
        /// </summary>
        private string _serialKey;
        private readonly INopAuthService _nopAuthService;
        /// <summary>
        /// Set to true only inside the activation try block, and reset in its finally block.
        /// </summary>
        private bool _isRunning;
        private readonly IIdentityService _identityService;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Starts as true. The command methods write CurrentPage.IsEnabled directly and do not set
        /// this property.
        /// </summary>
        private bool _isEnabled = true;

        public string SerialKey
        {
            get => _serialKey;
            set
            {
                // With an ordinal comparison, a change only in letter case counts as a new value
                // and raises a notification. Assigning the same text does nothing.
                if (string.Equals(_serialKey, value, StringComparison.Ordinal))
                    return;
                _serialKey = value;
                RaisePropertyChanged(nameof(SerialKey));
            }
        }

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                if (_isRunning == value) return;
                _isRunning = value;
                RaisePropertyChanged(nameof(IsRunning));
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled == value) return;
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
                base.RaisePropertyChanged(nameof(CurrentPage.IsEnabled));
            }
        }

        public NewActivationPageModel(ISettingsService settingsService, IProductActivationService productActivationService, INopAuthService nopAuthService, IIdentityService identityService, INavigationService navigationService)
        {
            this._settingsService = settingsService;
            this._productActivationService = productActivationService;
            this._nopAuthService = nopAuthService;
            this._identityService = identityService;
            this._navigationService = navigationService;
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public Command BackButtonCommand => new Command(BackButton);

        private async void BackButton()
        {
            // Pops this page through FreshMvvm's CoreMethods.
            await CoreMethods.PopPageModel(false, true);
        }

        public Command ActivateCommand => new Command(OnActivateCommandExecute);

        /// <summary>
        /// Works as a chain of guard checks followed by a single try block. Each guard that exits
        /// early turns page input back on itself, and the finally block does this for every exit
        /// from inside the try.
        /// </summary>
        private async void OnActivateCommandExecute()
        {
            // Input is turned off before the first await, so further taps cannot start a second
            // run while alerts or service calls are pending.
            this.CurrentPage.IsEnabled = false;
            if (string.IsNullOrEmpty(SerialKey))
            {
                await CoreMethods.DisplayAlert("Sorry", "please put code", "OK");
                this.CurrentPage.IsEnabled = true;
                return;
            }

            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert("Warning", "Please Check Your Internet", "OK");
                this.CurrentPage.IsEnabled = true;
                return;
            }

            // Only the length is tested, and it must be exactly 11: a 10- or 12-character key is
            // rejected. The characters themselves are not checked.
            if (SerialKey.Length < 11 || SerialKey.Length > 11)
            {
                await CoreMethods.DisplayAlert("Warning", "Serial key should be 11 digits.", "OK");
                this.CurrentPage.IsEnabled = true;
                return;
            }

            #region If Device is IOS

            // The device type string is lowered before matching, so "iOS" gives Channel 2. Any
            // type string without "ios" gives Channel 1.
            int Channel;
            if (DependencyService.Get<IDeviceService>().DeviceType().ToLower().Contains("ios"))
            {
                Channel = 2;
            }
            else
            {
                Channel = 1;
            }
            #endregion

            try
            {
                // Set inside the try so the finally block resets it on every path that enters the
                // try, including early returns.
                IsRunning = true;

                #region If Previously Login

                // The guest sign-up step runs only when a guest key is stored. Otherwise the flow
                // goes straight to the serial check with whatever UserId settings already hold.
                if (!string.IsNullOrEmpty(_settingsService.GuestKey))
                {
                    var customerInfo = await _nopAuthService.GetCustomerInfo(_settingsService.GuestKey.ToString());

                    #region If CustomerInfo Not exists

                    if (customerInfo == null)
                    {
                        await CoreMethods.DisplayAlert(Labels.AutoLogoutTitle, Labels.AutoLogoutMsg, Labels.OkButton);
                        // This return still runs the finally block, which clears IsRunning and
                        // turns input back on.
                        return;
                    }

                    #endregion

                    #region Add Customer As User

                    // Guid.Parse throws a FormatException on a guest key that is not GUID text.
                    // The outer catch turns that into the generic error alert.
                    var signUpRework = await _nopAuthService.SignUp(new NopSignUpRequest()
                    {
                        NopGuid = Guid.Parse(_settingsService.GuestKey),
                        DisplayName = customerInfo.Username,
                        Email = customerInfo.Email
                    });

                    // A non-null response with a positive EntityId counts as a successful sign-up.
                    // Anything else shows the alert and stops.
                    if (signUpRework != null && signUpRework.EntityId > 0)
                    {
                        #region Generate Token From Nop 

                        var generateTokenResponse = await _nopAuthService.GetToken(new GenerateTokenRequest()
                        {
                            NopGuid = Guid.Parse(_settingsService.GuestKey)
                        });
                        if (generateTokenResponse != null && generateTokenResponse.Success)
                        {
                            var accessToken = generateTokenResponse.Token.Token;

                            // An empty token leaves settings unchanged, but the flow still goes on
                            // to the serial key check.
                            if (!string.IsNullOrEmpty(accessToken))
                            {
                                var identityUserInfo =
                                    await _identityService.GetUserData(generateTokenResponse.Token.Token);

                                // Copies the identity user's fields into settings. LoginDate and
                                // ServerDate use UTC, while LastUpdateDate uses local time.
                                _settingsService.UserId = identityUserInfo.Entity.UserId;
                                _settingsService.Username = identityUserInfo.Entity.Username;
                                _settingsService.DisplayName = identityUserInfo.Entity.DisplayName;
                                _settingsService.Email = identityUserInfo.Entity.Email;
                                _settingsService.MobilePhoneNumber = identityUserInfo.Entity.MobilePhoneNumber;
                                _settingsService.TenantId = identityUserInfo.Entity.TenantId;
                                _settingsService.AuthAccessToken = generateTokenResponse.Token.Token;
                                var IsDevice = identityUserInfo.Entity.IsDevice;
                                var admin = identityUserInfo.Entity.IsAdmin;
                                // Two separate login flags are set here: the static Settings one
                                // and the InitialData one.
                                Settings.Current.IsLogin = true;
                                InitialData.IsLogin = true;
                                _settingsService.LoginDate = DateTime.UtcNow;
                                _settingsService.ServerDate = DateTime.UtcNow;
                                _settingsService.LastUpdateDate = DateTime.Now;
                            }

                            generateTokenResponse = null;
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert(Labels.AutoLogoutTitle, Labels.AutoLogoutMsg, Labels.OkButton);
                            this.SerialKey = "";
                            return;
                        }

                        #endregion
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(Labels.AutoLogoutTitle, Labels.AutoLoginMsg, Labels.OkButton);
                        this.SerialKey = "";
                        return;
                    }

                    #endregion
                }
                #endregion

                #region Checking serial key is used previously 


                var checkSerialKeyResponse = new SerialKeyDetailsRequest();

                checkSerialKeyResponse.SerialKey = this.SerialKey;

                // The guest key is passed even when it is null or empty, which is the case when
                // the sign-up block was skipped.
                var serialKeyDetails =
                    await _productActivationService.GetSerialKeyDetails(checkSerialKeyResponse, _settingsService.GuestKey);

                // Tenants 156 and 53 are the only non-null responses that let activation go on; a
                // null response also continues.
                if (serialKeyDetails != null && serialKeyDetails.TenantId != 156 && serialKeyDetails.TenantId != 53)
                {
                    var serial = string.Format(Labels.ErrorMessage, Labels.Message2);
                    await CoreMethods.DisplayAlert(Labels.SerialKey, serial, Labels.OkButton);
                    this.SerialKey = "";
                    return;
                }

                #endregion

                #region Check This Device1 Uses Before


                var systemInfo = DependencyService.Get<IDeviceService>().SysInfo();
                var deviceType = DependencyService.Get<IDeviceService>().DeviceType();

                var activationRequest = new SerialKeyActivation
                {
                    Channel = Channel,
                    SerialKey = SerialKey,
                    UserId = _settingsService.UserId,
                    DeviceKey = DependencyService.Get<IDeviceService>().Id(),
                    DeviceType = deviceType,
                    SysInfo = systemInfo,
                };
                // Pauses the calling thread for two seconds before the activation is submitted.
                System.Threading.Thread.Sleep(2000);


                // The returned id is used both to look up the activation result and in the
                // activation-limit message below.
                var entityId = await _productActivationService.ActivateSerialKey(activationRequest, _settingsService.GuestKey);


                var activationRetrive = new ActivationRetrive
                {
                    EntityId = entityId.ToString()
                };

                var retriveActivation = await _productActivationService.ActivationResponse(activationRetrive, _settingsService.GuestKey);

                EntityObject<WithinDevice> editDeviceCall1Response = null;


                // Convert.ToInt32 throws on non-numeric code text. That exception falls to the
                // outer catch and its generic alert.
                var ConvertedActivationResponse = Convert.ToInt32(retriveActivation.Code);

                // A result code of 4 leads to creating a device record from the retrieved
                // activation.
                if (ConvertedActivationResponse == 4)
                {
                    try
                    {
                        // Device1Type uses 3 for iOS and 1 otherwise, which differs from the
                        // Channel values of 2 and 1 chosen earlier.
                        int Device1Type;

                        //Checking is IOS
                        if (DependencyService.Get<IDeviceService>().DeviceType().ToLower().Contains("ios") == true)
                        {
                            Device1Type = 3;
                        }
                        else
                        {
                            Device1Type = 1;
                        }

                        // Every field is taken from the retrieved activation rather than from the
                        // local activation request. The Convert calls throw on non-numeric ids.
                        var device = new Device1()
                        {
                            ActivationId = Convert.ToInt64(retriveActivation.ActivationId),
                            Device1Info = retriveActivation.SysInfo,
                            Device1Key = retriveActivation.DeviceKey,
                            Device1Type = Device1Type,
                            IsDevice1InUse = 1,
                            SerialKeyId = Convert.ToInt64(retriveActivation.SerialKeyId),
                            UserId = retriveActivation.UserId,

                        };
                        editDeviceCall1Response =
                            await _productActivationService.WithinDeviceCreateCall1(device,
                                _settingsService.GuestKey);
                    }
                    catch (Exception e)
                    {
                        // Sends the exception on to the outer catch, which picks its alert by the
                        // message text.
                        throw e;
                    }
                }

                // The success path depends only on the log text equalling the
                // ActivationLimitRecordNotFound label. Any other log, including an empty one, is
                // shown to the user as a failure message.
                if (retriveActivation.Log == Labels.ActivationLimitRecordNotFound)
                {
                    // The entity id from the activation call is formatted into the label's
                    // placeholder.
                    var ErrorMassg = string.Format(Labels.SerialKeyActiveLimitMsg, entityId);
                   await CoreMethods.DisplayAlert(Labels.SerialKeyActiveLimitTitle, ErrorMassg, Labels.OkButton);
                    this.SerialKey = "";
                    // Notifies any subscribers registered under this key before navigation
                    // changes.
                    MessagingCenter.Send(this, Labels.ActiveLimitMessagingCenterKey);
                    // Switches to the main navigation stack and waits two seconds. Only then does
                    // it set the home refresh flag and select the home tab.
                    _navigationService.SwitchNavigation(ENavigationStacks.Main, this);
                    await Task.Delay(2000);
                    HomePage.Refresh = true;
                    await CoreMethods.SwitchSelectedTab<HomePageModel>();
                    return;
                }
                else
                {
                    await CoreMethods.DisplayAlert(Labels.SerialkeyFailMsgTitle, retriveActivation.Log, Labels.OkButton);
                    this.SerialKey = "";
                    this.CurrentPage.IsEnabled = true;
                    return;
                }
                #endregion
            }
            catch (Exception e)
            {
                // Matches on a substring of the exception message. Every other exception,
                // including a format or rethrown device error, gets the generic ES30/ES31 alert.
                if (e.Message.Contains("The Serial key is already used by another user"))
                {
                    await CoreMethods.DisplayAlert(Labels.SerialkeyErrorTitle, Labels.SerialkeyErrorDescription, Labels.OkButton);
                    this.SerialKey = "";
                    return;
                }
                else
                {
                    await CoreMethods.DisplayAlert(Labels.ES30, Labels.ES31, Labels.OkButton);
                    this.SerialKey = "";
                }
            }
            finally
            {
                // Runs after every return and every handled exception inside the try, so the busy
                // indicator is cleared and input is turned back on.
                IsRunning = false;
                this.CurrentPage.IsEnabled = true;
            }
        }

        public Command BackToHome => new Command(HomeButton);

        /// <summary>
        /// Selects the home tab first, then clears the entered key and sets the static refresh
        /// flag.
        /// </summary>
        private async void HomeButton()
        {
            await CoreMethods.SwitchSelectedTab<HomePageModel>();
            this.SerialKey = "";
            HomePage.Refresh = true;
        }
    }
}
