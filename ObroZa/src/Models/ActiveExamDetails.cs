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

        /// <summary>
        /// The exam's number of questions, for the exam address; the screens that build these details leave it 0.
        /// </summary>
        public int NoOfQues { get; set; }
    }
}
