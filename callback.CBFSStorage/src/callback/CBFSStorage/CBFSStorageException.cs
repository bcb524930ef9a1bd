using System;
using CbfsMemDrive;

namespace callback.CBFSStorage
{
	/// <summary>
	/// The public exception of the binding: the message and code of the native error it wraps.
	/// </summary>
	[Serializable]
	public class CBFSStorageException : SystemException
	{
		private int code = -1;

		public CBFSStorageException() { }
		public CBFSStorageException(string msg) : this(msg, null) { }
		public CBFSStorageException(string msg, Exception e) : base(msg, e) { }
		internal CBFSStorageException(CbfsException e) : base(e.GetMessageText(), e.InnerException ?? e)
		{
			code = e.GetErrorCode();
		}

		public int Code { get { return code; } }
	}

	[Serializable]
	public class CBFSStorageCbdriveException : CBFSStorageException
	{
		internal CBFSStorageCbdriveException(CbfsException e) : base(e) { }
	}

	[Serializable]
	public class CBFSStorageCbdiskException : CBFSStorageException
	{
		internal CBFSStorageCbdiskException(CbfsException e) : base(e) { }
	}

	[Serializable]
	public class CBFSStorageCbvaultException : CBFSStorageException
	{
		internal CBFSStorageCbvaultException(CbfsException e) : base(e) { }
	}
}
