/*
 * Gives a handler both the Vault name and its handle. The handler answers with FreeSpace and a
 * ResultCode, the two settable values. FreeSpace is a long, so values above the int range fit, and
 * it starts at 0.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultVaultGetParentSizeEventArgs : EventArgs
	{
		public String Vault
		{
			get
			{
				return _Vault;
			}
		}

		public long VaultHandle
		{
			get
			{
				return _VaultHandle;
			}
		}

		public long FreeSpace
		{
			get
			{
				return _FreeSpace;
			}
			set
			{
				_FreeSpace = value;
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
		internal String _Vault = null;
		internal long _VaultHandle = 0;
		internal long _FreeSpace = 0;
		internal int _ResultCode = 0;
	}
}
