/*
 * Holds sign-in form state: the credential and its type, a password or one-time code, captcha,
 * remember-me and register flags, and resend timing. The two constructors differ only in the
 * sign-in path they preset: an OTP code over a phone number, or a password over an email.
 */
using ObroZa.NopModels.Enums;

namespace ObroZa.NopModels
{
    public class SignInModel
    {
        public string Password { get; set; }

        public string OTP { get; set; }

        public bool RememberMe { get; set; }

        public bool DisplayCaptcha { get; set; }

        public CredentialType CredentialType { get; set; }

        public string Credential { get; set; }

        public string SelectedCountryTwoLetterIsoCode { get; set; }

        public bool LoginWithOTPEnabled { get; set; }

        public PasswordType PasswordType { get; set; }

        public int WaitingTimeForNextResendCodeRequestInSeconds { get; set; }

        public string CountryCallingCode { get; set; }

        public bool RegisterMode { get; set; }

        public SignInModel()
        {
            // Every flag starts false and the resend wait at zero, the same values C# gives by
            // default, so only the two enum choices carry meaning.
            this.RememberMe = false;
            this.LoginWithOTPEnabled = false;
            this.PasswordType = PasswordType.OTP;
            this.CredentialType = CredentialType.PhoneNumber;
            this.WaitingTimeForNextResendCodeRequestInSeconds = 0;
            this.DisplayCaptcha = false;
            this.RegisterMode = false;
        }

        public SignInModel(bool withPassword)
        {
            this.RememberMe = false;
            this.LoginWithOTPEnabled = false;
            this.PasswordType = PasswordType.Password;
            this.CredentialType = CredentialType.Email;
            this.WaitingTimeForNextResendCodeRequestInSeconds = 0;
            this.DisplayCaptcha = false;
            this.RegisterMode = false;
        }
    }
}
