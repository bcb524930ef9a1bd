/*
 * Carries an error event's code and description as read-only properties. Code in the same assembly
 * fills the fields.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveError event.
	/// </summary>
	public class CbdriveErrorEventArgs : EventArgs
	{
		public int ErrorCode { get { return _ErrorCode; } }
		public string Description { get { return _Description; } }

	internal string Charset = null;

		public CbdriveErrorEventArgs()
		{
		}
		internal int _ErrorCode = 0;
		internal string _Description = null;
	}
}
