/*
 * Lets the user pick PDF files or folders through Windows Forms dialogs and wraps the chosen paths
 * in PickedFile objects. Each method builds and shows its own modal dialog, also awaits a
 * one-millisecond Task.Delay, and maps a cancelled dialog to an empty result rather than null. The
 * multi-file and folder-scan methods drop any file whose name contains "_Acrobat_Protected_", and
 * the folder scan looks only for *.pdf files and caps how many it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
using ObroZa.Contracts;
using ObroZa.Models;

namespace ObroZa.WPF.Services
{
    internal class FilePickerService : IFilePickerService
    {
        public async Task<PickedFile?> GetFileAsync()
        {

            PickedFile obj = new();

            var initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            var open = new OpenFileDialog();

            open.InitialDirectory = initialDirectory;

            // To select single files
            open.Multiselect = false;

            // setting a title
            open.Title = "Select Folder";

            // Only .pdf files are listed here, unlike GetFilesAsync, which sets no filter.
            open.Filter = "pdf (*.pdf)|*.pdf";

            await Task.Delay(1);

            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                obj.FilePath = open.FileName;
            }
            else
            {
                // Cancel still returns an object, so callers test for an empty FilePath rather
                // than null.
                obj.FilePath = "";
            }

            return obj;
        }

        public async Task<List<PickedFile>> GetFilesAsync()
        {
            List<PickedFile> result = new();

            var open = new OpenFileDialog();

            // To select multiple files simultaneously  
            open.Multiselect = true;

            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string[] selectedFiles = open.FileNames;
                // Pairs each full path with its file name so the protected-name test looks only at
                // the name and not at folder names, then projects back to the full path.
                var files = selectedFiles
                    .Select(obj => new { obj, FileName = Path.GetFileName(obj) })
                    .Where(obj => !obj.FileName.Contains("_Acrobat_Protected_"))
                    .Select(obj => obj.obj);
                foreach (string file in files)
                {

                    result.Add(new PickedFile() { FilePath = file });
                }

                await Task.Delay(1);
            }

            return result;
        }

        public async Task<List<PickedFile>> GetFilesFromFolderAsync(bool recursive = true, int limit = 100)
        {
            List<PickedFile> result = new();

            var dialog = new System.Windows.Forms.FolderBrowserDialog()
            {

            };

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                await Task.Delay(1);

                // recursive decides whether subfolders are searched; both branches otherwise apply
                // the same filter and limit.
                if (recursive)
                {
                    // Take runs after the filter, so limit counts kept files: with limit 100 and
                    // 150 PDFs of which 10 are protected, 100 of the remaining 140 are returned.
                    var filepaths = Directory.GetFiles(dialog.SelectedPath, "*.pdf", SearchOption.AllDirectories)
                    .Select(obj => new { obj, FileName = Path.GetFileName(obj) })
                    .Where(obj => !obj.FileName.Contains("_Acrobat_Protected_"))
                    .Select(obj => obj.obj)
                    .Take(limit)
                    .ToList();
                    foreach (string filepath in filepaths)
                    {

                        result.Add(new PickedFile() { FilePath = filepath });
                    }
                }
                else
                {
                    var filepaths = Directory.GetFiles(dialog.SelectedPath, "*.pdf", SearchOption.TopDirectoryOnly)
                       .Select(obj => new { obj, FileName = Path.GetFileName(obj) })
                       .Where(obj => !obj.FileName.Contains("_Acrobat_Protected_"))
                       .Select(obj => obj.obj)
                       .Take(limit)
                       .ToList();
                    foreach (string filepath in filepaths)
                    {

                        result.Add(new PickedFile() { FilePath = filepath });
                    }
                }
            }

            return result;
        }

        public async Task<string?> GetFolderAsync()
        {

            var dialog = new System.Windows.Forms.FolderBrowserDialog()
            {

            };

            // The dialog result is read before the delay; a cancel gives string.Empty, not null.
            var dialogResult = dialog.ShowDialog();

            await Task.Delay(1);
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
                return dialog.SelectedPath;

            return string.Empty;
        }

    }
}
