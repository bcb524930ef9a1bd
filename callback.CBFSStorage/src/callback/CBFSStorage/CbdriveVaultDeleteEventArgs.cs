/*
 * Carries the vault name of a delete event as a read-only string, and a ResultCode the handler can
 * set.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveVaultDelete event.
	/// </summary>
	public class CbdriveVaultDeleteEventArgs : EventArgs
	{
		public string Vault { get { return _Vault; } }

		public int ResultCode {
			get { return _ResultCode; }
			set { _ResultCode = value; }
		}

	internal string Charset = null;

		public CbdriveVaultDeleteEventArgs()
		{
		}
		internal string _Vault = null;
		internal int _ResultCode = 0;
	}
}
