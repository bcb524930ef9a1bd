using MonkeyCache;

namespace ObroZa.Models
{
    /// <summary>
    /// Playable content metadata. DurationInSeconds is a whole number of seconds.
    /// </summary>
    public class ContentInfo
    {
        public string ContentExtension { get; set; }
        public int ContentId { get; set; }
        public int ContentKey { get; set; }
        public long DurationInSeconds { get; set; }
        public int ProductId { get; set; }
        public int ProductCode { get; set; }
        public string ProductName { get; set; }
        public bool IsCorrupted { get; set; }
        public string FileName { get; set; }
        /// <summary>video, audio, pdf or html.</summary>
        public string ContentType { get; set; }
        /// <summary>What the container's file comments say of the user the file was made for.</summary>
        public UserComments UserComments { get; set; }
    }

    public class UserComments
    {
        public long Uid { get; set; }
    }
}
