namespace ObroZa.Models
{
    /// <summary>
    /// A live stream server's answer to a play-token request; each server kind names the token its own way.
    /// </summary>
    public class TokenResponse
    {
        public string token { get; set; }
        public string tokenId { get; set; }
        public string DRMToken { get; set; }
    }
}
