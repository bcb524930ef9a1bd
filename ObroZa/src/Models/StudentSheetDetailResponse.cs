/*
 * Wraps a StudentSheetDetail with loosely typed Localizations and Error members in one response
 * envelope.
 */
namespace ObroZa.Models
{
    public class StudentSheetDetailResponse
    {
        public StudentSheetDetail Entity { get; set; }
        public dynamic Localizations { get; set; }
        public dynamic Error { get; set; }
    }

    public class StudentSheetDetail
    {
        public string StudentSheet { get; set; }
    }
}
