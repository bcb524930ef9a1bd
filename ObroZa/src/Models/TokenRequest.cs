namespace ObroZa.Models
{
    /// <summary>
    /// Request body of the play-token route for a live stream.
    /// </summary>
    public class TokenRequest
    {
        public string StreamId { get; set; }
    }
}
