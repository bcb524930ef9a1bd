/*
 * Carries a phone number with the country's two-letter ISO code.
 */
namespace ObroZa.NopModels
{
    public class PhoneNumberConfirmationModel
    {
        public string PhoneNumber { get; set; }

        public string SelectedCountryTwoLetterIsoCode { get; set; }
    }
}
