/*
 * Holds one file path along with status flags, content identifiers and progress values for that
 * file. The name, extension and type are computed from FilePath each time they are read, so they
 * follow any change to the path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using PropertyChanged;

namespace ObroZa.Models
{
    public class PickedFile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public string FilePath { get; set; }
        public string FileName => Path.GetFileName(FilePath);
        public string FileNameWithoutExtension => Path.GetFileNameWithoutExtension(FilePath);
        /// <summary>
        /// Lowercased so lookups in kFormatMap match whatever the case of the path; this throws if
        /// FilePath is null, because GetExtension then returns null.
        /// </summary>
        public string Extension => Path.GetExtension(FilePath).ToLower();

        Dictionary<string, string> kFormatMap = new Dictionary<string, string>
        {
            {".svg","vnd.ilcrc"},
        };

        /// <summary>
        /// Extensions not in the map fall back to image/jpeg. For photo.PNG, Extension is .png,
        /// which is absent from the map, so the result is image/jpeg.
        /// </summary>
        public string FileType
        {
            get
            {
                if (kFormatMap.TryGetValue(Extension, out var t))
                    return t;
                else
                    return "image/jpeg";
            }
        }
  
        public bool IsRunning { get; set; }
        public bool Encrypted { get; set; }
        public bool HasError { get; set; }
        public string Message { get; set; }
        public string SuccessColor { get; set; }

        public bool Deleted { get; set; }
        public bool Published { get; set; }
        public bool Uploaded { get; set; }

        public int ContentId { get; set; }
        public int ContentKey { get; set; }
        public string ContentName { get; set; }

        public short Revision { get; set; }

        public float Progress { get; set; }
        public string ProgressText { get; set; }
    }
}
