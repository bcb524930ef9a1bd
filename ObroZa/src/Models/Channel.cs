namespace ObroZa.Models
{
    /// <summary>
    /// A shop channel; the shop's pages are opened for one channel at a time.
    /// </summary>
    public class Channel
    {
        public int ChannelId { get; set; }
    }
}
