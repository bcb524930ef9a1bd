/*
 * Declares an async lookup of a file's cache path in a folder.
 */
using System.Threading.Tasks;

namespace ObroZa.Interfaces
{
    public interface ICrossFileSystem
    {
        Task<string> getCacheFilePath(string FileName, string Folder);
    }
}
