using System;

namespace CbVaultBinding
{
  /// <summary>
  /// The binding's error: a native or managed error code with its message. The public layer
  /// rewraps it as CBFSVaultException.
  /// </summary>
  internal sealed class VaultException : Exception {
    private int errorCode;

    public VaultException(Exception inner, int code, string message) : base(message, inner) {
      errorCode = code;
    }

    public VaultException(int code, string message) : this(null, code, message) {
    }

    public int GetErrorCode() {
      return errorCode;
    }

    public string GetDescription() {
      return Message;
    }
  }
}
