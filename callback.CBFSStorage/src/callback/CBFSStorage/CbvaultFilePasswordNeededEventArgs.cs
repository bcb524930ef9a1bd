/*
 * Asks a handler for a password for the named file. FileName is read-only, while Password and
 * ResultCode are set by the handler to return its answer and status.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultFilePasswordNeededEventArgs : EventArgs
	{
		public String FileName
		{
			get
			{
				return _FileName;
			}
		}

		public String Password
		{
			get
			{
				return _Password;
			}
			set
			{
				_Password = value;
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
		internal String _FileName = null;
		internal String _Password = null;
		internal int _ResultCode = 0;
	}
}
