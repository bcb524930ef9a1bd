/*
 * Error helpers for the vault client: LastErrorMessage and LastErrorCodeOf read the native last
 * error, EventErrorCodeOf reads the event error code that HandleCallback returns, and
 * SetEventError writes a handler's code and message.
 */
using System;
using System.Runtime.InteropServices;

namespace CbVaultBinding
{
#pragma warning disable CS0219, CS1591, CS1573, CS0612, CS3021, IDE1006
  internal sealed partial class CbVaultClient
  {
    public void SetComponentName(string value) {
      Product = value;
    }

    public void SetBuildNumber(string value) {
      Version = value;
    }

    private string LastErrorMessage(IntPtr pObj) {
      return string.Copy(Marshal.PtrToStringAnsi(GetLastError(pObj)));
    }

    private int LastErrorCodeOf(IntPtr pObj) {
      return GetLastErrorCode(pObj);
    }

    private int EventErrorCodeOf(IntPtr pObj) {
      return GetEventError(pObj);
    }

    public void SetEventError(VaultException error) {
      // A null error clears the event error by sending code 0 and a null message.
      if (error == null) {
        SetErrorAndCode(myobj, 0, null);
      } else {
        SetErrorAndCode(myobj, error.GetErrorCode(), error.GetDescription());
      }
    }
  }
#pragma warning restore CS0219, CS1591, CS1573, CS0612, CS3021, IDE1006
}
