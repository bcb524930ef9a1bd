/*
 * Carries the arguments of a decryption event. The key, two salts and the data each come as a
 * native pointer with a separate size property. ResultCode is the only value a handler can set;
 * everything else is a read-only view of internal fields.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveDataDecrypt event.
	/// </summary>
	public class CbdriveDataDecryptEventArgs : EventArgs
	{
		public System.IntPtr Key { get { return _Key; } }
		public int KeyLength { get { return _KeyLength; } }
		public System.IntPtr Salt1 { get { return _Salt1; } }
		public int Salt1Size { get { return _Salt1Size; } }
		public System.IntPtr Salt2 { get { return _Salt2; } }
		public int Salt2Size { get { return _Salt2Size; } }
		public System.IntPtr Data { get { return _Data; } }
		public int DataSize { get { return _DataSize; } }

		/// <summary>
		/// ResultCode is the one writable property, so it is the only value a handler can set on
		/// this object.
		/// </summary>
		public int ResultCode {
			get { return _ResultCode; }
			set { _ResultCode = value; }
		}

	internal string Charset = null;

		public CbdriveDataDecryptEventArgs()
		{
		}
		internal System.IntPtr _Key = System.IntPtr.Zero;
		internal int _KeyLength = 0;
		internal System.IntPtr _Salt1 = System.IntPtr.Zero;
		internal int _Salt1Size = 0;
		internal System.IntPtr _Salt2 = System.IntPtr.Zero;
		internal int _Salt2Size = 0;
		internal System.IntPtr _Data = System.IntPtr.Zero;
		internal int _DataSize = 0;
		internal int _ResultCode = 0;
	}
}
