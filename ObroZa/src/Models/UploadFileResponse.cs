/*
 * A one-field model whose TemporaryFile string stays null until assigned.
 */
namespace ObroZa.Models
{
    public class UploadFileResponse
    {
        public string TemporaryFile { get; set; }
    }
}
