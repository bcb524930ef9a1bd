using System;
using System.Globalization;
using System.Text;

namespace CbVaultBinding
{
  /// <summary>
  /// Text helpers of the binding, under the short names its callers use.
  /// </summary>
  internal static class EncodingHelper {
    /// <summary>The encoding that bytes and text are converted with.</summary>
    public static Encoding F() {
      return Encoding.Default;
    }

    /// <summary>The text as bytes in that encoding.</summary>
    public static byte[] c(string text) {
      return F().GetBytes(text);
    }

    /// <summary>The text as bytes in the named charset; a null or empty charset means the default.</summary>
    public static byte[] x(string text, string charset) {
      return string.IsNullOrEmpty(charset) ? c(text) : Encoding.GetEncoding(charset).GetBytes(text);
    }

    /// <summary>The characters from start up to, not including, end.</summary>
    public static string K(string text, int start, int end) {
      return text.Substring(start, end - start);
    }

    /// <summary>The characters from start to the end.</summary>
    public static string r(string text, int start) {
      return text.Substring(start);
    }

    /// <summary>Setting names are compared without regard to case.</summary>
    public static bool C(string a, string b) {
      return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>A hexadecimal number without its "0x" prefix.</summary>
    public static long O(string hex) {
      return long.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
    }
  }
}
