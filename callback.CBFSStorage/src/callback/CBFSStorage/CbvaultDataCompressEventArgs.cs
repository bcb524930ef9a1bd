/*
 * Carries one compression request to an event handler: InSize bytes at the native address InData,
 * an output address OutData, and a CompressionLevel. OutSize and ResultCode are the only values a
 * handler can set. The other values are read-only to it and are filled in through the internal
 * fields.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultDataCompressEventArgs : EventArgs
	{
		public IntPtr InData
		{
			get
			{
				return _InData;
			}
		}

		public int InSize
		{
			get
			{
				return _InSize;
			}
		}

		public IntPtr OutData
		{
			get
			{
				return _OutData;
			}
		}

		public int OutSize
		{
			get
			{
				return _OutSize;
			}
			set
			{
				_OutSize = value;
			}
		}

		public int CompressionLevel
		{
			get
			{
				return _CompressionLevel;
			}
		}

		public int ResultCode
		{
			get
			{
				return _ResultCode;
			}
			set
			{
				_ResultCode = value;
			}
		}

		internal String Charset = null;
		internal IntPtr _InData = IntPtr.Zero;
		internal int _InSize = 0;
		internal IntPtr _OutData = IntPtr.Zero;
		internal int _OutSize = 0;
		internal int _CompressionLevel = 0;
		internal int _ResultCode = 0;
	}
}
