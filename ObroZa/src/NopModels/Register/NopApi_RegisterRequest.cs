/*
 * Registration request with a name, an email, a password pair and a nested phone confirmation
 * model.
 */
namespace ObroZa.NopModels.Register
{
    public class NopApi_RegisterRequest
    {
        public NopApi_RegisterRequest()
        { 
            // Built here so a fresh instance's phone fields can be set without a null check.
            this.PhoneNumberConfirmation = new PhoneNumberConfirmationModel();
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public PhoneNumberConfirmationModel PhoneNumberConfirmation { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
