/*
 * Holds one password request for a file. FileName is read-only to outside code, while a handler
 * may set Password, TTLInCache and ResultCode. Code in the assembly can reach the underscore
 * fields directly.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultFilePasswordNeededEventArgs : EventArgs {
        internal String Charset = null;
        internal String _FileName = null;
        public string FileName { 
            get { return _FileName; } 
        }
        internal String _Password = null;
        public string Password { 
            get { return _Password; } 
            set { _Password = value; } 
        }
        internal Int32 _TTLInCache = 0;
        public int TTLInCache { 
            get { return _TTLInCache; } 
            set { _TTLInCache = value; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
