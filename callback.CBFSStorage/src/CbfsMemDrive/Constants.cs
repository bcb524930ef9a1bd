/*
 * Holds shared byte and text constants for line endings and separators, plus a runtime version
 * tag. EncodingUtil derives from this class, so its members can use these without qualification.
 */
using System;
using System.Configuration;
using System.Net.Sockets;

namespace CbfsMemDrive
{
	internal class Constants
	{
		public static byte[] EmptyBytes = new byte[0];

		public static char[] EmptyChars = new char[0];

		public static string CarriageReturn = "\r";

		public static string LineFeed = "\n";

		public static string Colon = ":";

		public static string CrLf = CarriageReturn + LineFeed;

		public static string GetNewLine()
		{
			return System.Environment.NewLine;
		}

		public static string GetVersionString()
		{
			// With runtime major version 4, this yields "DN4".
			return "DN" + System.Environment.Version.Major;
		}

		public static byte[] CrBytes = {13};

		public static byte[] LfBytes = {10};

		public static byte[] SpaceBytes = {32};

		public static byte[] TabBytes = {9};

		public static byte[] CrLfBytes = {13, 10};

		public static byte[] DoubleCrLfBytes = {13, 10, 13, 10};

		public static string NewLineText = GetNewLine();

		/// <summary>
		/// Field initializers run in textual order, so NewLineText is already set when this line
		/// encodes it with the default encoding.
		/// </summary>
		public static byte[] NewLineBytes = EncodingUtil.GetBytes2(NewLineText);

		public static string VersionText = GetVersionString();

		/// <summary>
		/// Runs after all field initializers. Any exception from reading configuration is
		/// swallowed, so the type still initializes.
		/// </summary>
		static Constants()
		{
			try
			{
				ConfigurationSettings.GetConfig("");
			}
			catch (Exception)
			{
			}
		}
	}
}
