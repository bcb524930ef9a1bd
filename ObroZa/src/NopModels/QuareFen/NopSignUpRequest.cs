/*
 * Sign-up request carrying a customer's Guid, display name and email.
 */
using System;

namespace ObroZa.NopModels.QuareFen
{
    public class NopSignUpRequest
    {
        public Guid NopGuid { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
    }
}
