/*
 * Shapes a phone confirmation reply: a success flag, a message, a named HTML section to update,
 * and the customer's id and guid.
 */
using System;

namespace ObroZa.NopModels
{
    public class UpdateSection
    {
        public string name { get; set; }

        public string html { get; set; }
    }

    public class PhoneNumberConfirmationResponse
    {
        public bool success { get; set; }

        public string message { get; set; }

        public UpdateSection update_section { get; set; }

        public int customerid { get; set; }

        public Guid customerguid { get; set; }

    }
}
