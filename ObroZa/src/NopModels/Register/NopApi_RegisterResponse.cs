using System;

namespace ObroZa.NopModels.Register
{
    /// <summary>
    /// The customer made by the register route, handed on to the code check after it.
    /// </summary>
    public class NopApi_RegisterResponse
    {
        public int CustomerID { get; set; }
        public Guid CustomerGUID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string PhoneNumber { get; set; }
        public string SelectedCountryTwoLetterIsoCode { get; set; }
    }
}
