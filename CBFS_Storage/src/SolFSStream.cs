using System;
using System.IO;
using System.Runtime.InteropServices;

using System.Threading;

namespace CBFS_Storage 
{
	/// <summary>
	/// Represents a file in a storage file.
	/// SolFSStream object can be used to open existing files in CBFS Storage file or create new ones. It implements the standard Stream interface.
	/// </summary>
	public class SolFSStream : System.IO.Stream
	{
		/// <summary>
		/// Created but never acquired or released anywhere in this class, so it gives no locking
		/// between calls.
		/// </summary>
		private Mutex m_Lock = new Mutex();

		private SolFSStorage m_Storage;
		/// <summary>
		/// Native file handle returned by the storage library. It is zero before opening and after
		/// Close, and the finalizer uses that zero to skip closing.
		/// </summary>
		private IntPtr m_Stream = IntPtr.Zero;
		private bool m_CanRead;
		private bool m_CanWrite;
		/// <summary>
		/// Starts true so a stream whose native open threw still counts as closed. InternalCreate
		/// clears it before the open call.
		/// </summary>
		private bool m_Closed = true;
		/// <summary>
		/// Managed cursor, kept apart from the native file pointer. Read and Write move the native
		/// pointer to this value before each transfer.
		/// </summary>
		private long m_Position;

		// Private implementation
		private void InternalCreate(SolFSStorage storage, string fileName, bool createFile, bool openExisting, bool truncateExisting, bool readEnabled, bool writeEnabled, bool shareDenyRead, bool shareDenyWrite, SolFSEncryption encryption, string password, SolFSCompression compression, int compressionLevel, int pagesPerCluster)
		{
			m_Storage = storage;
			m_CanRead = readEnabled;
			m_CanWrite = writeEnabled;
			// Set before the native call. If the open fails, the object is already marked open
			// with a zero handle.
			m_Closed = false;
			m_Position = 0;

			if (createFile)
			{ 
				// Password length is passed in bytes of UTF-16, two per char, so "abc" gives 6. A
				// null password throws NullReferenceException here.
				SolFSStorage.CheckStorageResult(SolFSImport.Storage6CreateFile(storage.Handle, fileName, readEnabled, writeEnabled, shareDenyRead, shareDenyWrite, openExisting, truncateExisting, 1, 0, 0, 0, (byte) encryption, password, (uint) (password.Length * 2), (byte) compression, (byte) compressionLevel, (byte) pagesPerCluster, out m_Stream));
			}
			else
			{
				// Opening needs no encryption or compression settings because those are read from
				// the file. Only the password is supplied.
				SolFSStorage.CheckStorageResult(SolFSImport.Storage6OpenFile(storage.Handle, fileName, readEnabled, writeEnabled, shareDenyRead, shareDenyWrite, truncateExisting, password, (uint) (password.Length * 2), out m_Stream));
			}
		}

		private void CheckClosed()
		{
			// Every public member except Close starts with this check, so they all throw
			// ObjectDisposedException once the stream is closed.
			if (m_Closed) throw new ObjectDisposedException("The stream has been already closed.");
		}

		private void ParseFileMode(SolFSStorage storage, string fileName, System.IO.FileMode mode, out bool createFile, out bool openExisting, out bool truncateExisting)
		{
			// Maps System.IO.FileMode onto the three native flags. Open and Truncate open only;
			// the other modes may create.
			createFile = (mode == System.IO.FileMode.CreateNew) 
				|| (mode == System.IO.FileMode.Create)
				|| (mode == System.IO.FileMode.OpenOrCreate) 
				|| (mode == System.IO.FileMode.Append);
			// CreateNew is the only mode that refuses an existing file. The check below enforces
			// that before the native call.
			openExisting = (mode != System.IO.FileMode.CreateNew);
			truncateExisting = (mode == System.IO.FileMode.Truncate) || (mode == System.IO.FileMode.Create);

			// These existence checks run before the open, so another caller could create or delete
			// the file in between.
			if (mode == System.IO.FileMode.CreateNew)
				if (storage.FileExists(fileName)) throw new System.IO.IOException(string.Format("{0} already exists", fileName));
			if ((mode == System.IO.FileMode.Open) || (mode == System.IO.FileMode.Truncate))
				if (!storage.FileExists(fileName)) throw new FileNotFoundException(string.Format("{0} does not exist", fileName));
		}

		/// <summary>
		/// Contains file opened in some storage: internal procedure to open event
		/// </summary>
		internal SolFSStream(SolFSStorage storage, IntPtr stream)
		{
			m_Storage = storage;
			m_Stream = stream;
			m_CanRead = true;
			m_CanWrite = true;
			m_Closed = false;
			m_Position = 0;
		}

		/// <summary>
		/// Opens a file, in CBFS Storage file storage, with the specified path, mode, access and sharing option.
		/// </summary>
		public SolFSStream(SolFSStorage storage, string fileName, System.IO.FileMode mode, System.IO.FileAccess access = System.IO.FileAccess.ReadWrite, System.IO.FileShare share = System.IO.FileShare.Read)
		{
			bool createFile, openExisting, truncateExisting;
			ParseFileMode(storage, fileName, mode, out createFile, out openExisting, out truncateExisting);

			bool readEnabled = (access == System.IO.FileAccess.Read) || (access == System.IO.FileAccess.ReadWrite);
			bool writeEnabled = (access == System.IO.FileAccess.Write) || (access == System.IO.FileAccess.ReadWrite);

			bool shareDenyRead = (share == System.IO.FileShare.None) || (share == System.IO.FileShare.Write);
			bool shareDenyWrite = (share == System.IO.FileShare.None) || (share == System.IO.FileShare.Read);

			InternalCreate(storage, fileName, createFile, openExisting, truncateExisting, readEnabled, writeEnabled, shareDenyRead, shareDenyWrite, storage.FilesEncryption, storage.FilesPassword, storage.Compression, storage.CompressionLevel, 16);

			// Append is emulated by moving the managed cursor to the end once. Later Seek calls
			// may still move it back.
			if (mode == FileMode.Append) Position = Length;
		}

		/// <summary>
		/// Opens a file, in CBFS Storage file storage, with the specified path, mode, access and sharing option, that provide encryption settings.
		/// </summary>
		/// <param name="compressionLevel">
		/// Defines level of the compression.
		/// </param>
		/// <param name="pagesPerCluster">
		/// Defines number of pages per cluster.
		/// </param>
		/// <param name="compression">
		/// Defines if file data will be compressed.
		/// </param>
		/// <param name="password">
		/// Specifies password to encrypt file.
		/// </param>
		/// <param name="encryption">
		/// Defines encryption algorithm for file data.
		/// </param>
		public SolFSStream(SolFSStorage storage, string fileName, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share, SolFSEncryption encryption = SolFSEncryption.ecDefault, string password = "", SolFSCompression compression = SolFSCompression.crNoCompression, int compressionLevel = 0, int pagesPerCluster = 0)
		{
			bool createFile, openExisting, truncateExisting;
			ParseFileMode(storage, fileName, mode, out createFile, out openExisting, out truncateExisting);

			bool readEnabled = (access == System.IO.FileAccess.Read) || (access == System.IO.FileAccess.ReadWrite);
			bool writeEnabled = (access == System.IO.FileAccess.Write) || (access == System.IO.FileAccess.ReadWrite);

			bool shareDenyRead = (share == System.IO.FileShare.None) || (share == System.IO.FileShare.Write);
			bool shareDenyWrite = (share == System.IO.FileShare.None) || (share == System.IO.FileShare.Read);

			InternalCreate(storage, fileName, createFile, openExisting, truncateExisting, readEnabled, writeEnabled, shareDenyRead, shareDenyWrite, encryption, password, compression, compressionLevel, pagesPerCluster);

			// Setting Position to Length never grows the file here, because value equals the
			// current size.
			if (mode == FileMode.Append) Position = Length;
		}

		/// <summary>
		/// Opens a file, in CBFS Storage file storage, with the specified path, mode, access and sharing option, that provide encryption settings.
		/// </summary>
		public SolFSStream(SolFSStorage storage, string fileName, bool createNew, bool readEnabled, bool writeEnabled, bool shareDenyRead, bool shareDenyWrite, SolFSEncryption encryption = SolFSEncryption.ecNoEncryption, string password = "", SolFSCompression compression = SolFSCompression.crNoCompression, int compressionLevel = 0, int pagesPerCluster = 0)
		{
			// createNew both creates and truncates, while !createNew opens only, so with createNew
			// an existing file is emptied.
			InternalCreate(storage, fileName, createNew, !createNew, createNew, readEnabled, writeEnabled, shareDenyRead, shareDenyWrite, encryption, password, compression, compressionLevel, pagesPerCluster);
		}

		/// <summary>
		/// Destruct the SolFSStream instance.
		/// </summary>
		~SolFSStream()
		{
			// Only closes when a handle was obtained. Close can throw from the finalizer thread if
			// the native close fails.
			if (m_Stream != IntPtr.Zero) Close();
		}

		/// <summary>
		/// Sets the current position of this stream to the given value.
		/// </summary>
		/// <returns>The new position in the stream.</returns>
		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			// Only updates the managed cursor. The native pointer is moved later, on the next Read
			// or Write.
			CheckClosed();

			switch (origin)
			{
				case System.IO.SeekOrigin.Begin:
					m_Position = offset;
					break;
				case System.IO.SeekOrigin.Current:
					m_Position += offset;
					break;
				case System.IO.SeekOrigin.End:
					ulong fileSize = 0;
					SolFSStorage.CheckStorageResult(SolFSImport.Storage6GetFileSize(m_Stream, out fileSize));
					// End is measured from the current native size, so offset -10 on a 100-byte
					// file gives 90. Negative results are not rejected.
					m_Position = (long)fileSize + offset;
					break;
			}

			return m_Position;
		}

		private void CheckBuffer(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
			{
				throw new System.ArgumentNullException("buffer", "Buffer cannot be null.");
			}
			if (offset < 0)
			{
				throw new System.ArgumentOutOfRangeException("offset", "Non - negative number required.");
			}
			if (count < 0)
			{
				throw new System.ArgumentOutOfRangeException("count", "Non - negative number required.");
			}
			// Written as a subtraction so offset plus count cannot overflow int. For example,
			// Length 10, offset 8, count 3 is rejected.
			if ((buffer.Length - offset) < count)
			{
				throw new System.ArgumentException("Offset and length were out of bounds for the array or count is greater than the number of elements from index to the end of the source collection.");
			}
		}

		/// <summary>
		/// Reads a block of bytes from the stream and writes the data in a given buffer.
		/// </summary>
		/// <returns>
		/// The number of bytes read.
		/// </returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			int result;
			uint readedBytes = 0;
			bool seek = false;

			CheckBuffer(buffer, offset, count);
			CheckClosed();

			// A zero count makes no native calls and returns 0 without touching the position.
			if (count > 0)
			{
				ulong filePos = 0;
				SolFSStorage.CheckStorageResult(SolFSImport.Storage6TellFile(m_Stream, out filePos));
				// The native pointer is moved only when it differs from m_Position, which saves a
				// seek on sequential access.
				seek = (m_Position != (long)filePos);
				if (seek)
				{
					SolFSStorage.CheckStorageResult(SolFSImport.Storage6SeekFile(m_Stream, m_Position, 0, out filePos));
					// The cursor takes the position the library reports, in case that differs from
					// the one requested.
					m_Position = (long)filePos;
				}

				// Pinning keeps the array from moving during the native call, because the native
				// side gets a raw address into it.
				GCHandle h = GCHandle.Alloc(buffer, System.Runtime.InteropServices.GCHandleType.Pinned);
				try
				{
					result = SolFSImport.Storage6ReadFile(m_Stream, System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), count, out readedBytes);
				}
				finally
				{
					h.Free();
				}

				// Reading at or past the end counts as a short read rather than an error, and
				// readedBytes gives the byte count, possibly 0.
				if (result != 0 && result != SolFSErrorCode.errSeekBeyondEOF && result != 38)
					SolFSStorage.CheckStorageResult(result);

				m_Position += readedBytes;
			}

			return (int)readedBytes;
		}

		/// <summary>
		/// Writes a block of bytes to the stream using data from a buffer.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			uint writtenBytes = 0;
			bool seek = false;

			CheckBuffer(buffer, offset, count);
			CheckClosed();

			if (count > 0)
			{
				ulong filePos = 0;
				SolFSStorage.CheckStorageResult(SolFSImport.Storage6TellFile(m_Stream, out filePos));
				// Writing past the end after a Seek depends on the native seek here accepting a
				// position beyond the file size.
				seek = (m_Position != (long)filePos);
				if (seek)
				{
					SolFSStorage.CheckStorageResult(SolFSImport.Storage6SeekFile(m_Stream, m_Position, 0, out filePos));
					m_Position = (long)filePos;
				}

				GCHandle h = GCHandle.Alloc(buffer, GCHandleType.Pinned);
				try
				{
					SolFSStorage.CheckStorageResult(SolFSImport.Storage6WriteFile(this.m_Stream, Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), count, out writtenBytes));
				}
				finally
				{
					h.Free();
				}

				m_Position += writtenBytes;
			}
		}

		/// <summary>
		/// Sets the length of the current stream.
		/// </summary>
		public override void SetLength(long value)
		{
			CheckClosed();
			// Does not change m_Position. If the file shrinks below it, the next Read or Write
			// seeks beyond the end.
			SolFSStorage.CheckStorageResult(SolFSImport.Storage6SetFileSize(m_Stream, (ulong)value));
		}

		/// <summary>
		/// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
		/// </summary>
		public override void Flush()
		{
			CheckClosed();
			SolFSStorage.CheckStorageResult(SolFSImport.Storage6FlushFile(m_Stream));
		}

		/// <summary>
		/// Closes the current stream and releases any resources associated with the current stream.
		/// </summary>
		public override void Close()
		{
			if (!m_Closed)
			{
				// When the owning storage is already closed or inactive, the native handle is
				// dropped without being closed, because the storage handle no longer backs it.
				if (m_Storage != null && !m_Storage.Closed && m_Storage.Active)
				{
					if (m_Stream != IntPtr.Zero)
					{
						SolFSStorage.CheckStorageResult(SolFSImport.Storage6CloseFile(m_Stream));
					}
				}

				// The stream is marked closed even if the native close threw before this point. In
				// that case, m_Closed stays false and Close can be tried again.
				m_Storage = null;
				m_Stream = IntPtr.Zero;
				m_Closed = true;
			}
		}

		/// <summary>
		/// Defines if stream can be read.
		/// </summary>
		public override bool CanRead
		{
			get
			{
				CheckClosed();
				return m_CanRead;
			}
		}

		/// <summary>
		/// Defines if stream can switching among positions.
		/// </summary>
		public override bool CanSeek
		{
			get
			{
				CheckClosed();
				return true;
			}
		}

		/// <summary>
		/// Defines if stream can be written.
		/// </summary>
		public override bool CanWrite
		{
			get
			{
				CheckClosed();
				return m_CanWrite;
			}
		}

		/// <summary>
		/// Defines the length of the stream.
		/// </summary>
		public override long Length
		{
			get
			{
				ulong fileSize = 0;
				CheckClosed();
				SolFSStorage.CheckStorageResult(SolFSImport.Storage6GetFileSize(m_Stream, out fileSize));                
				return (long)fileSize;
			}
		}

		/// <summary>
		/// Defines current position in the stream
		/// </summary>
		public override long Position
		{
			get
			{
				CheckClosed();
				return m_Position;
			}
			set
			{
				CheckClosed();
				ulong fileSize;
				SolFSStorage.CheckStorageResult(SolFSImport.Storage6GetFileSize(m_Stream, out fileSize));
				// Moving the position past the end grows the file right away, unlike Seek, which
				// never changes the size.
				if (value > (long)fileSize)
				{
					SolFSStorage.CheckStorageResult(SolFSImport.Storage6SetFileSize(m_Stream, (ulong)value));
				}
				m_Position = value;
			}
		}

	}
}
