/*
 * Holds a customer's numeric id, guid as text, username and email.
 */
namespace ObroZa.NopModels
{
    public class NopCustomerInfo
    {
        public int Id { get; set; }
        public string CustomerGuid { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
    }
}
