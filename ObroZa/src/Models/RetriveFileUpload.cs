/*
 * A one-field model holding an integer EntityId, which reads 0 when unset.
 */
namespace ObroZa.Models
{
    public class RetriveFileUpload
    {
        public int EntityId { get; set; }
    }

  
}
