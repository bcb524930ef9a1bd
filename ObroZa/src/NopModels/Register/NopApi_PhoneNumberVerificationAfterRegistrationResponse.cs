/*
 * Reply to post-registration phone verification: success, message, the echoed customer id, country
 * and number, seconds before a code can be resent, and a form action name.
 */
namespace ObroZa.NopModels.Register
{
    public class NopApi_PhoneNumberVerificationAfterRegistrationResponse
    {
        public bool success { get; set; }
        public string message { get; set; }
        public int customerid { get; set; }
        public string selectedcountrytwoletterisocode { get; set; }
        public string phonenumber { get; set; }
        public int waitingtimefornextresendcoderequestinseconds { get; set; }
        public string formactionname { get; set; }
    }
}
