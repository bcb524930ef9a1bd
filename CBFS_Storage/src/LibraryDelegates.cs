namespace CBFS_Storage
{
	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSDataCompressEvent(SolFSStorage Sender, byte[] inData, byte[] outData, out int outSize, uint compressionLevel, ref int result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSDataCryptEvent(SolFSStorage Sender, byte[] key, byte[] salt1, byte[] salt2, byte[] data, ref int result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSDataDecompressEvent(SolFSStorage Sender, byte[] inData, byte[] outData, out int outSize, ref int result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileCloseEvent(SolFSStorage Sender, ref uint FileHandle, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileCreateEvent(SolFSStorage Sender, string FileName, ref uint FileHandle, bool Overwrite, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileDeleteEvent(SolFSStorage Sender, string FileName, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileFlushEvent(SolFSStorage Sender, uint FileHandle, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileGetSizeEvent(SolFSStorage Sender, uint FileHandle, ref ulong Size, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileOpenEvent(SolFSStorage Sender, string FileName, ref uint FileHandle, ref bool ReadOnly, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileReadEvent(SolFSStorage Sender, uint FileHandle, long Offset, byte[] buffer, uint Count, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileSetSizeEvent(SolFSStorage Sender, uint FileHandle, ulong NewSize, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSFileWriteEvent(SolFSStorage Sender, uint FileHandle, long Offset, byte[] buffer, uint Count, ref int Result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSHashCalculateEvent(SolFSStorage Sender, byte[] password, byte[] salt, byte[] hash, ref int result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSKeyDeriveEvent(SolFSStorage Sender, byte[] password, byte[] salt, byte[] key, ref int result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSParentGetSizeEvent(SolFSStorage sender, string filePath, uint fileHandle, out ulong freeSize, ref int result);

	/// <summary>
	/// Called by delegate.
	/// </summary>
	public delegate void SolFSProgressEvent(SolFSStorage sender, SolFSProgressOperation operation, uint progress, uint total, bool canStop, ref bool stop);
}
