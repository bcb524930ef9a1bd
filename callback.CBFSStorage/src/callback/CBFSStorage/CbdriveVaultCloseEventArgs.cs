/*
 * Carries the vault handle of a close event as a read-only 64-bit value, and a ResultCode the
 * handler can set.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveVaultClose event.
	/// </summary>
	public class CbdriveVaultCloseEventArgs : EventArgs
	{
		public long VaultHandle { get { return _VaultHandle; } }

		public int ResultCode {
			get { return _ResultCode; }
			set { _ResultCode = value; }
		}

	internal string Charset = null;

		public CbdriveVaultCloseEventArgs()
		{
		}
		internal long _VaultHandle = 0;
		internal int _ResultCode = 0;
	}
}
