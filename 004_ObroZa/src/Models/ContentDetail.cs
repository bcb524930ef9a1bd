namespace ObroZa.Models
{
    /// <summary>
    /// Content entry as referenced by a product. Id is nullable, unlike the other integer keys.
    /// </summary>
    public class ContentDetail
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public int ContentKey { get; set; }
        public int? Id { get; set; }
        public int ExamId { get; set; }
        public int ActivationId { get; set; }
    }
}
