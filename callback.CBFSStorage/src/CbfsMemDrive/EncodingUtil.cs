using System;
using System.Text;
using System.Net.Sockets;

namespace CbfsMemDrive
{
    internal sealed class EncodingUtil : Constants
{
	/// <summary>
	/// Labels are matched in lowercase. Unknown labels come back unchanged, original case kept.
	/// Null or empty input is returned as is.
	/// </summary>
	protected static string NormalizeCharset(string str)
	{
		if (IsNullOrEmpty(str)) return str;

		string lc = str.ToLower();

		if (lc.Equals("utf8")) return "UTF-8";

		// translations for EUC-JP labels
		if (lc.Equals("euc")
			|| lc.Equals("eucjp")
			|| lc.Equals("eucjpms")
			|| lc.Equals("eucjp-win")
			|| lc.Equals("eucjis")
			|| lc.Equals("euc_jp")
			|| lc.Equals("eucjp-ms")
			|| lc.Equals("euc-jp-ms")
			|| lc.Equals("euc-jis-2004")
			|| lc.Equals("euc-jp-open")
			|| lc.Equals("ujis"))
			{
			return "euc-jp";
		}
		
		// translations for Shift_JIS labels
		if (lc.Equals("cp932")
			|| lc.Equals("ms932")
			|| lc.Equals("windows-31j")
			|| lc.Equals("cswindows31j")
			|| lc.Equals("sjis-win")
			|| lc.Equals("shift_jis-2004")
			|| lc.Equals("jis_c6220-1969-jp"))
		{
			return "shift_jis";
		}

		// translations for ISO-2022-JP labels
		if (lc.Equals("iso-2022-jp-1")
			|| lc.Equals("iso-2022-jp-2")
			|| lc.Equals("iso-2022-jp-ms")
			|| lc.Equals("jis")
			|| lc.Equals("jis-ms"))
		{
			return "iso-2022-jp";
		}

		// translations for US-ASCII labels
		if (lc.Equals("ansi_x3.110-1983")
			|| lc.Equals("iso-ir-99")
			|| lc.Equals("csa_t500-1983")
			|| lc.Equals("naplps")
			|| lc.Equals("csiso99naplps"))
		{
			return "us-ascii";
		}

		// translations for ISO-8859-1 labels
		if (lc.Equals("8bit"))
		{
			return "ISO-8859-1";
		}

		// translations for cp850 codepage
		if (lc.Equals("cp-850") || lc.Equals("cp850"))
		{
			return "cp850";
		}

		// translations for cp1252 codepage
		if (lc.Equals("cp1252") || lc.Equals("cp-1252"))
		{
			return "windows-1252";
		}

		if (lc.Equals("t.101-g2") || lc.Equals("iso-ir-128"))
		{
			return "UTF-8";
		}

		return str;
	}

	#region Internal Methods
	internal static Encoding GetDefaultEncoding()
    {
		return Encoding.Default;
    }

	/// <summary>
	/// Any failure, such as Encoding.GetEncoding rejecting an unknown name, is wrapped in
	/// CbfsException.
	/// </summary>
	internal static byte[] GetBytesWithCharset(string str, string charset)
	{
		try
		{
			if (charset == null || charset.Length == 0)
			{
				return GetBytes2(str);
			}

			return Encoding.GetEncoding(NormalizeCharset(charset)).GetBytes(str);
		}
		catch (Exception uee)
		{
			throw new CbfsException(uee);
		}
	}

	internal static byte[] GetBytes2(string str)
	{
		return GetDefaultEncoding().GetBytes(str);
	}

	/// <summary>
	/// On Windows CE the text is encoded as US-ASCII instead of ISO-8859-1.
	/// </summary>
	internal static byte[] GetLatin1Bytes(string str)
	{
		if (Environment.OSVersion.Platform == PlatformID.WinCE) 
			return GetBytesWithCharset(str, "US-ASCII");
		
		return GetBytesWithCharset(str, "ISO-8859-1");
	}

	/// <summary>
	/// Copies a string that an event handler returns into the native buffer and gives back its
	/// length: bytes of UTF-8 where the wrapper reads ANSI strings, else UTF-16 characters. A null or
	/// empty string, or no buffer, writes nothing and gives 0.
	/// </summary>
	internal static unsafe int StringToBuffer(string str, IntPtr dest, int destLen, bool utf8)
	{
		if (IsNullOrEmpty(str) || dest == IntPtr.Zero)
			return 0;
		fixed (char* ptr = str)
		{
			if (utf8)
				return Encoding.UTF8.GetBytes(ptr, str.Length, (byte*)dest, destLen);
			if (str.Length > destLen) throw new ArgumentException("Cannot marshal string, too large for destination buffer.");
			Encoding.Unicode.GetBytes(ptr, str.Length, (byte*)dest, destLen * 2);
			return str.Length;
		}
	}

	public static bool IsNullOrEmpty(string str)
	{
		return (str == null || str.Length <= 0);
	}
	#endregion 

	internal static string[] CharsetNames = { "ISO-2022-JP", "UTF-8", "SHIFT_JIS", "EUC-JP" };

	/// <summary>
	/// Computed during type initialization. An encoding failure here surfaces as
	/// TypeInitializationException.
	/// </summary>
	internal static byte[] BeginCertBytes = GetLatin1Bytes("-----BEGIN CERTIFICATE-----");

	internal static byte[] EndCertBytes = GetLatin1Bytes("-----END CERTIFICATE-----");
}
}
