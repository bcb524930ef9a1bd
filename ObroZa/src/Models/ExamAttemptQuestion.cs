using System;
using System.ComponentModel;
using PropertyChanged;
using Newtonsoft.Json;

/// <summary>
/// <para>this class is stores content exam attemp question</para>
/// </summary>
namespace ObroZa.Models
{
    /// <summary>
    /// This holds one question within an exam attempt, together with flattened copies of the
    /// attempt's fields (the ExamAttempt prefix) and the exam question's fields (the ExamQuestion
    /// prefix). Because the class implements INotifyPropertyChanged, PropertyChanged.Fody weaves
    /// change notices into every auto-property setter. A setter raises the notice only when the
    /// value actually changes. AlsoNotifyFor on MarksObtained and ExamQuestionMarks also raises a
    /// notice named "Marks" when either one changes.
    /// </summary>
    public class ExamAttemptQuestion : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the question id in exam attempt.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt identifier.
        /// </summary>
        /// <value>The exam attempt identifier.</value>
        public int ExamAttemptId { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt section identifier.
        /// </summary>
        /// <value>The exam attempt section identifier.</value>
        public int ExamAttemptSectionId { get; set; }

        /// <summary>
        /// Gets or sets the exam question identifier.
        /// </summary>
        /// <value>The exam question identifier.</value>
        public int ExamQuestionId { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public int EStatus { get; set; }

        /// <summary>
        /// Gets or sets the answer status.
        /// </summary>
        /// <value>The answer status.</value>
        public int AnswerStatus { get; set; }

        /// <summary>
        /// Gets or sets the selected options.
        /// </summary>
        /// <value>The selected options.</value>
        public int SelectedOptions { get; set; }

        /// <summary>
        /// Gets or sets the correct option.
        /// </summary>
        /// <value>The correct option.</value>
        public int CorrectOption { get; set; }

        /// <summary>
        /// Gets or sets the marks obtained.
        /// </summary>
        /// <value>The marks obtained.</value>
        [AlsoNotifyFor("Marks")]
        public float MarksObtained { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the time taken in seconds.
        /// </summary>
        /// <value>The time taken in seconds.</value>
        public int TimeTakenInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the is active.
        /// </summary>
        /// <value>The is active.</value>
        public int IsActive { get; set; }

        /// <summary>
        /// Gets or sets the tenant identifier.
        /// </summary>
        /// <value>The tenant identifier.</value>
        public int TenantId { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt user identifier.
        /// </summary>
        /// <value>The exam attempt user identifier.</value>
        public int ExamAttemptUserId { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt exam identifier.
        /// </summary>
        /// <value>The exam attempt exam identifier.</value>
        public int ExamAttemptExamId { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt eStatus.
        /// </summary>
        /// <value>The exam attempt eStatus.</value>
        public int ExamAttemptEStatus { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt started at.
        /// </summary>
        /// <value>The exam attempt started at.</value>
        public DateTime ExamAttemptStartedAt { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt ended at.
        /// </summary>
        /// <value>The exam attempt ended at.</value>
        public DateTime ExamAttemptEndedAt { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt duration in seconds.
        /// </summary>
        /// <value>The exam attempt duration in seconds.</value>
        public int ExamAttemptDurationInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt marks obtained.
        /// </summary>
        /// <value>The exam attempt marks obtained.</value>
        public float ExamAttemptMarksObtained { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt product identifier.
        /// </summary>
        /// <value>The exam attempt product identifier.</value>
        public int ExamAttemptProductId { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt teacher identifier.
        /// </summary>
        /// <value>The exam attempt teacher identifier.</value>
        public int ExamAttemptTeacherId { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt comment.
        /// </summary>
        /// <value>The exam attempt comment.</value>
        public string ExamAttemptComment { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt duration remained in seconds.
        /// </summary>
        /// <value>The exam attempt duration remained in seconds.</value>
        public int ExamAttemptDurationRemainedInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt student sheet.
        /// </summary>
        /// <value>The exam attempt student sheet.</value>
        public string ExamAttemptStudentSheet { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt teacher sheet.
        /// </summary>
        /// <value>The exam attempt teacher sheet.</value>
        public string ExamAttemptTeacherSheet { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt comments.
        /// </summary>
        /// <value>The exam attempt comments.</value>
        public string ExamAttemptComments { get; set; }

        /// <summary>
        /// Gets or sets the attempt index.
        /// </summary>
        /// <value>The attempt index.</value>
        public int ExamAttemptAttemptIndex { get; set; }

        /// <summary>
        /// If this is never assigned, it keeps the default DateTime value rather than null, because
        /// DateTime is a value type. Code that checks whether the date was set must compare against
        /// that default.
        /// </summary>
        public DateTime ExamAttemptInsertDate { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt insert user identifier.
        /// </summary>
        /// <value>The exam attempt insert user identifier.</value>
        public int ExamAttemptInsertUserId { get; set; }

        /// <summary>
        /// Like the insert date, this defaults to the default DateTime value when never assigned.
        /// It cannot be null.
        /// </summary>
        public DateTime ExamAttemptUpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt update user identifier.
        /// </summary>
        /// <value>The exam attempt update user identifier.</value>
        public int ExamAttemptUpdateUserId { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt is active.
        /// </summary>
        /// <value>The exam attempt is active.</value>
        public int ExamAttemptIsActive { get; set; }

        /// <summary>
        /// Gets or sets the exam attempt tenant identifier.
        /// </summary>
        /// <value>The exam attempt tenant identifier.</value>
        public int ExamAttemptTenantId { get; set; }

        /// <summary>
        /// Gets or sets the exam question exam identifier.
        /// </summary>
        /// <value>The exam question exam identifier.</value>
        public int ExamQuestionExamId { get; set; }

        /// <summary>
        /// Gets or sets the exam question exam section identifier.
        /// </summary>
        /// <value>The exam question exam section identifier.</value>
        public int ExamQuestionExamSectionId { get; set; }

        /// <summary>
        /// Gets or sets the exam question question identifier.
        /// </summary>
        /// <value>The exam question question identifier.</value>
        public int ExamQuestionQuestionId { get; set; }

        /// <summary>
        /// Gets or sets the exam question sort order.
        /// </summary>
        /// <value>The exam question sort order.</value>
        public double ExamQuestionSortOrder { get; set; }

        /// <summary>
        /// Gets or sets the exam question marks.
        /// </summary>
        /// <value>The exam question marks.</value>
        [AlsoNotifyFor("Marks")]
        public double ExamQuestionMarks { get; set; }

        /// <summary>
        /// The marks obtained out of the question's marks.
        /// </summary>
        public string Marks => MarksObtained + "/" + ExamQuestionMarks;

        /// <summary>
        /// Gets or sets the exam question course identifier.
        /// </summary>
        /// <value>The exam question course identifier.</value>
        public int ExamQuestionCourseId { get; set; }

        /// <summary>
        /// Gets or sets the exam question question number.
        /// </summary>
        /// <value>The exam question question number.</value>
        public int ExamQuestionQuestionNumber { get; set; }

        /// <summary>
        /// This is a value type, so when it is unset it holds the default DateTime value rather
        /// than null.
        /// </summary>
        public DateTime ExamQuestionInsertDate { get; set; }

        /// <summary>
        /// Gets or sets the exam question insert user identifier.
        /// </summary>
        /// <value>The exam question insert user identifier.</value>
        public int ExamQuestionInsertUserId { get; set; }

        /// <summary>
        /// When this is unset it holds the default DateTime value. An empty update date shows up as
        /// that value, not as null.
        /// </summary>
        public DateTime ExamQuestionUpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the exam question update user identifier.
        /// </summary>
        /// <value>The exam question update user identifier.</value>
        public int ExamQuestionUpdateUserId { get; set; }

        /// <summary>
        /// Gets or sets the exam question is active.
        /// </summary>
        /// <value>The exam question is active.</value>
        public int ExamQuestionIsActive { get; set; }

        /// <summary>
        /// Gets or sets the exam question tenant identifier.
        /// </summary>
        /// <value>The exam question tenant identifier.</value>
        public int ExamQuestionTenantId { get; set; }

        /// <summary>
        /// Gets or sets the insert user identifier.
        /// </summary>
        /// <value>The insert user identifier.</value>
        public int InsertUserId { get; set; }

        /// <summary>
        /// Gets or sets the insert date.
        /// </summary>
        /// <value>The insert date.</value>
        public DateTime InsertDate { get; set; }

        /// <summary>
        /// Gets or sets the update user identifier.
        /// </summary>
        /// <value>The update user identifier.</value>
        public int UpdateUserId { get; set; }

        /// <summary>
        /// Gets or sets the update date.
        /// </summary>
        /// <value>The update date.</value>
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; set; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status
        {
            // This is a read-only value derived from EStatus. Fody raises a change notice for
            // Status whenever EStatus is set, so bindings refresh without any explicit call.
            // Moving the logic out of the getter would break that link.
            get
            {
                // EStatus is a plain int cast to ExamAttemptStatusEnum on each comparison. A new
                // enum member needs its own branch here, or it falls through to the empty string.
                // The order of the checks does not matter because each tests a distinct member.
                if ((ExamAttemptStatusEnum)EStatus == ExamAttemptStatusEnum.Started)
                {
                    // The displayed text comes from DatabaseTranslator and is not built here, so
                    // the wording can change without touching this class.
                    return DatabaseTranslator.ExamAttemptStatus_Started;
                }
                else if ((ExamAttemptStatusEnum)EStatus == ExamAttemptStatusEnum.Ended)
                {
                    // The Ended branch is reached only when EStatus casts exactly to
                    // ExamAttemptStatusEnum.Ended.
                    return DatabaseTranslator.ExamAttemptStatus_Ended;
                }
                else if ((ExamAttemptStatusEnum)EStatus == ExamAttemptStatusEnum.Initial)
                {
                    // Initial is checked last but is still a separate member. Any other value
                    // skips to the empty string below.
                    return DatabaseTranslator.ExamAttemptStatus_Initial;
                }
                // Any EStatus value that no branch matches returns an empty string rather than
                // throwing. This includes values outside the enum, since casting an int to an enum
                // never fails. Bindings then show a blank status.
                return "";
            }
        }

        /// <summary>
        /// Gets the comment status.
        /// </summary>
        /// <value>The comment status.</value>
        public string CommentStatus
        {
            // This is computed on every read and never stored. PropertyChanged.Fody sees that this
            // getter reads Comment and raises a change notice for CommentStatus whenever Comment
            // changes. That works only while the value is derived from Comment inside this getter.
            get
            {
                // A null Comment and an empty Comment are treated the same. A comment made only of
                // whitespace is not empty, so it is returned as is instead of the fallback text.
                if (string.IsNullOrEmpty(Comment))
                {
                    // The fallback text is used when no comment has been entered, so the screen
                    // never shows an empty comment field.
                    return DatabaseTranslator.Comment_Available;
                }
                // A non-empty comment is returned unchanged, with no trimming or translation.
                return Comment;
            }
        }

        #region общие свойства
        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        /// <value>The property changed.</value>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

namespace ObroZa.Models
{
    public enum ExamAttemptStatusEnum
    {
        Initial = 0,
        Started = 1,
        Ended = 2
    }

    /// <summary>
    /// Texts shown for an exam attempt's status and comment.
    /// </summary>
    public static class DatabaseTranslator
    {
        public const string ExamAttemptStatus_Initial = "Not started";
        public const string ExamAttemptStatus_Started = "Started";
        public const string ExamAttemptStatus_Ended = "Ended";
        public const string Comment_Available = "No comment";
    }
}
