/*
 * Holds one tag a user put on a piece of content, with the content, product, user and tenant ids
 * and names, a free note, and a time stamp kept as text rather than as a date.
 */
namespace ObroZa.Models
{
    public class ContentTag
    {
        public string Id { get; set; }
        public int ContentId { get; set; }
        public string ContentName { get; set; }
        public int ProductId { get; set; }
        public int TenantId { get; set; }
        public int UserId { get; set; }
        public string ProductName { get; set; }
        public string UserName { get; set; }
        public string TagName { get; set; }
        public string TagTimeStamp { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// The tag list's search matches this text.
        /// </summary>
        public override string ToString() => TagName ?? string.Empty;
    }
}
