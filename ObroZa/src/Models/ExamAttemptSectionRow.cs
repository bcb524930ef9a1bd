/*
 * Declares a memberless type used as ExamAttempts.ExamAttemptSection's element.
 */
namespace ObroZa.Models
{
    public class ExamAttemptSectionRow
    {
    }
}
