using System;

namespace ObroZa.NopModels
{
    /// <summary>
    /// Same shape as the phone confirmation response; lowercase names follow the backend's JSON
    /// keys.
    /// </summary>
    public class SignInResponse
    {
        public bool success { get; set; }

        public string message { get; set; }

        public UpdateSection update_section { get; set; }

        public int customerid { get; set; }

        public Guid customerguid { get; set; }

        /// <summary>
        /// The reason of a refusal; none when the sign-in went through.
        /// </summary>
        public string ResponseException { get; set; }
    }
}
