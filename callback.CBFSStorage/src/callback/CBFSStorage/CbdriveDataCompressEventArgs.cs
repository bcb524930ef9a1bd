/*
 * Carries the arguments of a compression event. The input pointer and size, the output pointer and
 * the compression level are read-only. OutSize and ResultCode are the only properties a handler
 * can set. Code in the same assembly fills the internal fields behind each property.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveDataCompress event.
	/// </summary>
	public class CbdriveDataCompressEventArgs : EventArgs
	{
		public System.IntPtr InData { get { return _InData; } }
		public int InSize { get { return _InSize; } }
		public System.IntPtr OutData { get { return _OutData; } }

		public int OutSize {
			get { return _OutSize; }
			set { _OutSize = value; }
		}
		public int CompressionLevel { get { return _CompressionLevel; } }

		public int ResultCode {
			get { return _ResultCode; }
			set { _ResultCode = value; }
		}

	internal string Charset = null;

		public CbdriveDataCompressEventArgs()
		{
		}
		internal System.IntPtr _InData = System.IntPtr.Zero;
		internal int _InSize = 0;
		internal System.IntPtr _OutData = System.IntPtr.Zero;
		internal int _OutSize = 0;
		internal int _CompressionLevel = 0;
		internal int _ResultCode = 0;
		/// <summary>
		/// Static, so a single array is shared by every instance of this class.
		/// </summary>
		internal static byte[] ScratchBuffer;
	}
}
