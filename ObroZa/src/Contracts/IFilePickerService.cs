/*
 * Declares async pickers that return one file, several files, or the files of a folder, plus one
 * that returns a folder path; the folder-files call defaults to Recursive true and MaxFiles 100.
 */
using ObroZa.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObroZa.Contracts
{
    public interface IFilePickerService
    {
        Task<PickedFile> GetFileAsync();

        Task<List<PickedFile>> GetFilesAsync();

        Task<List<PickedFile>> GetFilesFromFolderAsync(bool Recursive = true, int MaxFiles = 100);

        Task<string> GetFolderAsync();
    }
}
