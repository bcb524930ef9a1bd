/*
 * Runs the phone-verification step that follows registration. Init takes the registration response
 * passed in as navigation data, asks the auth service to send a code to that phone, and on success
 * starts a one-second timer that counts down from 120. Each tick updates TimerValue, and at zero
 * the timer stops and the page is popped on the main thread. VerifyOTPCommand submits the entered
 * code with the registration details: on success it ends the timer, stores the customer id and
 * GUID in settings and switches to the main navigation stack; otherwise it shows an alert.
 */
using FreshMvvm;
using ObroZa.Enums;
using ObroZa.NopServices;
using ObroZa.Models;
using System;
using Xamarin.Forms;
using System.Timers;
using ObroZa.NopModels.Register;
using System.Net.Http.Headers;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;

namespace ObroZa.PageModels
{
    public class ShopOTPAfterRegistrationPageModel : FreshBasePageModel
    {
        private readonly INopAuthService nopAuthService;
        private readonly INavigationService _navigationService;
        private readonly ISettingsService _settingsService;

        public ShopOTPAfterRegistrationPageModel(INopAuthService nopAuthService, INavigationService navigationService, ISettingsService settingsService)
        {
            this.nopAuthService = nopAuthService;
            _navigationService = navigationService;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Init sets this from the navigation data. Both the send request and VerifyOTPCommand read
        /// its customer id, phone number and country code, so it must be set before either of them
        /// runs.
        /// </summary>
        private NopApi_RegisterResponse nopApi_RegisterResponse;
        public NopApi_RegisterResponse NopApi_RegisterResponse
        {
            get => nopApi_RegisterResponse;
            set
            {
                if (Object.Equals(nopApi_RegisterResponse, value))
                    return;
                nopApi_RegisterResponse = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The timer is created only after the send call succeeds, so it stays null when sending
        /// fails; VerifyOTPCommand uses null-conditional calls for that case.
        /// </summary>
        private System.Timers.Timer aTimer;
        /// <summary>
        /// Holds the whole seconds left. Init sets it to 120 and each tick subtracts one.
        /// </summary>
        private int countDown;

        public override async void Init(object initData)
        {
            base.Init(initData);
            // With no registration data there is no customer or phone to verify, so the page
            // leaves at once.
            if (initData == null)
            {
                BackCommand.Execute(this);
                return;
            }
            else
            {
                // The direct cast throws if the navigation data is of another type.
                NopApi_RegisterResponse = (NopApi_RegisterResponse) initData;
            }
            NopApi_PhoneNumberVerificationAfterRegistrationResponse result = await nopAuthService.NopApi_PhoneNumberVerificationAfterRegistration
                (new NopApi_PhoneNumberVerificationAfterRegistrationRequest
                {
                    customerid = NopApi_RegisterResponse.CustomerID,
                    phonenumber = NopApi_RegisterResponse.PhoneNumber,
                    selectedcountrytwoletterisocode = NopApi_RegisterResponse.SelectedCountryTwoLetterIsoCode
                });
            // A null result also ends up here, and the alert then gets a null message.
            if (result == null || result.success == false)
            {
                await this.CoreMethods.DisplayAlert("Thông báo", result?.message, "Đồng ý");
            } 
            else
            {
                // Interval is in milliseconds. Elapsed is raised on a timer thread rather than the
                // UI thread.
                aTimer = new System.Timers.Timer();
                aTimer.Interval = 1000;
                aTimer.Elapsed += OnTimedEvent;
                aTimer.Enabled = true;
                // Leaving the page ends the countdown, so it cannot pop another page later.
                PageWasPopped += (sender, e) => aTimer.Dispose();
                countDown = 120;
            }
        }

        private string _timerValue;
        public string TimerValue
        {
            get => _timerValue;
            set
            {
                if (string.Equals(_timerValue, value, StringComparison.Ordinal))
                    return;
                _timerValue = value;
                RaisePropertyChanged();
            }
        }

        private string _oTP;
        public string OTP
        {
            get => _oTP;
            set
            {
                if (string.Equals(_oTP, value, StringComparison.Ordinal))
                    return;
                _oTP = value;
                RaisePropertyChanged();
            }
        }

        private NopApi_SubmitSMSCodeVerificationResponse nopApi_SubmitSMSCodeVerificationResponse;
        public NopApi_SubmitSMSCodeVerificationResponse NopApi_SubmitSMSCodeVerificationResponse
        {
            get => nopApi_SubmitSMSCodeVerificationResponse;
            set
            {
                if (Object.Equals(nopApi_SubmitSMSCodeVerificationResponse, value))
                    return;
                nopApi_SubmitSMSCodeVerificationResponse = value;
                RaisePropertyChanged();
            }
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            countDown = countDown - 1;
            TimeSpan t = TimeSpan.FromSeconds(countDown);
            string answer = string.Format("{0:D2}h:{1:D2}m:{2:D2}s:{3:D3}ms",
                    t.Hours,
                    t.Minutes,
                    t.Seconds,
                    t.Milliseconds);
            TimerValue = answer;
            // The count reaches zero only after 120 ticks, about two minutes. For example, the
            // first tick takes 120 to 119 and shows 00h:01m:59s:000ms.
            if (countDown == 0)
            {
                aTimer.Stop();
                // Popping the page is navigation work, so it is marshalled to the main thread from
                // the timer thread.
                Device.InvokeOnMainThreadAsync(() =>
                {
                    BackCommand.Execute(null);
                });
            }

        }

        /// <summary>
        /// Each read of this property builds a new Command around the same submit logic.
        /// </summary>
        public Xamarin.Forms.Command VerifyOTPCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    // Username is filled from Email, and Code is the current OTP text bound from
                    // the page.
                    NopApi_SubmitSMSCodeVerificationRequest nopApi_SubmitSMSCodeVerificationRequest = new NopApi_SubmitSMSCodeVerificationRequest
                    {
                        CustomerId = NopApi_RegisterResponse.CustomerID,
                        SelectedCountryTwoLetterIsoCode = NopApi_RegisterResponse.SelectedCountryTwoLetterIsoCode,
                        PhoneNumber = NopApi_RegisterResponse.PhoneNumber,
                        WaitingTimeForNextResendCodeRequestInSeconds = 200,
                        Code = OTP,
                        FirstName = NopApi_RegisterResponse.FirstName,
                        LastName = NopApi_RegisterResponse.LastName,
                        Email = NopApi_RegisterResponse.Email,
                        Password = NopApi_RegisterResponse.Password,
                        Username = NopApi_RegisterResponse.Email
                    };

                    NopApi_SubmitSMSCodeVerificationResponse = await nopAuthService.NopApi_SubmitSMSCodeVerification(nopApi_SubmitSMSCodeVerificationRequest);
                    // Comparing with true treats a null response as a failure.
                    if (NopApi_SubmitSMSCodeVerificationResponse?.IsSuccess == true)
                    {
                        // Stopping the timer first keeps the countdown from popping a page after
                        // the navigation switch.
                        aTimer?.Stop();
                        aTimer?.Dispose();
                        // The customer id and GUID are saved before the stack switch, so they are
                        // already in settings when the main stack loads.
                        _settingsService.NopCustomerId = NopApi_RegisterResponse.CustomerID;
                        _settingsService.NopCustomerGuid = NopApi_RegisterResponse.CustomerGUID;
                        _navigationService.SwitchNavigation(ENavigationStacks.Main, this);
                    } 
                    else
                    {
                        await this.CoreMethods.DisplayAlert("Thông Báo", "Có Lỗi Đã Xảy Ra, Vui Lòng Thử Lại!", "Đồng Ý");
                    }

                });
            }

        }

        /// <summary>
        /// Init calls this when there is no data and the timer calls it at zero. It pops the
        /// current page model.
        /// </summary>
        public Xamarin.Forms.Command BackCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    await this.CoreMethods.PopPageModel();
                });
            }

        }

    }
}
