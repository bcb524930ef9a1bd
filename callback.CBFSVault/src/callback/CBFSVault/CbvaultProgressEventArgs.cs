/*
 * Reports the progress of one operation. Operation, FileName, Progress, Total and CanStop are
 * read-only to outside code, and Stop is the one value a handler can set.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultProgressEventArgs : EventArgs {
        /// <summary>
        /// Static, so every instance and thread shares the same array.
        /// </summary>
        internal static char[] ScratchChars;
        internal String Charset = null;
        internal Int32 _Operation = 0;
        public int Operation { 
            get { return _Operation; } 
        }
        internal String _FileName = null;
        public string FileName { 
            get { return _FileName; } 
        }
        internal Int32 _Progress = 0;
        public int Progress { 
            get { return _Progress; } 
        }
        internal Int32 _Total = 0;
        public int Total { 
            get { return _Total; } 
        }
        internal Boolean _CanStop = false;
        public bool CanStop { 
            get { return _CanStop; } 
        }
        internal Boolean _Stop = false;
        public bool Stop { 
            get { return _Stop; } 
            set { _Stop = value; } 
        }
    }
}
