/*
 * Flattens one exam attempt into a single record. It holds the attempt's own status, timing, marks
 * and grading fields, followed by copies of the related user, exam and product columns under User,
 * Exam and Product prefixes, and finally audit fields. These are plain settable properties with no
 * logic, so every value reads as its type's default until assigned.
 */
using System;

namespace ObroZa.Models
{
    public class TheoryExams
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int ExamId { get; set; }
        public int EStatus { get; set; }
        /// <summary>
        /// StartedAt and EndedAt are non-nullable DateTime, so an attempt that has not ended still
        /// holds a value: DateTime.MinValue unless set.
        /// </summary>
        public DateTime StartedAt { get; set; }
        public DateTime EndedAt { get; set; }
        /// <summary>
        /// DurationInSeconds is a float while DurationRemainedInSeconds is an int, so fractional
        /// seconds survive only in the elapsed duration.
        /// </summary>
        public float DurationInSeconds { get; set; }
        public int ActivationDetailId { get; set; }
        public float MarksObtained { get; set; }
        public int ProductId { get; set; }
        public int TeacherId { get; set; }
        public string Comment { get; set; }
        public int DurationRemainedInSeconds { get; set; }
        public int AttemptIndex { get; set; }
        public int ActivationId { get; set; }
        public int ContentId { get; set; }
        public int ExamAttemptCount { get; set; }
        /// <summary>
        /// IsActive is an int, not a bool, like ExamIsActive and ProductIsActive, so any integer
        /// can be stored in it.
        /// </summary>
        public int IsActive { get; set; }
        public int TenantId { get; set; }
        public string UserUsername { get; set; }
        public string UserDisplayName { get; set; }
        public string UserEmail { get; set; }
        public string UserMobilePhoneNumber { get; set; }
        public string ExamCode { get; set; }
        public string ExamName { get; set; }
        public int ExamEExamType { get; set; }
        public string ExamInstruction { get; set; }
        /// <summary>
        /// Negative and maximum marks are double while MarksObtained is a float, so comparing them
        /// widens the float to double first.
        /// </summary>
        public double ExamNegativeMarks { get; set; }
        public double ExamMaxMarks { get; set; }
        public int ExamENavigation { get; set; }
        public int ExamDurationInSeconds { get; set; }
        public int ExamPublicKey { get; set; }
        public bool ExamDisableEdit { get; set; }
        /// <summary>
        /// The question paper and model answer files are held as plain strings, and nothing here
        /// checks their form.
        /// </summary>
        public string ExamQuestionPaperFile { get; set; }
        public string ExamModelAnswerFile { get; set; }
        public DateTime ExamInsertDate { get; set; }
        public int ExamInsertUserId { get; set; }
        public DateTime ExamUpdateDate { get; set; }
        public int ExamUpdateUserId { get; set; }
        public int ExamIsActive { get; set; }
        public int ExamTenantId { get; set; }
        public int ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductTitle { get; set; }
        public string ProductShortDescription { get; set; }
        public string ProductLongDescription { get; set; }
        public int ProductSortOrder { get; set; }
        public string ProductImageUrl { get; set; }
        public bool ProductHasTranscript { get; set; }
        public int ProductUserId { get; set; }
        public int ProductOpens { get; set; }
        public double ProductWatchTime { get; set; }
        public int ProductValidityInDays { get; set; }
        public int ProductEOpens { get; set; }
        public int ProductEWatchTime { get; set; }
        public int ProductEValidity { get; set; }
        public int ProductUpdateFrequencyInDays { get; set; }
        public bool ProductAllowSecondScreen { get; set; }
        public string ProductContactName { get; set; }
        public string ProductContactDescription { get; set; }
        public string ProductContactEmail { get; set; }
        /// <summary>
        /// ProductContactMobile is an int, so it holds at most int.MaxValue, 2147483647, and keeps
        /// no leading zeros.
        /// </summary>
        public int ProductContactMobile { get; set; }
        public string ProductSupportInfo { get; set; }
        public double ProductTotalAllowedDuration { get; set; }
        public string ProductAllowedDevices { get; set; }
        public double ProductSize { get; set; }
        public float ProductTotalDuration { get; set; }
        public DateTime ProductInsertDate { get; set; }
        public int ProductInsertUserId { get; set; }
        public DateTime ProductUpdateDate { get; set; }
        public int ProductUpdateUserId { get; set; }
        public int ProductIsActive { get; set; }
        public int ProductTenantId { get; set; }
        /// <summary>
        /// These are audit fields for the attempt record itself, separate from the Exam- and
        /// Product-prefixed insert and update fields above.
        /// </summary>
        public int InsertUserId { get; set; }
        public DateTime InsertDate { get; set; }
        public int UpdateUserId { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
