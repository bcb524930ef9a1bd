/*
 * Describes one vault write: the handle, offset, buffer pointer and byte count are read-only to
 * outside code, and ResultCode is the one value a handler can set. Only the buffer's address is
 * kept, not its memory.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultWriteEventArgs : EventArgs {
        internal String Charset = null;
        internal Int64 _VaultHandle = 0;
        public long VaultHandle { 
            get { return _VaultHandle; } 
        }
        internal Int64 _Offset = 0;
        public long Offset { 
            get { return _Offset; } 
        }
        internal IntPtr _Buffer = IntPtr.Zero;
        public IntPtr Buffer { 
            get { return _Buffer; } 
        }
        internal Int32 _Count = 0;
        public int Count { 
            get { return _Count; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
