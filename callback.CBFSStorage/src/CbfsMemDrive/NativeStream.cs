/*
 * Exposes a native storage stream through one native entry point, called with the handle, an
 * operation code, an array of argument pointers and an output pointer. A nonzero return code is
 * turned into a CbfsException that carries the native error text. The instance owns the handle:
 * Close releases it once and clears it, and Dispose or the finalizer trigger that close.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace CbfsMemDrive
{
internal class NativeStream : NativeStreamBase, IDisposable {
  /// <summary>
  /// All four imports bind the same entry point and differ only in the output pointer type, so each
  /// operation can receive a bool, int or long result.
  /// </summary>
  [DllImport("cbfsstorage20", EntryPoint="CBFSStorage_Stream", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
  private static extern unsafe int StreamCall(IntPtr p0, int p1, IntPtr* p2, IntPtr p3);

  [DllImport("cbfsstorage20", EntryPoint="CBFSStorage_Stream", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
  private static extern unsafe int StreamCallBool(IntPtr p0, int p1, IntPtr* p2, bool* p3);

  [DllImport("cbfsstorage20", EntryPoint="CBFSStorage_Stream", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
  private static extern unsafe int StreamCallInt(IntPtr p0, int p1, IntPtr* p2, int* p3);

  [DllImport("cbfsstorage20", EntryPoint="CBFSStorage_Stream", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
  private static extern unsafe int StreamCallLong(IntPtr p0, int p1, IntPtr* p2, long* p3);

  /// <summary>
  /// Holds zero once the stream is closed. CheckResult then reports an invalid stream pointer
  /// instead of asking the native side for error text.
  /// </summary>
  private IntPtr handle = IntPtr.Zero;

  private bool disposed = false;

  protected NativeStream(IntPtr c) {
    this.handle = c;
  }
  ~NativeStream() {
    this.ReleaseResources(false);
  }
  public void Dispose() {
    this.ReleaseResources(true);
    GC.SuppressFinalize(this);
  }
  /// <summary>
  /// Closes at most once, whether called from Dispose or from the finalizer. The lock keeps two
  /// threads from both passing the disposed check.
  /// </summary>
  public void ReleaseResources(bool c) {
    lock (this) {
      if (!this.disposed) {
        this.Close();
        this.disposed = true;
      }
    }
  }
  /// <summary>
  /// Operation 508 writes a pointer to the error text into the allocated slot, and that pointer is
  /// read as an ANSI string. The finally block frees the slot even though the throw happens inside
  /// the try.
  /// </summary>
  private unsafe void CheckResult(int c) {
    if (c != 0) {
      if (this.handle == IntPtr.Zero) {
        throw new CbfsException(c, "(Invalid stream pointer.)");
      }
      IntPtr zero = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
      try {
        StreamCall(this.handle, 508, null, zero);
        throw new CbfsException(c, Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(zero)));
      } finally {
        Marshal.FreeHGlobal(zero);
      }
    }
  }
  /// <summary>
  /// The return code is not checked here. The method returns whatever the native call left in
  /// result, which starts as false.
  /// </summary>
  public unsafe override bool SetFlag(int c) {
    IntPtr[] array = new IntPtr[1];
    bool result = false;
    array[0] = (IntPtr) c;
    fixed (IntPtr* ptr = array) {
      StreamCallBool(this.handle, 505, ptr, &result);
      return result;
    }
  }
  public unsafe override long GetSize() {
    long result = (long) 0;
    // The return code is not checked, and result stays 0 unless the native call writes it.
    StreamCallLong(this.handle, 506, null, &result);
    return result;
  }
  /// <summary>
  /// The length is passed as a pointer to an 8-byte unmanaged value, not placed in the IntPtr slot
  /// itself. That memory is freed in finally even when CheckResult throws.
  /// </summary>
  public unsafe override void SetLength(long c) {
    IntPtr[] array = new IntPtr[1];
    array[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
    Marshal.WriteInt64(array[0], c);
    try {
      fixed(IntPtr* ptr = array) {
        this.CheckResult(StreamCall(this.handle, 507, ptr, IntPtr.Zero));
      }
    } finally {
      if (array[0] != IntPtr.Zero) {
        Marshal.FreeHGlobal(array[0]);
      }
    }
  }
  /// <summary>
  /// Pins the buffer so its address stays fixed while native code fills it. Slot 0 holds the
  /// address of element e and slot 1 holds the count f. For example, reading 100 bytes at offset 16
  /// passes &amp;c[16] and 100 and returns the count the native call wrote into result.
  /// </summary>
  public unsafe override int Read(byte[] c, int e, int f) {
    IntPtr[] array = new IntPtr[2];
    int result = 0;
    GCHandle gCHandle = GCHandle.Alloc(c, GCHandleType.Pinned);
    array[0] = Marshal.UnsafeAddrOfPinnedArrayElement(c, e);
    array[1] = (IntPtr) f;
    try {
      fixed (IntPtr* ptr = array) {
        this.CheckResult(StreamCallInt(this.handle, 500, ptr, &result));
      }
    } finally {
      gCHandle.Free();
    }
    return result;
  }
  /// <summary>
  /// Uses the same argument layout as Read, taking data from c[e] onward. The pin is released in
  /// finally even when CheckResult throws.
  /// </summary>
  public unsafe override int Write(byte[] c, int e, int f) {
    IntPtr[] array = new IntPtr[2];
    int result = 0;
    GCHandle gCHandle = GCHandle.Alloc(c, GCHandleType.Pinned);
    array[0] = Marshal.UnsafeAddrOfPinnedArrayElement(c, e);
    array[1] = (IntPtr) f;
    try {
      fixed (IntPtr* ptr = array) {
        this.CheckResult(StreamCallInt(this.handle, 501, ptr, &result));
      }
    } finally {
      gCHandle.Free();
    }
    return result;
  }
  /// <summary>
  /// The offset is passed as a pointer to an unmanaged 8-byte value and the origin as the second
  /// slot. The resulting position comes back through the long result.
  /// </summary>
  public unsafe override long Seek(long c, int e) {
    IntPtr[] array = new IntPtr[2];
    long result = (long) 0;
    array[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
    Marshal.WriteInt64(array[0], c);
    array[1] = (IntPtr) e;
    try {
      fixed (IntPtr* ptr = array) {
        this.CheckResult(StreamCallLong(this.handle, 502, ptr, &result));
      }
    } finally {
      if (array[0] != IntPtr.Zero) {
        Marshal.FreeHGlobal(array[0]);
      }
    }
    return result;
  }
  public unsafe override void Flush() {
    this.CheckResult(StreamCall(this.handle, 503, null, IntPtr.Zero));
  }
  /// <summary>
  /// Sends the close operation only while a handle is held, then clears the handle, so repeated
  /// calls do nothing further.
  /// </summary>
  public unsafe override void Close() {
    lock (this) {
      if (this.handle != IntPtr.Zero) {
        StreamCall(this.handle, 504, null, IntPtr.Zero);
        this.handle = IntPtr.Zero;
      }
    }
  }
}
}
