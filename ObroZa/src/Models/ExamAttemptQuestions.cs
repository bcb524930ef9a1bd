/*
 * Describes one question inside an exam attempt as a flat record. It holds the question's own
 * answer state alongside copied fields from its parent attempt, named with the ExamAttempt prefix,
 * and from the exam question, named with the ExamQuestion prefix. Lists of these records hang off
 * ExamAttempts.ExamAttemptQuestions, while each record also names its attempt by ExamAttemptId.
 */
using System;

namespace ObroZa.Models
{
    public class ExamAttemptQuestions
    {
        public int Id { get; set; }
        
        /// <summary>
        /// This is the id of the owning attempt, and the ExamAttempt-prefixed fields below repeat
        /// that attempt's values on this record.
        /// </summary>
        public int ExamAttemptId { get; set; }
        
        public int ExamAttemptSectionId { get; set; }
        
        public int ExamQuestionId { get; set; }
        
        public int EStatus { get; set; }
        
        public int SelectedOptions { get; set; }
        
        /// <summary>
        /// Held as a double, matching MarksObtained on ExamAttempts, whereas
        /// ExamAttemptMarksObtained further down is a float.
        /// </summary>
        public double MarksObtained { get; set; }
        
        public string Comment { get; set; }
        
        /// <summary>
        /// Stored as a float, so a fraction of a second can be kept.
        /// </summary>
        public float TimeTakenInSeconds { get; set; }
        
        /// <summary>
        /// IsActive and the other active flags in this record are ints, not bools.
        /// </summary>
        public int IsActive { get; set; }
        
        public int TenantId { get; set; }

        public int ExamAttemptUserId { get; set; }
        
        public int ExamAttemptExamId { get; set; }
        
        public int ExamAttemptEStatus { get; set; }
        
        public DateTime ExamAttemptStartedAt { get; set; }
        
        public DateTime ExamAttemptEndedAt { get; set; }
        
        /// <summary>
        /// This is a float here, while DurationInSeconds on ExamAttempts is an int, so copying it
        /// back there needs an explicit cast.
        /// </summary>
        public float ExamAttemptDurationInSeconds { get; set; }
        
        public float ExamAttemptMarksObtained { get; set; }
        
        public int ExamAttemptProductId { get; set; }
        
        public int ExamAttemptTeacherId { get; set; }
        
        /// <summary>
        /// Typed string, like the Comment on ExamAttempts, so a text value in the JSON binds to it.
        /// </summary>
        public string ExamAttemptComment { get; set; }
        
        public int ExamAttemptDurationRemainedInSeconds { get; set; }
        
        /// <summary>
        /// Typed string, like the StudentSheet and TeacherSheet on ExamAttempts.
        /// </summary>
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
        /// Fields from here through ExamQuestionTenantId describe the exam question that this
        /// record refers to, rather than the attempt.
        /// </summary>
        public int ExamQuestionExamId { get; set; }
        
        public int ExamQuestionExamSectionId { get; set; }
        
        public int ExamQuestionQuestionId { get; set; }
        
        /// <summary>
        /// The sort order is a double, so a question can be placed between two whole-numbered
        /// positions.
        /// </summary>
        public double ExamQuestionSortOrder { get; set; }
        
        public double ExamQuestionMarks { get; set; }
        
        public int ExamQuestionCourseId { get; set; }
        
        public int ExamQuestionQuestionNumber { get; set; }
        
        public DateTime ExamQuestionInsertDate { get; set; }
        
        public int ExamQuestionInsertUserId { get; set; }
        
        public DateTime ExamQuestionUpdateDate { get; set; }
        
        public int ExamQuestionUpdateUserId { get; set; }
        
        public int ExamQuestionIsActive { get; set; }
        
        public int ExamQuestionTenantId { get; set; }
        
        /// <summary>
        /// These four audit fields belong to this question record itself and are separate from the
        /// prefixed audit fields above.
        /// </summary>
        public int InsertUserId { get; set; }
        
        public DateTime InsertDate { get; set; }
        
        public int UpdateUserId { get; set; }
        
        public DateTime UpdateDate { get; set; }
    }
}
