/*
 * Holds one vault-open event. The vault name and OpenMode are read-only to outside code, while a
 * handler can set VaultHandle, ReadOnly and ResultCode. Code in the assembly can reach the
 * underscore fields directly.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultOpenEventArgs : EventArgs {
        internal String Charset = null;
        internal String _Vault = null;
        public string Vault { 
            get { return _Vault; } 
        }
        /// <summary>
        /// Stays 0 until a handler or code in the assembly assigns a handle.
        /// </summary>
        internal Int64 _VaultHandle = 0;
        public long VaultHandle { 
            get { return _VaultHandle; } 
            set { _VaultHandle = value; } 
        }
        internal Int32 _OpenMode = 0;
        public int OpenMode { 
            get { return _OpenMode; } 
        }
        internal Boolean _ReadOnly = false;
        public bool ReadOnly { 
            get { return _ReadOnly; } 
            set { _ReadOnly = value; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
