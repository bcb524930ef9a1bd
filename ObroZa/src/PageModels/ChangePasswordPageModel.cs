/*
 * Drives a change-password form. Init gives the view a fresh ChangePassword object to fill. The
 * submit command sends that object with the stored access token to the identity service, shows the
 * outcome in an alert and, on success, returns to the root page. IsRunning brackets the request so
 * the view can reflect that a call is in flight.
 */
using System;
using System.Net.Http;
using FreshMvvm;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services.Identity;
using ObroZa.Services.Navigation;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class ChangePasswordPageModel : FreshBasePageModel
    {
        private readonly IIdentityService _identityService;
        private readonly ISettingsService _settingsService;
        private readonly INavigationService _navigationService;
        private bool _isRunning;

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                if (_isRunning == value)
                    return;

                _isRunning = value;
                RaisePropertyChanged(nameof(IsRunning));
            }
        }

        private ChangePassword _changePassword;

        public ChangePassword changePassword
        {
            get => _changePassword;
            set
            {
                if (Equals(_changePassword, value))
                    return;

                _changePassword = value;
                RaisePropertyChanged();
            }
        }


        public override void Init(object initData)
        {
            base.Init(initData);
            // Gives the form bindings a non-null target before the user enters anything.
            changePassword = new ChangePassword();
        }
        public ChangePasswordPageModel(
            IIdentityService identityService,
            ISettingsService settingsService,
            INavigationService navigationService
        )
        {
            _identityService = identityService;
            _settingsService = settingsService;
            _navigationService = navigationService;
        }

        public Command SubmitCommand => new Command(async () =>
        {
            IsRunning = true;
            try
            {
                // The token is read from settings at the moment of submit, not captured when the
                // page opens.
                await
                    _identityService.changePassword(changePassword, _settingsService.AuthAccessToken);
                await CoreMethods.DisplayAlert("Change Password",
                    "Password updated,Please Login with new password", "OK");
                // Passing true animates the pop back to the root page.
                await this.CoreMethods.PopToRoot(true);
            }
            catch (Exception ex)
            {
                // Any exception from the call or the alert shows its message and leaves the user
                // on this page. The return only exits the lambda, and finally still clears
                // IsRunning.
                await CoreMethods.DisplayAlert("Change password Failed",ex.Message, "OK");
                return;
            }
            finally
            {
                IsRunning = false;
            }
            
        });


        public Command CancelCommand => new Command(async () => await CoreMethods.PopToRoot());
    }
}
