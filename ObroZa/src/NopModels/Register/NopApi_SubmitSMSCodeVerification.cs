namespace ObroZa.NopModels.Register
{
    /// <summary>
    /// The code sent after registration, with the customer it was sent to.
    /// </summary>
    public class NopApi_SubmitSMSCodeVerificationRequest
    {
        public int CustomerId { get; set; }
        public string SelectedCountryTwoLetterIsoCode { get; set; }
        public string PhoneNumber { get; set; }
        public int WaitingTimeForNextResendCodeRequestInSeconds { get; set; }
        public string Code { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
    }

    public class NopApi_SubmitSMSCodeVerificationResponse
    {
        public bool IsSuccess { get; set; }
    }
}
