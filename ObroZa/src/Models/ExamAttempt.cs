using System;
using System.Collections.Generic;

namespace ObroZa.Models
{
    /// <summary>
    /// A plain data record with no validation, so nothing here keeps the durations, the times or
    /// the marks consistent with each other.
    /// </summary>
    public class ExamAttempt
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int ExamId { get; set; }
        /// <summary>
        /// Neither list is initialised, so both are null until assigned; check for null before
        /// iterating.
        /// </summary>
        public List<ExamAttemptQuestion> ExamAttemptQuestions { get; set; }
        public List<ExamAttemptSection> ExamAttemptSection { get; set; }
        public int EStatus { get; set; }
        public DateTime StartedAt { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an attempt that has not ended holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime EndedAt { get; set; }
        public int DurationInSeconds { get; set; }
        public int ActivationDetailId { get; set; }
        public float MarksObtained { get; set; }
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
        /// <summary>
        /// Stored as an int, not a bool, so any value other than 0 or 1 passes through unchecked.
        /// </summary>
        public int IsActive { get; set; }
        public int TenantId { get; set; }
        public int InsertUserId { get; set; }
        public DateTime InsertDate { get; set; }
        public int UpdateUserId { get; set; }
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// The ends of an attempt that the theory report tells apart (EStatus). 8 is what the product screen
        /// takes as a completed exam and this report as one to show; 7, the other end that lets a new attempt
        /// start, is an attempt whose time ran out.
        /// </summary>
        public enum ExamState
        {
            EXPIRED = 7,
            CANCELLED = 8,
        }
    }
}
