/*
 * Hands a hash request to an event handler as native addresses, each with a paired byte count:
 * Password with PasswordSize, Salt with SaltSize, and Hash with HashSize. All of these are
 * read-only, so any result has to go into the memory at Hash, within HashSize bytes. ResultCode is
 * the only value the handler sets.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultHashCalculateEventArgs : EventArgs
	{
		public IntPtr Password
		{
			get
			{
				return _Password;
			}
		}

		public int PasswordSize
		{
			get
			{
				return _PasswordSize;
			}
		}

		public IntPtr Salt
		{
			get
			{
				return _Salt;
			}
		}

		public int SaltSize
		{
			get
			{
				return _SaltSize;
			}
		}

		public IntPtr Hash
		{
			get
			{
				return _Hash;
			}
		}

		public int HashSize
		{
			get
			{
				return _HashSize;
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
		internal IntPtr _Password = IntPtr.Zero;
		internal int _PasswordSize = 0;
		internal IntPtr _Salt = IntPtr.Zero;
		internal int _SaltSize = 0;
		internal IntPtr _Hash = IntPtr.Zero;
		internal int _HashSize = 0;
		internal int _ResultCode = 0;
	}
}
