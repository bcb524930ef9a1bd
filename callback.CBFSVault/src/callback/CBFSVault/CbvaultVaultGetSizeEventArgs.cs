/*
 * Holds one vault size query. The handle is read-only to outside code, while a handler sets Size
 * and may set ResultCode, both starting at 0.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultGetSizeEventArgs : EventArgs {
        internal String Charset = null;
        internal Int64 _VaultHandle = 0;
        public long VaultHandle { 
            get { return _VaultHandle; } 
        }
        internal Int64 _Size = 0;
        public long Size { 
            get { return _Size; } 
            set { _Size = value; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
