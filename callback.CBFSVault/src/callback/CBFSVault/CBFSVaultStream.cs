/*
 * Adapts a vault entry to the .NET Stream API so callers can read, write, seek and resize it with
 * ordinary stream code. Each operation first checks that the wrapped entry is still held, then
 * forwards the call to the entry and rewraps any VaultException as a CBFSVaultException. The
 * capability properties ask the entry again on every call instead of caching the answer. Closing,
 * disposing and finalizing all release the entry through one routine that nulls the field, after
 * which every member except Close and Dispose throws ObjectDisposedException.
 */
using System;
using System.IO;
using CbVaultBinding;

namespace callback.CBFSVault
{
    public class CBFSVaultStream : Stream
    {
        #region Stream implementation
        override public bool CanRead
        {
            get
            {
                ThrowIfClosed();
                return stream.getCapability(0);
            }
        }
        override public bool CanSeek
        {
            get
            {
                ThrowIfClosed();
                return stream.getCapability(2);
            }
        }
        override public bool CanWrite
        {
            get
            {
                ThrowIfClosed();
                return stream.getCapability(1);
            }
        }
        override public void Close()
        {
            // base.Close runs Dispose(true), which already releases the entry, so the
            // InternalClose that follows finds the field null and does nothing.
            base.Close();
            InternalClose();
        }
        override public long Length
        {
            get
            {
                ThrowIfClosed();
                return stream.getLength();
            }
        }
        override public long Position
        {
            get
            {
                // Seeking zero bytes from the current point reports the position without moving
                // it; like the setter, this throws NotSupportedException when the entry cannot
                // seek.
                return Seek(0, SeekOrigin.Current);
            }
            set
            {
                Seek(value, SeekOrigin.Begin);
            }
        }
        override public void SetLength(long value)
        {
            ThrowIfClosed();
            try
            {
                stream.setLength(value);
            }
            catch (CbVaultBinding.VaultException ex)
            {
                throw new CBFSVaultException(ex);
            }
        }
        #endregion

        /// <summary>
        /// The wrapped entry; a null value marks the stream as closed, which ThrowIfClosed checks
        /// before each operation.
        /// </summary>
        private CbVaultBinding.VaultEntry stream = null;

        #region Internal use only
        /// <summary>
        /// Only code in this assembly creates instances, and a null entry is rejected so that every
        /// new stream starts open.
        /// </summary>
        internal CBFSVaultStream(CbVaultBinding.VaultEntry stream)
        {
            if (stream == null)
                throw new CBFSVaultException("Cannot instantiate CBFSVaultStream object (this should never happen).");
            this.stream = stream;
        }

        override public int  Read(Byte[] buffer, int offset, int count)
        {
            ThrowIfClosed();
            if (!CanRead)
                throw new System.NotSupportedException("The stream does not support reading.");
            VerifyRWArgs(buffer, offset, count);
            try
            {
                return stream.Read(buffer, offset, count);
            }
            catch (CbVaultBinding.VaultException ex)
            {
                throw new CBFSVaultException(ex);
            }
        }

        override public void Write(Byte[] buffer, int offset, int count)
        {
            ThrowIfClosed();
            if (!CanWrite)
                throw new System.NotSupportedException("The stream does not support writing.");
            VerifyRWArgs(buffer, offset, count);
            try
            {
                stream.Write(buffer, offset, count);
            }
            catch (CbVaultBinding.VaultException ex)
            {
                throw new CBFSVaultException(ex);
            }
        }

        override public long Seek(long offset, System.IO.SeekOrigin origin)
        {
            ThrowIfClosed();
            if (!CanSeek)
                throw new System.NotSupportedException("The stream does not support seeking.");
            try
            {
                // The SeekOrigin values Begin, Current and End are 0, 1 and 2, and they are passed
                // on to the entry as those integers.
                return stream.Seek(offset, (int)origin);
            }
            catch (CbVaultBinding.VaultException ex)
            {
                throw new CBFSVaultException(ex);
            }
        }

        override public void Flush()
        {
            ThrowIfClosed();
            try
            {
                stream.Flush();
            }
            catch (CbVaultBinding.VaultException ex)
            {
                throw new CBFSVaultException(ex);
            }
        }
        #endregion

        ~CBFSVaultStream()
        {
            // The finalizer passes false, but Dispose still releases the entry, so an unclosed
            // stream frees it when collected.
            Dispose(false);
        }

        override protected void Dispose(bool disposing)
        {
            InternalClose();
            base.Dispose(disposing);
        }

        private void InternalClose()
        {
            // The null check makes the release happen once; later calls from Close, Dispose or the
            // finalizer do nothing.
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }
        private void ThrowIfClosed()
        {
            if (stream == null)
                throw new ObjectDisposedException((string)null, "The stream has already been closed.");
        }

        private void VerifyRWArgs(Byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new System.ArgumentNullException("Buffer must not be null.");
            if (offset < 0)
                throw new System.ArgumentOutOfRangeException("Offset must be greater than or equal to 0.");
            if (count < 0)
                throw new System.ArgumentOutOfRangeException("Count must be greater than or equal to 0.");
            // With a 10-byte buffer, offset 4 and count 6 pass because 10 is not over 10, while
            // count 7 sums to 11 and throws.
            if ((offset + count) > buffer.Length)
                throw new System.ArgumentException("The sum of offset and count must be less than or equal to buffer.Length.");
        }
    }
}
