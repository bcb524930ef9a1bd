/*
 * Carries one hash-calculation call as three native pointers, for password, salt and hash, each
 * paired with a size that outside code can read but not set. The object stores only addresses and
 * counts, not the memory behind them. ResultCode is the one value a handler can set.
 */
namespace callback.CBFSVault {
    using System;
    using System.Security;

    public class CbvaultHashCalculateEventArgs : EventArgs {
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
        internal IntPtr _Hash = IntPtr.Zero;
        public IntPtr Hash { 
            get { return _Hash; } 
        }
        internal Int32 _HashSize = 0;
        public int HashSize { 
            get { return _HashSize; } 
        }
        internal Int32 _ResultCode = 0;
        public int ResultCode { 
            get { return _ResultCode; } 
            set { _ResultCode = value; } 
        }
    }
}
