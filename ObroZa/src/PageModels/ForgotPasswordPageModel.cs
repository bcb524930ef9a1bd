/*
 * Backs a forgot-password screen. SubmitCommand passes the bound ForgotPassword model to the
 * identity service and shows an alert with either a check-your-email message or the exception's
 * message, keeping IsRunning true for the whole exchange so the view can show a busy state.
 * TapCommand sends the user to the web reset page instead, and BackToLogin navigates to the login
 * page model.
 */
using FreshMvvm;
using ObroZa.Models;
using ObroZa.Services.Identity;
using ObroZa.Services.Settings;
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using Serenity.Services;

namespace ObroZa.PageModels
{
    public class ForgotPasswordPageModel : FreshBasePageModel
    {
        readonly IIdentityService identityService;
        readonly ISettingsService settingService;
        bool isRunning;
        /// <summary>
        /// Notifies only on a real change, so setting the same flag twice raises no event.
        /// </summary>
        public bool IsRunning { get => isRunning;
            set {
                if (isRunning == value) return;
                isRunning = value;
                RaisePropertyChanged(nameof(IsRunning));
            }
        }
        ForgotPassword forgotPasswordModel;
        public ForgotPassword forgotPassword { get => forgotPasswordModel;
            set {
                if (Equals(forgotPasswordModel, value)) return;
                forgotPasswordModel = value;
                RaisePropertyChanged(nameof(forgotPassword));
            }
        }

        public ForgotPasswordPageModel(IIdentityService identityService, ISettingsService settingService)
        {
            this.identityService = identityService;
            this.settingService = settingService;

            // Starts with a fresh model so the form's bindings have an object to write into before
            // anything is typed.
            forgotPassword = new ForgotPassword();
        }

        /// <summary>
        /// Every platform opens the forgot-password page in the system preferred browser.
        /// </summary>
        public Command TapCommand => new Command(async () =>
        {
            await Browser.OpenAsync("https://portal.example/forgot-password", BrowserLaunchMode.SystemPreferred);
        });
        /// <summary>
        /// Sends the typed e-mail to the identity service's forgot-password route; as with a
        /// password change, a call that returns without throwing counts as sent.
        /// </summary>
        public Command SubmitCommand => new Command(async () =>
        {
            // Set before the try so the finally below clears it on every path, including when the
            // success alert itself throws and the failure alert runs instead.
            IsRunning = true;
            try
            {
                await identityService.forgetPassword(forgotPassword);
                await CoreMethods.DisplayAlert("Forgot Password", "Please check your email to reset your password", "OK");
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Forgot Password Failed", ex.Message, "OK");
            }
            finally
            {
                IsRunning = false;
            }
        });
        /// <summary>
        /// Like the other commands, this property builds a new Command on every read.
        /// </summary>
        public Command BackToLogin => new Command(async () =>
        {
            await CoreMethods.PushPageModel<LoginPageModel>(true);
        });
    }
}
