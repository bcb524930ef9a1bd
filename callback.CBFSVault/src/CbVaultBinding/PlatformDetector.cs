/*
 * Classifies the operating system once, in the static constructor, from
 * Environment.OSVersion.Platform, and answers each query by comparing that stored value. The
 * result cannot change afterwards.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;


namespace CbVaultBinding
{
	internal static class PlatformDetector
	{
		internal enum PlatformKind {
			Windows = 0,
			MacOSX = 1,
			PlatformType2 = 2,
			PlatformType3 = 3,
			Linux = 4,
			Undefined = 5
		}

		#region Methods

		/// <summary>
		/// The Windows initializer is replaced by the static constructor before any method can read
		/// the field.
		/// </summary>
		private static PlatformKind currentPlatform = PlatformKind.Windows;

		static PlatformDetector() {
			switch(Environment.OSVersion.Platform) {
			  case PlatformID.Win32NT:
			  case PlatformID.Win32S:
			  case PlatformID.Win32Windows:
			  case PlatformID.WinCE:
				currentPlatform = PlatformKind.Windows; break;
			  case PlatformID.MacOSX:
				currentPlatform = PlatformKind.MacOSX; break;
			  // Any system reported as Unix is recorded as Linux, so IsUnix returns true for it.
			  case PlatformID.Unix:
				currentPlatform = PlatformKind.Linux; break;
			  default:
				currentPlatform = PlatformKind.Undefined; break;
			}
		}

		public static bool IsMacOS() {
			return currentPlatform == PlatformKind.MacOSX;
		}
		public static bool IsPlatformType2() {
			return currentPlatform == PlatformKind.PlatformType2;
		}
		public static bool IsPlatformType3() {
			return currentPlatform == PlatformKind.PlatformType3;
		}
		public static bool IsUnix() {
			return currentPlatform == PlatformKind.Linux;
		}
		#endregion
	}
}
