using System;

namespace CbVaultBinding
{
  internal enum MessageButtons { OK = 0, OKCancel = 1 }

  internal enum MessageResult { OK = 1, Cancel = 2 }

  /// <summary>
  /// The binding's licence check. It knows no key and accepts none: every check reports that no
  /// licence is installed.
  /// </summary>
  internal static class LicenseManager {
    /// <summary>Set when the check is made for the "nugetcore" platform.</summary>
    public static bool u;

    /// <summary>
    /// Checks the licence of control ctlid. No licence is installed, so it always throws; verCode
    /// and entry stay as the caller set them.
    /// </summary>
    public static void r(int ctlid, string key, ref int verCode, ref string entry, bool design) {
      throw new VaultException(-34, "Valid license key is not provided");
    }

    /// <summary>
    /// The licence prompt. There is no one to answer it in a library without a window, so it is
    /// written to the error output and answered Cancel.
    /// </summary>
    public static MessageResult c(string text, string caption, MessageButtons buttons) {
      Console.Error.WriteLine(caption + ": " + text);
      return MessageResult.Cancel;
    }
  }
}
