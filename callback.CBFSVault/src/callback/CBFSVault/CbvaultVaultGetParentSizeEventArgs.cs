/*
 * Holds one free-space request. The vault name and handle are read-only to outside code, while a
 * handler fills FreeSpace and may set ResultCode. Code in the assembly can reach the underscore
 * fields directly.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultGetParentSizeEventArgs : EventArgs {
        internal String Charset = null;
        internal String _Vault = null;
        public string Vault { 
            get { return _Vault; } 
        }
        internal Int64 _VaultHandle = 0;
        public long VaultHandle { 
            get { return _VaultHandle; } 
        }
        internal Int64 _FreeSpace = 0;
        public long FreeSpace { 
            get { return _FreeSpace; } 
            set { _FreeSpace = value; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
