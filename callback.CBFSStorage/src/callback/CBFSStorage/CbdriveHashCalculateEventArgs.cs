/*
 * Carries a hash calculation request. The password, salt and hash each come as a native pointer
 * with a separate size property, all read-only. ResultCode is the only property a handler can set.
 * Code in the same assembly fills the internal fields.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveHashCalculate event.
	/// </summary>
	public class CbdriveHashCalculateEventArgs : EventArgs
	{
		public System.IntPtr Password { get { return _Password; } }
		public int PasswordSize { get { return _PasswordSize; } }
		public System.IntPtr Salt { get { return _Salt; } }
		public int SaltSize { get { return _SaltSize; } }
		public System.IntPtr Hash { get { return _Hash; } }
		public int HashSize { get { return _HashSize; } }

		public int ResultCode {
			get { return _ResultCode; }
			set { _ResultCode = value; }
		}

	internal string Charset = null;

		public CbdriveHashCalculateEventArgs()
		{
		}
		internal System.IntPtr _Password = System.IntPtr.Zero;
		internal int _PasswordSize = 0;
		internal System.IntPtr _Salt = System.IntPtr.Zero;
		internal int _SaltSize = 0;
		internal System.IntPtr _Hash = System.IntPtr.Zero;
		internal int _HashSize = 0;
		internal int _ResultCode = 0;
	}
}
