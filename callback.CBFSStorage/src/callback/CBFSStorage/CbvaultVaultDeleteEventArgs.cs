/*
 * Names a vault to delete by its Vault string. A handler reports the outcome only through
 * ResultCode.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultVaultDeleteEventArgs : EventArgs
	{
		public String Vault
		{
			get
			{
				return _Vault;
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
		internal int _ResultCode = 0;
	}
}
