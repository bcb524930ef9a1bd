/*
 * Declares an asynchronous call that yields a picked video file as a string.
 */
using System.Threading.Tasks;

namespace ObroZa.FormsVideoLibrary
{
    public interface IVideoPicker
    {
        Task<string> GetVideoFileAsync();
    }
}
