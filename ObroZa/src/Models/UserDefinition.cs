namespace ObroZa.Models
{
    /// <summary>
    /// The signed-in user, as the user-data route returns it.
    /// </summary>
    public class UserDefinition
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string MobilePhoneNumber { get; set; }
        public string MobilePhone { get; set; }
        public int TenantId { get; set; }
        public bool IsDevice { get; set; }
        public bool IsAdmin { get; set; }
        public bool EmailVerified { get; set; }
        public bool MobilePhoneVerified { get; set; }
        public bool IsActive { get; set; }
    }
}
