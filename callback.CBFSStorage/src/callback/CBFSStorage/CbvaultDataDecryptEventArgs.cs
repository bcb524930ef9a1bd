using System;

namespace callback.CBFSStorage
{
	/// <summary>
	/// Hands a decryption request to an event handler as native addresses with paired sizes: Key
	/// with KeyLength, Salt1 and Salt2 with their sizes, and Data with DataSize. ResultCode is the
	/// only settable value. No output pointer or size is exposed, so a handler that changes the
	/// data can do so only through the memory at Data, within DataSize bytes.
	/// </summary>
	public class CbvaultDataDecryptEventArgs : EventArgs
	{
		public IntPtr Key
		{
			get
			{
				return _Key;
			}
		}

		public int KeyLength
		{
			get
			{
				return _KeyLength;
			}
		}

		public IntPtr Salt1
		{
			get
			{
				return _Salt1;
			}
		}

		public int Salt1Size
		{
			get
			{
				return _Salt1Size;
			}
		}

		public IntPtr Salt2
		{
			get
			{
				return _Salt2;
			}
		}

		public int Salt2Size
		{
			get
			{
				return _Salt2Size;
			}
		}

		public IntPtr Data
		{
			get
			{
				return _Data;
			}
		}

		public int DataSize
		{
			get
			{
				return _DataSize;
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
		internal IntPtr _Key = IntPtr.Zero;
		internal int _KeyLength = 0;
		internal IntPtr _Salt1 = IntPtr.Zero;
		internal int _Salt1Size = 0;
		internal IntPtr _Salt2 = IntPtr.Zero;
		internal int _Salt2Size = 0;
		internal IntPtr _Data = IntPtr.Zero;
		internal int _DataSize = 0;
		internal int _ResultCode = 0;
	}
}
