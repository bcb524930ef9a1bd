/*
 * Request for verifying a phone number after registration: customer id, country ISO code and
 * number.
 */
namespace ObroZa.NopModels.Register
{
    public class NopApi_PhoneNumberVerificationAfterRegistrationRequest
    {
        public int customerid { get; set; }
        public string selectedcountrytwoletterisocode { get; set; }
        public string phonenumber { get; set; }
    }
}
