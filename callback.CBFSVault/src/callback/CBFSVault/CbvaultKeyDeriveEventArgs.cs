/*
 * Carries one key-derivation call as native pointers to password, salt and key buffers, each with
 * a size, all read-only to outside code. The object holds just the addresses and counts, and
 * ResultCode is the only property a handler can set.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultKeyDeriveEventArgs : EventArgs {
        internal String Charset = null;
        internal IntPtr _Password = IntPtr.Zero;
        public IntPtr Password { 
            get { return _Password; } 
        }
        internal Int32 _PasswordSize = 0;
        public int PasswordSize { 
            get { return _PasswordSize; } 
        }
        internal IntPtr _Salt = IntPtr.Zero;
        public IntPtr Salt { 
            get { return _Salt; } 
        }
        internal Int32 _SaltSize = 0;
        public int SaltSize { 
            get { return _SaltSize; } 
        }
        /// <summary>
        /// Stays IntPtr.Zero until code in the assembly assigns an address.
        /// </summary>
        internal IntPtr _Key = IntPtr.Zero;
        public IntPtr Key { 
            get { return _Key; } 
        }
        internal Int32 _KeySize = 0;
        public int KeySize { 
            get { return _KeySize; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
