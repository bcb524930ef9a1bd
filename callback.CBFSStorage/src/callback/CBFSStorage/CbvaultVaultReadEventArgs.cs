/*
 * Describes a read from the vault behind VaultHandle: Count bytes starting at the long Offset, to
 * be placed in the native memory at Buffer. Only ResultCode is settable, so the data travels
 * through Buffer alone.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultVaultReadEventArgs : EventArgs
	{
		public long VaultHandle
		{
			get
			{
				return _VaultHandle;
			}
		}

		public long Offset
		{
			get
			{
				return _Offset;
			}
		}

		public IntPtr Buffer
		{
			get
			{
				return _Buffer;
			}
		}

		public int Count
		{
			get
			{
				return _Count;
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
		internal long _VaultHandle = 0;
		internal long _Offset = 0;
		internal IntPtr _Buffer = IntPtr.Zero;
		internal int _Count = 0;
		internal int _ResultCode = 0;
	}
}
