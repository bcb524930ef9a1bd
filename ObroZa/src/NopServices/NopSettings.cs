/*
 * Gathers the store's constant connection values: a database key, a store name, two base URLs with
 * and without www, endpoint paths, and two tenant ids. Each path starts with a slash, so appending
 * one to a base URL needs no separator.
 */
using ObroZa.NopModels.Register;

namespace ObroZa.NopServices
{
    public class NopSettings
    {
        public const string DbKey = "YOUR_DB_KEY";

        public const string NopStoreKey = "Example Store";
        public const string NopStoreUrl = "https://www.examplestore.example";
        public const string NopStoreUrlWithOurWww = "https://examplestore.example";
        public const string NopFirstStep = "/FFPhoneAuthenticationCustomer/NopApi_PhoneNumberConfirmationNextStep";
        public const string NopApi_SendOTP = "/FFPhoneAuthenticationCustomer/NopApi_SendOTP";
        public const string NopApi_SignIn = "/FFPhoneAuthenticationCustomer/NopApi_SignIn";
        public const string NopApi_GenerateToken = "/welsatro/token";
        public const string NopApi_SignUp = "/welsatro/signup";
        public const string NopApi_GetCustomerInfo = "/FFPhoneAuthenticationCustomer/NopApi_GetCustomerByGuid";

        public const string NopApi_Register = "/FFPhoneAuthenticationCustomer/NopApi_RegisterV2";

        public const string NopApi_PhoneNumberVerificationAfterRegistration = "/FFPhoneAuthenticationCustomer/NopApi_PhoneNumberVerificationAfterRegistration";
        public const string NopApi_SubmitSMSCodeVerification = "/FFPhoneAuthenticationCustomer/NopApi_SubmitSMSCodeVerificationV2";
        public const int NopStoreTenantId = 156;
        public const int NopStoreTenantId2 = 53;

        /// <summary>
        /// A static, settable property: one value is shared by all code in the process, and each
        /// assignment replaces it for every reader.
        /// </summary>
        public static NopApi_RegisterRequest RegisterRequest { get; set; }
    }

}
