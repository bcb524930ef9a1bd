/*
 * Holds the values of one before-copy event. The source path, the destination path and whether the
 * destination exists are read-only to outside code, while a handler can set Attributes, Skip and
 * ResultCode. Code in the assembly can read or write the underscore fields directly.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultFileBeforeCopyEventArgs : EventArgs {
        /// <summary>
        /// Static, so one array is shared by every instance and thread.
        /// </summary>
        internal static byte[] ScratchBytes;
        internal String Charset = null;
        internal String _SourcePath = null;
        public string SourcePath { 
            get { return _SourcePath; } 
        }
        internal String _DestinationPath = null;
        public string DestinationPath { 
            get { return _DestinationPath; } 
        }
        internal Int32 _Attributes = 0;
        public int Attributes { 
            get { return _Attributes; } 
            set { _Attributes = value; } 
        }
        internal Boolean _DestinationExists = false;
        public bool DestinationExists { 
            get { return _DestinationExists; } 
        }
        internal Boolean _Skip = false;
        public bool Skip { 
            get { return _Skip; } 
            set { _Skip = value; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
