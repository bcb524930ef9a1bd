/*
 * Pairs content and activation ids with a status code and a student-sheet string.
 */
namespace ObroZa.Models
{
    public class UpdatefileUpload
    {
        public int ContentId { get; set; }
        public int ActivationId { get; set; }
        public int EStatus { get; set; }
        public string StudentSheet { get; set; }
    }
}
