/*
 * Identifies by handle a vault to close. A handler reports the outcome only through ResultCode.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultVaultCloseEventArgs : EventArgs
	{
		public long VaultHandle
		{
			get
			{
				return _VaultHandle;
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
		internal int _ResultCode = 0;
	}
}
