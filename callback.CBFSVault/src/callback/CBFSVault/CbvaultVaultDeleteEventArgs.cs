/*
 * Holds one vault-delete event: the vault name, read-only to outside code, and a ResultCode a
 * handler can set.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultDeleteEventArgs : EventArgs {
        internal String Charset = null;
        internal String _Vault = null;
        public string Vault { 
            get { return _Vault; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
