/*
 * Holds one user's attempt at an exam, with its question records and sections as child lists, plus
 * timing, marks, sheets and comments.
 */
using System;
using System.Collections.Generic;



namespace ObroZa.Models
{
    public class ExamAttempts
    {
        public int Id { get; set; }

        public int UserId { get; set; }

        public int ExamId { get; set; }

        /// <summary>
        /// Each child record also carries this attempt's fields under ExamAttempt-prefixed names,
        /// so a change here is not seen there unless copied across.
        /// </summary>
        public List<ExamAttemptQuestions> ExamAttemptQuestions { get; set; }

        public List<ExamAttemptSectionRow> ExamAttemptSection { get; set; }

        public int EStatus { get; set; }

        public DateTime StartedAt { get; set; }

        public DateTime EndedAt { get; set; }

        /// <summary>
        /// Kept as a whole number of seconds, while the copy on ExamAttemptQuestions is a float.
        /// </summary>
        public int DurationInSeconds { get; set; }

        public int ActivationDetailId { get; set; }

        public double MarksObtained { get; set; }

        public int ProductId { get; set; }

        public int TeacherId { get; set; }

        public string Comment { get; set; }

        public int DurationRemainedInSeconds { get; set; }

        public string StudentSheet { get; set; }

        public string TeacherSheet { get; set; }

        public string Comments { get; set; }

        public int AttemptIndex { get; set; }

        public int ActivationId { get; set; }

        public int ContentId { get; set; }

        public int ExamAttemptCount { get; set; }

        public int IsActive { get; set; }

        public int TenantId { get; set; }
    }
}
