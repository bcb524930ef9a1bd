namespace ObroZa.PageModels.Nop
{
    /// <summary>
    /// Texts of the shop login's dialogs.
    /// </summary>
    public static class LoginPageConstants
    {
        public const string LoginErrorTitle = "Sign in", DialogOkButton = "OK",
            CountryCodeNullError = "Choose the country code of your phone number.", PhoneNumberEmptyError = "Enter your phone number.";
    }
}

namespace ObroZa.NopModels.QuareFen
{
    /// <summary>
    /// How the shop login tells an e-mail from a phone number, and the country codes it sends.
    /// </summary>
    public static class QuareFenConstants
    {
        public const string EmailRegexPattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
        public const string PhoneNumberRegexPattern = @"^\+?[0-9]{6,15}$";
        public const string IndiaTwoLetterIsoCode = "IN", IndiaCountryCallingCode = "91", PakistanTwoLetterIsoCode = "PK";
    }
}

namespace ObroZa.Helpers
{
    public static class InitialData_Instances
    {
        /// <summary>Set once the shop login has the user's data from the server.</summary>
        public static bool IsAuthorisedOnServer { get; set; }
    }
}

namespace ObroZa
{
    /// <summary>
    /// The shop's pages, as the WPF head's shop web view knows them.
    /// </summary>
    public static class Urls
    {
        public const string Shop = "https://account.shop.example/shop", Cart = "https://account.shop.example/shop/cartitem";
    }
}
