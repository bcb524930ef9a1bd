namespace ObroZa.Models
{
    /// <summary>
    /// Holds what playback needs. Nothing here sets or checks the members, so any of them may be
    /// null.
    /// </summary>
    public class PlayMembers
    {
        public string filePath { get; set; }
        public Product product { get; set; }
        public Content content { get; set; }
        public ProductRetrive productRetrive { get; set; }
        public UserDefinition userDefinition { get; set; }

        /// <summary>
        /// A message that keeps the PDF viewer from opening the content; nothing in these files sets it.
        /// </summary>
        public string param1 { get; set; }
    }
}
