/*
 * Delivers an error code and its description to a handler. Both values are read-only to it and are
 * set through the internal fields.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultErrorEventArgs : EventArgs
	{
		public int ErrorCode
		{
			get
			{
				return _ErrorCode;
			}
		}

		public String Description
		{
			get
			{
				return _Description;
			}
		}

		internal String Charset = null;
		internal int _ErrorCode = 0;
		internal String _Description = null;
	}
}
