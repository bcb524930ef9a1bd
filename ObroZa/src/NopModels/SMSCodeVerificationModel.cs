/*
 * State for an SMS code step: phone and country, entered code, resend wait in seconds, customer id
 * and form action name.
 */
namespace ObroZa.NopModels
{
    public class SMSCodeVerificationModel
    {
        public string PhoneNumber { get; set; }

        public string SelectedCountryTwoLetterIsoCode { get; set; }

        public string Code { get; set; }

        public int WaitingTimeForNextResendCodeRequestInSeconds { get; set; }

        public int CustomerId { get; set; }

        public string FormActionName { get; set; }
    }
}
