/*
 * Holds one section of an exam attempt, along with values copied from its parent attempt, from the
 * section definition and from the exam. It has only settable properties and no logic. ExamAttempt
 * keeps a list of these in its ExamAttemptSection property. Nothing in either class keeps the
 * prefixed copies in step with the parent, so whoever fills a record must set them consistently.
 */
using System;

namespace ObroZa.Models
{
    public class ExamAttemptSection
    {
        public int Id { get; set; }
        /// <summary>
        /// This is the only link back to the parent, and it should match ExamAttempt.Id.
        /// </summary>
        public int ExamAttemptId { get; set; }
        public int ExamSectionId { get; set; }
        public int ExamId { get; set; }
        public DateTime StartedAt { get; set; }
        public DateTime EndedAt { get; set; }
        public int TimeTakenInSeconds { get; set; }
        public float MarksObtained { get; set; }
        /// <summary>
        /// This is the section's own status, kept apart from the attempt status in
        /// ExamAttemptEStatus.
        /// </summary>
        public int EStatus { get; set; }
        /// <summary>
        /// The properties from here through ExamAttemptTenantId repeat most of ExamAttempt's scalar
        /// fields under an ExamAttempt prefix. ActivationDetailId, ActivationId, ContentId and
        /// ExamAttemptCount have no copy here.
        /// </summary>
        public int ExamAttemptUserId { get; set; }
        public int ExamAttemptExamId { get; set; }
        /// <summary>
        /// This copies ExamAttempt.EStatus, so the ExamState values apply: 7 is an expired attempt
        /// and 8 is one the theory report shows.
        /// </summary>
        public int ExamAttemptEStatus { get; set; }
        public DateTime ExamAttemptStartedAt { get; set; }
        public DateTime ExamAttemptEndedAt { get; set; }
        public int ExamAttemptDurationInSeconds { get; set; }
        public float ExamAttemptMarksObtained { get; set; }
        public int ExamAttemptProductId { get; set; }
        public int ExamAttemptTeacherId { get; set; }
        public string ExamAttemptComment { get; set; }
        public int ExamAttemptDurationRemainedInSeconds { get; set; }
        public string ExamAttemptStudentSheet { get; set; }
        public string ExamAttemptTeacherSheet { get; set; }
        public string ExamAttemptComments { get; set; }
        public int ExamAttemptAttemptIndex { get; set; }
        public DateTime ExamAttemptInsertDate { get; set; }
        public int ExamAttemptInsertUserId { get; set; }
        public DateTime ExamAttemptUpdateDate { get; set; }
        public int ExamAttemptUpdateUserId { get; set; }
        public int ExamAttemptIsActive { get; set; }
        public int ExamAttemptTenantId { get; set; }
        /// <summary>
        /// Only the section's update date and user are nullable. An unset ExamAttemptUpdateDate
        /// defaults to DateTime.MinValue, while ExamSectionUpdateDate stays null.
        /// </summary>
        public int ExamSectionExamId { get; set; }
        public string ExamSectionName { get; set; }
        public string ExamSectionInstruction { get; set; }
        public int ExamSectionTotalNumberOfQuestions { get; set; }
        public int ExamSectionMandatoryQuestions { get; set; }
        public double ExamSectionMaxMarks { get; set; }
        public int ExamSectionDuration { get; set; }
        public bool ExamSectionIsTimed { get; set; }
        public double ExamSectionSortOrder { get; set; }
        public int ExamSectionParentId { get; set; }
        public string ExamSectionNote { get; set; }
        public int ExamSectionESectionPrefix { get; set; }
        public int ExamSectionEQuestionPrefix { get; set; }
        public DateTime ExamSectionInsertDate { get; set; }
        public int ExamSectionInsertUserId { get; set; }
        public DateTime? ExamSectionUpdateDate { get; set; }
        public int? ExamSectionUpdateUserId { get; set; }
        public int ExamSectionIsActive { get; set; }
        public int ExamSectionTenantId { get; set; }
        /// <summary>
        /// The exam-level copies start here. Nothing in the code ties ExamId, ExamAttemptExamId and
        /// ExamSectionExamId to one another.
        /// </summary>
        public string ExamCode { get; set; }
        public string ExamName { get; set; }
        public int ExamSearchTags { get; set; }
        public int ExamEExamType { get; set; }
        public string ExamInstruction { get; set; }
        public float ExamNegativeMarks { get; set; }
        public double ExamMaxMarks { get; set; }
        public int ExamENavigation { get; set; }
        public int ExamDurationInSeconds { get; set; }
        public string ExamPublicKey { get; set; }
        public bool ExamDisableEdit { get; set; }
        public string ExamQuestionPaperFile { get; set; }
        public string ExamModelAnswerFile { get; set; }
        public DateTime ExamInsertDate { get; set; }
        public int ExamInsertUserId { get; set; }
        public DateTime ExamUpdateDate { get; set; }
        public int ExamUpdateUserId { get; set; }
        public int ExamIsActive { get; set; }
        public int ExamTenantId { get; set; }
    }
}
