/*
 * Holds one query a user asked about a piece of content, with the content, product, user and
 * tenant ids and names, and its time stamp kept as text.
 */
namespace ObroZa.Models
{
    public class ContentQuery
    {
        public string Id { get; set; }
        public int ContentId { get; set; }
        public string ContentName { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Query { get; set; }
        public int TenantId { get; set; }
        public string QueryTimeStamp { get; set; }
    }
}
