using System;
using System.Threading.Tasks;

namespace FormsVideoLibrary.WPF
{
    public class VideoPicker : ObroZa.FormsVideoLibrary.IVideoPicker
    {

        public async Task<string> GetVideoFileAsync()
        {
            string fileName;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Multiselect = false;
            // Show open file dialog box            
            Nullable<bool> result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true means a file was
            // chosen; cancel or null returns an empty string.
            if (result == true)
            {
                await Task.Delay(1);
                fileName = dlg.FileName;
            }
            else
            {
                fileName = "";
            }
            return fileName;
        }
    }
}
