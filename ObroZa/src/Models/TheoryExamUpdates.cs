namespace ObroZa.Models
{
    /// <summary>
    /// Clears the answer sheet uploaded for a theory exam.
    /// </summary>
    public class DeleteUploadedFile
    {
        public int ActivationId { get; set; }
        public int ContentId { get; set; }
        public int EStatus { get; set; }
        public string StudentSheet { get; set; }
    }

    /// <summary>
    /// Moves an exam attempt to another status.
    /// </summary>
    public class TheorypaperStatusUpdate
    {
        public int ExamAttemptId { get; set; }
        public int Status { get; set; }
    }
}
