using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveEjected event.
	/// </summary>
	public class CbdriveEjectedEventArgs : EventArgs
	{
		/// <summary>
		/// The only value here; a handler sets it to report the outcome.
		/// </summary>
		public int ResultCode {
			get { return _ResultCode; }
			set { _ResultCode = value; }
		}

	internal string Charset = null;

		public CbdriveEjectedEventArgs()
		{
		}
		internal int _ResultCode = 0;
	}
}
