using System;

namespace callback.CBFSStorage
{
	/// <summary>
	/// Asks a handler to resize the vault behind VaultHandle to the long NewSize. Both values are
	/// read-only, and the handler reports the outcome through ResultCode.
	/// </summary>
	public class CbvaultVaultSetSizeEventArgs : EventArgs
	{
		public long VaultHandle
		{
			get
			{
				return _VaultHandle;
			}
		}

		public long NewSize
		{
			get
			{
				return _NewSize;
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
		internal long _NewSize = 0;
		internal int _ResultCode = 0;
	}
}
