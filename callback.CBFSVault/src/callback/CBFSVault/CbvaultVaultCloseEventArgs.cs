/*
 * Holds one vault-close event: the vault handle, read-only to outside code, and a ResultCode a
 * handler can set.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultCloseEventArgs : EventArgs {
        internal String Charset = null;
        internal Int64 _VaultHandle = 0;
        public long VaultHandle { 
            get { return _VaultHandle; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
