/*
 * Passes a handler the Vault name and an OpenMode. The handler sets VaultHandle, as a long, to the
 * handle it opened, and may also set ReadOnly and ResultCode. VaultHandle starts at 0 and ReadOnly
 * at false.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultVaultOpenEventArgs : EventArgs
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
			set
			{
				_VaultHandle = value;
			}
		}

		public int OpenMode
		{
			get
			{
				return _OpenMode;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}
			set
			{
				_ReadOnly = value;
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
		internal int _OpenMode = 0;
		internal bool _ReadOnly = false;
		internal int _ResultCode = 0;
	}
}
