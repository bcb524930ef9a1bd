using System;
using System.IO;
using CbfsMemDrive;

namespace callback.CBFSStorage
{
	/// <summary>
	/// A file of the vault as a Stream over its native handle. Capability flags: 0 read, 1 write,
	/// 2 seek.
	/// </summary>
	public class CBFSStorageStream : Stream
	{
		private NativeStreamBase stream;

		internal CBFSStorageStream(NativeStreamBase stream)
		{
			if (stream == null)
				throw new CBFSStorageException("Cannot instantiate CBFSStorageStream object.");
			this.stream = stream;
		}

		public override bool CanRead { get { return stream != null && stream.SetFlag(0); } }
		public override bool CanWrite { get { return stream != null && stream.SetFlag(1); } }
		public override bool CanSeek { get { return stream != null && stream.SetFlag(2); } }
		public override long Length { get { return Call(() => Open().GetSize()); } }

		public override long Position
		{
			get { return Seek(0, SeekOrigin.Current); }
			set { Seek(value, SeekOrigin.Begin); }
		}

		public override void SetLength(long value) { Call(() => { Open().SetLength(value); return 0; }); }
		public override int Read(byte[] buffer, int offset, int count) { CheckArgs(buffer, offset, count); return Call(() => Open().Read(buffer, offset, count)); }
		public override void Write(byte[] buffer, int offset, int count) { CheckArgs(buffer, offset, count); Call(() => Open().Write(buffer, offset, count)); }
		public override long Seek(long offset, SeekOrigin origin) { return Call(() => Open().Seek(offset, (int)origin)); }
		public override void Flush() { Call(() => { Open().Flush(); return 0; }); }

		protected override void Dispose(bool disposing)
		{
			if (stream != null)
			{
				stream.Close();
				stream = null;
			}
			base.Dispose(disposing);
		}

		private NativeStreamBase Open()
		{
			if (stream == null)
				throw new ObjectDisposedException(null, "The stream has already been closed.");
			return stream;
		}

		private static T Call<T>(Func<T> f)
		{
			try { return f(); }
			catch (CbfsException ex) { throw new CBFSStorageException(ex); }
		}

		private static void CheckArgs(byte[] buffer, int offset, int count)
		{
			if (buffer == null) throw new ArgumentNullException(nameof(buffer));
			if (offset < 0 || count < 0 || offset + count > buffer.Length) throw new ArgumentOutOfRangeException(nameof(offset));
		}
	}
}
