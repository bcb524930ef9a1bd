/*
 * Asks a handler for the size of the vault behind VaultHandle. The handler returns it through the
 * settable long Size, which starts at 0, along with a ResultCode.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultVaultGetSizeEventArgs : EventArgs
	{
		public long VaultHandle
		{
			get
			{
				return _VaultHandle;
			}
		}

		public long Size
		{
			get
			{
				return _Size;
			}
			set
			{
				_Size = value;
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
		internal long _Size = 0;
		internal int _ResultCode = 0;
	}
}
