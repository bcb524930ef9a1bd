/*
 * Carries a user id together with an email verification code and an SMS verification code.
 */
namespace ObroZa.Models
{ public class ResendOtp { public int UserId { get; set; }
      public string EmailVerificationCode { get; set; }
        public string SMSVerificationCode { get; set; } } }
