/*
 * Carries a password request for one file. FileName is read-only. Password and ResultCode can both
 * be set by the handler, and Password starts as null.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveFilePasswordNeeded event.
	/// </summary>
	public class CbdriveFilePasswordNeededEventArgs : EventArgs
	{
		public string FileName { get { return _FileName; } }

		public string Password {
			get { return _Password; }
			set { _Password = value; }
		}

		public int ResultCode {
			get { return _ResultCode; }
			set { _ResultCode = value; }
		}

	internal string Charset = null;

		public CbdriveFilePasswordNeededEventArgs()
		{
		}
		internal string _FileName = null;
		internal string _Password = null;
		internal int _ResultCode = 0;
	}
}
