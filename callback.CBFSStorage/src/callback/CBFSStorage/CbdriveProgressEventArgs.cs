/*
 * Carries a progress report made of the operation, current progress, total and a CanStop flag, all
 * read-only. Stop is the only property a handler can set, and it starts as false.
 */
using System;

namespace callback.CBFSStorage
{
	/// <summary>
	///   Contains parameters for the CbdriveProgress event.
	/// </summary>
	public class CbdriveProgressEventArgs : EventArgs
	{
		public int Operation { get { return _Operation; } }
		public int Progress { get { return _Progress; } }
		public int Total { get { return _Total; } }
		public bool CanStop { get { return _CanStop; } }

		public bool Stop {
			get { return _Stop; }
			set { _Stop = value; }
		}

	internal string Charset = null;

		public CbdriveProgressEventArgs()
		{
		}
		internal int _Operation = 0;
		internal int _Progress = 0;
		internal int _Total = 0;
		internal bool _CanStop = false;
		internal bool _Stop = false;
		/// <summary>
		/// Static, so a single array is shared by every instance of this class.
		/// </summary>
		internal static char[] ScratchChars;
	}
}
