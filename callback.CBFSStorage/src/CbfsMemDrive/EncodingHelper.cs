/*
 * Encodes text in a named charset. A null or empty charset falls back to the default encoding.
 */
using System.Runtime.CompilerServices;

namespace CbfsMemDrive
{
	internal sealed class EncodingHelper
	{
		public static byte[] EncodeText(string text, string charset)
		{
			return EncodingUtil.GetBytesWithCharset(text, charset);
		}
	}
}
