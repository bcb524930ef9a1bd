/*
 * Groups the attempt and section ids, display text, totals and remaining-time values that travel
 * together in a request to go to an exam section.
 */
namespace ObroZa.Models
{
   public class GotoexamRequest
    {
        public int ExamAttemptId { get; set; }

        public int ExamSectionId { get; set; }

        public int ExamAttemptSectionId { get; set; }

        /// <summary>
        /// Sits beside ExamSectionId, so one request can name both the current section and the next
        /// one.
        /// </summary>
        public int NextExamSectionId { get; set; }

        public int ActivationDetailId { get; set; }

        public int ContentId { get; set; }

        public int ActivationId { get; set; }

        public string ExamCode { get; set; }

        public string StudentDisplayName { get; set; }

        public string Instruction { get; set; }

        public string SectionInstruction { get; set; }


        public string TenantName { get; set; }

        public string CourseName { get; set; }

        public int TotalMarks { get; set; }

        public int TotalTime { get; set; }

        /// <summary>
        /// Start and end dates are strings, so any parsing or formatting happens outside this type.
        /// </summary>
        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// A float here, while ExamAttempts holds marks as a double.
        /// </summary>
        public float MarksObtained { get; set; }

        public int DurationRemain { get; set; }

        public int TimeRemainInMins { get; set; }

        public int TimeTaken { get; set; }

        public bool IsSectionTimeFinished { get; set; }
    }
}
