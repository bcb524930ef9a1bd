namespace ObroZa.Models
{
    /// <summary>
    /// Carries the open exam attempt with the product and content it belongs to.
    /// </summary>
    public class ActiveExamDetails
    {
        public ExamAttemptList examAttemptList { get; set; }
        public Product ActiveProduct { get; set; }
        public Content ActiveContent { get; set; }
    }
}
