using System;
using System.Runtime.InteropServices;

namespace CbVaultBinding
{
  /// <summary>
  /// A file opened in the vault: the native stream handle behind CBFSVaultStream. Every operation
  /// goes through the library's one stream entry point, chosen by operation code (500 read,
  /// 501 write, 502 seek, 503 flush, 504 close, 505 capability, 506 length, 507 set length,
  /// 508 last error), with the arguments as an array of pointers.
  /// </summary>
  internal sealed class VaultEntry : IDisposable {
    [DllImport("cbfsvault22", EntryPoint="CBFSVault_Stream", CallingConvention=CallingConvention.StdCall)]
    private static extern unsafe int NativeStream(IntPtr h, int op, IntPtr* args, void* result);
    [DllImport("libcbfsvault.so.22.0", EntryPoint="CBFSVault_Stream", CallingConvention=CallingConvention.StdCall)]
    private static extern unsafe int NativeStream_Linux(IntPtr h, int op, IntPtr* args, void* result);
    [DllImport("libcbfsvault.22.0.dylib", EntryPoint="CBFSVault_Stream", CallingConvention=CallingConvention.StdCall)]
    private static extern unsafe int NativeStream_Mac(IntPtr h, int op, IntPtr* args, void* result);

    private IntPtr handle;

    internal VaultEntry(IntPtr handle) {
      this.handle = handle;
    }

    ~VaultEntry() {
      Dispose();
    }

    private static unsafe int Call(IntPtr h, int op, IntPtr* args, void* result) {
      if (PlatformDetector.IsUnix()) return NativeStream_Linux(h, op, args, result);
      if (PlatformDetector.IsMacOS()) return NativeStream_Mac(h, op, args, result);
      return NativeStream(h, op, args, result);
    }

    /// <summary>
    /// Zero is success; any other code throws with the stream's own error text.
    /// </summary>
    private unsafe void Check(int code) {
      if (code == 0) return;
      if (handle == IntPtr.Zero) throw new VaultException(code, "(Invalid stream pointer.)");
      IntPtr text = IntPtr.Zero;
      Call(handle, 508, null, &text);
      throw new VaultException(code, Marshal.PtrToStringAnsi(text));
    }

    /// <summary>Capability 0 is read, 1 write, 2 seek.</summary>
    public unsafe bool getCapability(int capability) {
      IntPtr* args = stackalloc IntPtr[1];
      args[0] = (IntPtr)capability;
      bool result = false;
      Call(handle, 505, args, &result);
      return result;
    }

    public unsafe long getLength() {
      long result = 0;
      Call(handle, 506, null, &result);
      return result;
    }

    /// <summary>64-bit values go by address so that they keep their width in a 32-bit process.</summary>
    public unsafe void setLength(long length) {
      IntPtr* args = stackalloc IntPtr[1];
      args[0] = (IntPtr)(&length);
      Check(Call(handle, 507, args, null));
    }

    public int Read(byte[] buffer, int offset, int count) {
      return Transfer(500, buffer, offset, count);
    }

    public int Write(byte[] buffer, int offset, int count) {
      return Transfer(501, buffer, offset, count);
    }

    /// <summary>Reads (500) or writes (501) count bytes at offset; the native side gives the count done.</summary>
    private unsafe int Transfer(int op, byte[] buffer, int offset, int count) {
      int result = 0;
      fixed (byte* data = buffer) {
        IntPtr* args = stackalloc IntPtr[2];
        args[0] = (IntPtr)(data + offset);
        args[1] = (IntPtr)count;
        Check(Call(handle, op, args, &result));
      }
      return result;
    }

    public unsafe long Seek(long offset, int origin) {
      long result = 0;
      IntPtr* args = stackalloc IntPtr[2];
      args[0] = (IntPtr)(&offset);
      args[1] = (IntPtr)origin;
      Check(Call(handle, 502, args, &result));
      return result;
    }

    public unsafe void Flush() {
      Check(Call(handle, 503, null, null));
    }

    /// <summary>Closes the native file once; later calls do nothing.</summary>
    public unsafe void Dispose() {
      lock (this) {
        if (handle != IntPtr.Zero) {
          Call(handle, 504, null, null);
          handle = IntPtr.Zero;
        }
      }
      GC.SuppressFinalize(this);
    }
  }
}
