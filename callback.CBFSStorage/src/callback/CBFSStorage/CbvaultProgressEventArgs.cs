/*
 * Reports an operation's Progress against a Total to a handler, together with whether the
 * operation allows stopping. Stop is the only value the handler can set; all other values come in
 * through the internal fields, and Stop starts as false.
 */
using System;

namespace callback.CBFSStorage
{
	public class CbvaultProgressEventArgs : EventArgs
	{
		internal static char[] Separators;
		public int Operation
		{
			get
			{
				return _Operation;
			}
		}

		public int Progress
		{
			get
			{
				return _Progress;
			}
		}

		public int Total
		{
			get
			{
				return _Total;
			}
		}

		public bool CanStop
		{
			get
			{
				return _CanStop;
			}
		}

		public bool Stop
		{
			get
			{
				return _Stop;
			}
			set
			{
				_Stop = value;
			}
		}

		internal String Charset = null;
		internal int _Operation = 0;
		internal int _Progress = 0;
		internal int _Total = 0;
		internal bool _CanStop = false;
		internal bool _Stop = false;
	}
}
