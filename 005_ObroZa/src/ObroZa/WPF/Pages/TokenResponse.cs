namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// The streaming server's answer to the chat window's token request for a live stream.
    /// </summary>
    public class TokenResponse
    {
        public string tokenId { get; set; }
    }
}
