/*
 * Hands a key-derivation request to an event handler as native addresses, each with a paired byte
 * count: Password with PasswordSize, Salt with SaltSize, and Key with KeySize. All of these are
 * read-only, so a derived key has to be written into the memory at Key, within KeySize bytes.
 * ResultCode is the only settable value.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultKeyDeriveEventArgs : EventArgs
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

		public IntPtr Key
		{
			get
			{
				return _Key;
			}
		}

		public int KeySize
		{
			get
			{
				return _KeySize;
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
		internal IntPtr _Key = IntPtr.Zero;
		internal int _KeySize = 0;
		internal int _ResultCode = 0;
	}
}
