using System;

namespace ObroZa.NopModels
{
    /// <summary>
    /// Result of checking a code; customerguid must parse as a Guid.
    /// </summary>
    public class SMSCodeVerificationResponse
    {
        public bool success { get; set; }

        public string message { get; set; }

        public UpdateSection update_section { get; set; }

        public int customerid { get; set; }

        public Guid customerguid { get; set; }

        /// <summary>
        /// The reason of a refusal; none when the code was sent.
        /// </summary>
        public string ResponseException { get; set; }

    }
}
