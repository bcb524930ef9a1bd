/*
 * Describes one vault read: the handle, offset, buffer pointer and byte count, all read-only to
 * outside code, plus a ResultCode a handler can set. The object holds only the buffer's address,
 * not its memory.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultReadEventArgs : EventArgs {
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
