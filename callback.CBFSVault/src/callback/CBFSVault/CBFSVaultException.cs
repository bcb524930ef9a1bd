/*
 * Public exception for vault errors that carries a numeric Code, taken from the binding's
 * VaultException when one is supplied. The code is written and read back during serialization.
 * Constructors unwrap nested VaultExceptions, so InnerException is the first cause that is not a
 * VaultException. The derived CBFSVaultCbvaultException adds no state of its own.
 */
using System;
using CbVaultBinding;

namespace callback.CBFSVault {
  #region CBFSVaultException

  [Serializable]
  public class CBFSVaultException : SystemException {
		/// <summary>
		/// Stays -1 unless a VaultException was passed in.
		/// </summary>
		private int code = -1;

		protected CBFSVaultException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc):base(si, sc) {
			// Requires the "code" entry written by GetObjectData; GetValue throws
			// SerializationException if it is absent.
			code = (int)si.GetValue("code", typeof(int));
    }

    [System.Security.SecurityCritical]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("code", code);
    }

    /// <summary>
    /// Example: a VaultException wrapping a VaultException wrapping an IOException yields the
    /// IOException; a chain of VaultExceptions alone yields null.
    /// </summary>
    private static Exception GetOriginalException(Exception e) {
      while (e != null && e is VaultException) {
        e = e.InnerException;
      }
      return e;
    }

    public CBFSVaultException() {
    }
    public CBFSVaultException(string msg) : this(msg, null) {
    }
    /// <summary>
    /// The message comes from the VaultException's GetDescription.
    /// </summary>
    internal CBFSVaultException(CbVaultBinding.VaultException e) : this(e.GetDescription(), e) {
    }
    /// <summary>
    /// The code is read from the exception as passed, before unwrapping, while the inner exception
    /// stored is the unwrapped one.
    /// </summary>
    public CBFSVaultException(string msg, Exception e) : base(msg, GetOriginalException(e)) {
      if (e != null && e is VaultException)
        code = ((VaultException)e).GetErrorCode();
    }

    public int Code { get { return code; } }
  }

  #endregion

    [Serializable]
    public class CBFSVaultCbvaultException : CBFSVaultException {
        public CBFSVaultCbvaultException() : base() {
        }
        public CBFSVaultCbvaultException(string msg) : base(msg) {
        }
        public CBFSVaultCbvaultException(string msg, Exception e) : base(msg, e) {
        }
        protected CBFSVaultCbvaultException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        [System.Security.SecurityCritical]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }

        internal CBFSVaultCbvaultException(CbVaultBinding.VaultException e) : base(e) { }
    }
}
