/*
 * Holds one vault resize event. The handle and NewSize are read-only to outside code, and
 * ResultCode is the value a handler can set.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultVaultSetSizeEventArgs : EventArgs {
        /// <summary>
        /// Static, so one array is shared by every instance.
        /// </summary>
        internal static byte[] SetSizeScratchBuffer;
        internal String Charset = null;
        internal Int64 _VaultHandle = 0;
        public long VaultHandle { 
            get { return _VaultHandle; } 
        }
        internal Int64 _NewSize = 0;
        public long NewSize { 
            get { return _NewSize; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
