using System;

namespace CBFS_Storage
{
	/// <summary>
	/// Thrown for the storage's own error codes (-1 to -37) and for missing event handlers.
	/// </summary>
	public class ESolFSError: Exception
	{
		public int ErrorCode { get; }

		public ESolFSError(string message): this(message, 0)
		{
		}

		public ESolFSError(string message, int errorCode): base(message)
		{
			ErrorCode= errorCode;
		}
	}
}
