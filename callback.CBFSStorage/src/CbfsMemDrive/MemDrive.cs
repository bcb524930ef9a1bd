/*
 * Wraps a native CBMemDrive object from the cbfsstorage20 library and relays its callbacks to
 * managed code. The constructor pins no memory but allocates a GCHandle to this instance and
 * passes it with the callback delegate to the native create call, so native code can later reach
 * this object through DispatchCallback. Most members are thin accessors that pass a numeric
 * property id and an array index to the shared Get and Set entry points. They return a default
 * while the handle is zero and throw CbfsException with the native last-error text when a set
 * returns nonzero. DispatchCallback serves stream requests from the streams dictionary and raises
 * events on the owner's IFileEventSink, turning any exception into the event error code it
 * returns. Release destroys the native object and frees the handle, after which the accessors fall
 * back to their defaults.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;

namespace CbfsMemDrive {
  internal sealed partial class MemDrive: IDisposable {

    #region NET_PINVOKES

    /// <summary>
    /// Receives the callback, the pointer form of hGC (handed back later as lpObj in
    /// DispatchCallback), a key and bind flags. Returns zero on failure, which the constructor
    /// turns into an exception.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Create", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern IntPtr CBFSStorage_CBMemDrive_Create(UnmanagedCallbackOne pMethod, IntPtr pObject, String pKey, int bindFlags);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Destroy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int CBFSStorage_CBMemDrive_Destroy(IntPtr lpHandle);

    /// <summary>
    /// Every Get overload binds the same native export and differs only in the declared return
    /// type, so the marshaller reads the one native result as int, IntPtr, bool or string pointer.
    /// Callers pass null for lpcbVal except in the 64-bit reads.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern unsafe int GetIntProperty(IntPtr lpHandle, int propid, int arridx, int i, long* lpcbVal);

    /// <summary>
    /// Callers ignore the returned IntPtr and read the 64-bit value that the native side writes
    /// through lpcbVal into a local they pass by address.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern unsafe IntPtr GetLongProperty(IntPtr lpHandle, int propid, int arridx, int i, long* lpcbVal);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern unsafe bool GetBoolProperty(IntPtr lpHandle, int propid, int arridx, int i, long* lpcbVal);

    /// <summary>
    /// The returned pointer refers to native string memory; callers turn it into a managed string
    /// with Marshal.PtrToStringAnsi or PtrToStringUni.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern unsafe IntPtr GetAnsiStringProperty(IntPtr lpHandle, int propid, int arridx, int i, long* lpcbVal);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Get", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern unsafe IntPtr GetUniStringProperty(IntPtr lpHandle, int propid, int arridx, int i, long* lpcbVal);

    /// <summary>
    /// All Set overloads bind one native export and return zero on success or an error code
    /// otherwise. Callers always pass 0 as the last argument.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int SetIntProperty(IntPtr lpHandle, int propid, int arridx, int i, int v);

    /// <summary>
    /// The value goes by reference, so the native side receives a pointer to the 64-bit integer
    /// rather than the value itself.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int SetLongProperty(IntPtr lpHandle, int propid, int arridx, ref long v, int cbVal);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int SetBoolProperty(IntPtr lpHandle, int propid, int arridx, bool bVal, int cbVal);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int SetAnsiStringProperty(IntPtr lpHandle, int propid, int arridx, String lpValue, int cbVal);

    /// <summary>
    /// CharSet.Unicode makes lpValue marshal as UTF-16; callers use this overload with the ids
    /// 10000 above their ANSI counterparts whenever IsMonoOnUnix is false.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Set", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int SetUniStringProperty(IntPtr lpHandle, int propid, int arridx, String lpValue, int cbVal);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_Do", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern unsafe int CBFSStorage_CBMemDrive_Do(IntPtr lpHandle, int methid, int cparam, IntPtr* param, int* cbparam, long* lpcbVal);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_GetLastErrorCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int CBFSStorage_CBMemDrive_GetLastErrorCode(IntPtr lpHandle);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_GetLastError", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern IntPtr CBFSStorage_CBMemDrive_GetLastError(IntPtr lpHandle);

    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_GetEventErrorCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int CBFSStorage_CBMemDrive_GetEventErrorCode(IntPtr lpHandle);

    /// <summary>
    /// Stores the code and text that DispatchCallback later reads back through GetEventErrorCode as
    /// its return value.
    /// </summary>
    [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBMemDrive_SetEventErrorAndCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int CBFSStorage_CBMemDrive_SetEventErrorAndCode(IntPtr lpHandle, int errorCode, string errorDescription);

    #endregion

    #region UNIX_PINVOKES

    /// <summary>
    /// Called only from initSO, and only when IsMonoOnUnix would be true.
    /// </summary>
    [DllImport("crypto", EntryPoint = "X509_TRUST_cleanup")]
    protected static extern void X509_TRUST_cleanup();

    [DllImport("ssl", EntryPoint = "SSL_load_error_strings")]
    protected static extern void SSL_load_error_strings();

    [DllImport("libz", EntryPoint = "inflateEnd")]
    protected static extern int inflateEnd(IntPtr strm);

    #endregion

    /// <summary>
    /// A normal (not pinned) handle whose IntPtr is passed to native code and comes back as lpObj,
    /// where DispatchCallback recovers this instance through Target; Release frees it.
    /// </summary>
    private GCHandle hGC;
    /// <summary>
    /// Cached platform test: null means not yet computed; IsMonoOnUnix fills it on first use.
    /// </summary>
    private static bool? monoOnUnix;

    /// <summary>
    /// Windows file times count from the start of 1601 UTC, and ToFileTimeUtc throws
    /// ArgumentOutOfRangeException for earlier instants, so such values map to 0 instead. For
    /// example, a UTC value in the year 1600 yields 0, while any value in 1601 or later yields its
    /// file time.
    /// </summary>
    private static long DateToFileTime(DateTime value)
    {
      // Local values are converted to UTC before the year test, so a local time in early 1601 that
      // falls in 1600 once converted also maps to 0; Unspecified values are tested as they stand.
      bool tooEarly = value.Kind == DateTimeKind.Local ? value.ToUniversalTime().Year < 1601 : value.Year < 1601;
      return tooEarly ? 0L : value.ToFileTimeUtc();
    }

    private string GetLastErrorMessage(IntPtr handle)
    {
      // Reads the native last-error text as ANSI for the message of thrown CbfsExceptions.
      return string.Copy(Marshal.PtrToStringAnsi(CBFSStorage_CBMemDrive_GetLastError(handle)));
    }

    private int GetLastErrorCode(IntPtr handle)
    {
      return CBFSStorage_CBMemDrive_GetLastErrorCode(handle);
    }

    private int GetEventErrorCode(IntPtr handle)
    {
      return CBFSStorage_CBMemDrive_GetEventErrorCode(handle);
    }

    /// <summary>
    /// A null error clears the event error with code 0 and no text; otherwise the exception's code
    /// and text are stored, and DispatchCallback returns that code to native code.
    /// </summary>
    public void SetError(CbfsException error)
    {
      if (error == null) {
        CBFSStorage_CBMemDrive_SetEventErrorAndCode(hObj, 0, null);
      } else {
        CBFSStorage_CBMemDrive_SetEventErrorAndCode(hObj, error.GetErrorCode(), error.GetMessageText());
      }
    }

    /// <summary>
    /// The native object handle; it stays zero if creation fails and is set back to zero in
    /// Release, and every accessor tests it before calling native code.
    /// </summary>
    IntPtr hObj = IntPtr.Zero;

    /// <summary>
    /// Set from the owner passed to the constructor; while it is null, DispatchCallback returns 0
    /// at once and handles no request, including stream requests.
    /// </summary>
    IFileEventSink eventSink = null;

    /// <summary>
    /// The delegate is held in an instance field so it stays reachable as long as this object does.
    /// A delegate referenced only by the P/Invoke argument could be collected while native code
    /// still holds its function pointer.
    /// </summary>
    unsafe UnmanagedCallbackOne cbk = new UnmanagedCallbackOne(MemDrive.DispatchCallback);
    private bool disposed = false;
    private bool active = true;
    /// <summary>
    /// Streams keyed by the 32-bit handle that native code passes in callbacks; FindStream yields
    /// null for a key that is not present.
    /// </summary>
    private Dictionary<int, Stream> streams = new Dictionary<int, Stream>();
    FileCollection files = null;
    StatisticsCollection statistics = null;
    FolderCollection folders = null;

    /// <summary>
    /// Order matters here: hGC must exist before the create call because its pointer goes to native
    /// code, and the collections are built only after the native object exists and the key is set.
    /// An owner that is not an IFileEventSink makes the cast throw InvalidCastException before
    /// anything is allocated, while a null owner leaves eventSink null.
    /// </summary>
    public unsafe MemDrive(object owner, object styleCollections, String key)
    {
      this.eventSink = (IFileEventSink)(owner);
      this.hGC = GCHandle.Alloc(this);

      // Bind flag 0 is passed on Mono under Unix or macOS and 1 on every other runtime.
      this.hObj = CBFSStorage_CBMemDrive_Create(cbk, (IntPtr)this.hGC, null, (MemDrive.IsMonoOnUnix() ? 0 : 1));

      if (this.hObj == IntPtr.Zero) throw new CbfsException(-1,"Fatal error: cannot create internal object.");

      // The key is written as an ANSI string to property 249; the returned code is not checked.
      SetAnsiStringProperty(this.hObj, 249, 0, key, 0);

      this.files = new FileCollection(this);
      this.statistics = new StatisticsCollection(this);
      this.folders = new FolderCollection(this);
    }

    /// <summary>
    /// Runs the same Release path as Dispose when Dispose was never called.
    /// </summary>
    ~MemDrive()
    {
      this.Release(false);
    }

    /// <summary>
    /// The empty catch keeps type initialization from failing when initSO throws, for example with
    /// DllNotFoundException or EntryPointNotFoundException if libz, ssl or crypto cannot be loaded.
    /// </summary>
    static MemDrive()
    {
      monoOnUnix = null;
      try {
        initSO();
      } catch {
      }
    }

    private static void initSO()
    {
      // Same test as IsMonoOnUnix, computed again here rather than read from the cache.
      bool ui = Type.GetType("Mono.Runtime") != (Type)null && (System.Environment.OSVersion.Platform == System.PlatformID.Unix || System.Environment.OSVersion.Platform == System.PlatformID.MacOSX);

      if (ui) {
        // Calling into libz, crypto and ssl makes the runtime resolve those libraries during type
        // initialization. inflateEnd with a null stream returns an error code without touching
        // memory, and that result is ignored.
        inflateEnd(IntPtr.Zero);

        X509_TRUST_cleanup();
        SSL_load_error_strings();
      }
    }

    /// <summary>
    /// True only when the Mono.Runtime type exists and the platform is Unix or MacOSX. The result
    /// is cached on first call; concurrent first calls compute the same value, so the unlocked
    /// write is harmless.
    /// </summary>
    private static bool IsMonoOnUnix()
    {
      if (monoOnUnix == null) {
        monoOnUnix = Type.GetType("Mono.Runtime") != (Type)null && (System.Environment.OSVersion.Platform == System.PlatformID.Unix || System.Environment.OSVersion.Platform == System.PlatformID.MacOSX);
      }
      return (bool) monoOnUnix;
    }

    /// <summary>
    /// SuppressFinalize runs after Release, so the finalizer does not repeat the release once
    /// Dispose has completed.
    /// </summary>
    public void Dispose()
    {
      this.Release(true);
      System.GC.SuppressFinalize(this); 
    }

    /// <summary>
    /// The disposed flag is tested before the lock and set after it is released. Inside the lock
    /// the native object is destroyed and hObj is zeroed, so later accessor calls return defaults
    /// instead of using a stale handle, and hGC is freed only if it is still allocated.
    /// </summary>
    public void Release(bool disposing)
    {
      if (disposed) return;

      bool lockTaken = false;
      try {
        System.Threading.Monitor.Enter(this, ref lockTaken);

        if (hObj != IntPtr.Zero) CBFSStorage_CBMemDrive_Destroy(hObj);
        this.hObj = IntPtr.Zero;

        if (hGC.IsAllocated) hGC.Free();
      } finally {
        if (lockTaken) System.Threading.Monitor.Exit(this);
      }

      disposed = true;
    }

    /// <summary>
    /// lpStream points at a 32-bit integer that is the dictionary key; the integer is read and then
    /// looked up.
    /// </summary>
    internal Stream GetStreamByHandle(IntPtr lpStream)
    {
      return FindStream(Marshal.ReadInt32(lpStream));
    }

    internal Stream FindStream(int streamhandle)
    {
      Stream retval = null;
      
      streams.TryGetValue(streamhandle, out retval);
      
      return retval;
    }

    /// <summary>
    /// Single entry point for every native callback. lpObj is the GCHandle pointer given at
    /// creation; lpvparam holds one pointer-sized slot per parameter, and lpcbparam holds matching
    /// sizes, with index 1 used as a byte count or buffer capacity. Unknown ids fall through to the
    /// default case and only return the current event error code.
    /// </summary>
    internal static unsafe int DispatchCallback(IntPtr lpObj, int id, int cparams, IntPtr* lpvparam, int* lpcbparam)
    {
      // Converting the IntPtr back to GCHandle and reading Target recovers the MemDrive instance
      // registered in the constructor.
      MemDrive cppObj = (MemDrive)((GCHandle)lpObj).Target;

      if (!(cppObj != null && cppObj.eventSink != null)) return 0;
      
      // Affinity is begun here and ended in the finally block. An exception thrown by a handler
      // or a stream is reported to the engine as the event error, not thrown into native code.
      System.Threading.Thread.BeginThreadAffinity();
      
      Stream stream;
      byte[] array;

      try {
      switch(id) {
        // Read request: slot 0 identifies the stream, lpcbparam[1] holds the requested byte count
        // and then receives the count actually read. The whole requested-length buffer is copied
        // to native memory at slot 1, so with 4096 requested and 100 available, the count becomes
        // 100 and the remaining 3996 copied bytes are zeros.
        case 500:
          stream = cppObj.GetStreamByHandle(lpvparam[0]);
          array = new byte[*(lpcbparam+1)];
            
          *(lpcbparam+1) = stream.Read(array, 0, array.Length);
          Marshal.Copy(array, 0, lpvparam[1], array.Length);
          break;
        // Write request: lpcbparam[1] bytes are copied from the native buffer at slot 1 and
        // written to the stream, and the full length is reported back as written.
        case 501:
          stream = cppObj.GetStreamByHandle(lpvparam[0]);
          array = new byte[*(lpcbparam+1)];
          Marshal.Copy(lpvparam[1], array, 0, *(lpcbparam+1));

          stream.Write(array, 0, array.Length);
          *(lpcbparam+1) = array.Length;
          break;
        // Seek request: slot 1 points to a 64-bit offset that is replaced by the new position, and
        // slot 2 points to a 32-bit origin cast to SeekOrigin. For example, offset 10 with origin
        // 2 (End) on a 100-byte stream stores 110.
        case 502:
          {
            stream = cppObj.GetStreamByHandle(lpvparam[0]);
            long lPos = Marshal.ReadInt64(lpvparam[1]);
            SeekOrigin seekOrigin = (SeekOrigin) Marshal.ReadInt32(lpvparam[2]);

            Marshal.WriteInt64(lpvparam[1], stream.Seek(lPos, seekOrigin));
          }
          break;
        case 503:
          stream = cppObj.GetStreamByHandle(lpvparam[0]);
          stream.Flush();
          
          break;
        // Close tolerates an unknown handle, since FindStream then returns null; the closed stream
        // remains in the dictionary.
        case 504:
          stream = cppObj.GetStreamByHandle(lpvparam[0]);
          if (stream != null) stream.Close();

          break;
        case 505:
          break;
        // Writes the stream length as a pointer-sized value. In a 32-bit process a length above
        // int.MaxValue makes the IntPtr conversion throw OverflowException, which the catch below
        // turns into a -1 event error.
        case 506:
          stream = cppObj.GetStreamByHandle(lpvparam[0]);
          Marshal.WriteIntPtr(lpvparam[1], (IntPtr) stream.Length);
          
          break;
        
        // Ejected event: the parameter travels as the slot value itself, not through a pointer;
        // the one-element array lets the handler change it before it is written back into the
        // slot.
        case 1:
          {
            int[] cb = { (int)lpvparam[0] };

            cppObj.eventSink.FireEjected(cb);

            lpvparam[0] = (IntPtr)cb[0];
          }
        break;
        // Error event: the code is the value in slot 0, and the description is decoded as ANSI on
        // Mono under Unix and as UTF-16 elsewhere.
        case 2:
          {
            int ErrorCode = (int)lpvparam[0];
            String Description = MemDrive.IsMonoOnUnix() ? Marshal.PtrToStringAnsi(lpvparam[1]) : Marshal.PtrToStringUni(lpvparam[1]);
            cppObj.eventSink.FireError(ErrorCode, Description);
          }
        break;
        // Password request: the key and current password are decoded, and the handler may replace
        // lpPassword[0]. StringToBuffer receives the new password, the native buffer at slot 1 and
        // the capacity in lpcbparam[1], and its result is stored in that same slot; the handler's
        // result goes back into slot 2.
        case 3:
          {
            string lpKey = MemDrive.IsMonoOnUnix() ? Marshal.PtrToStringAnsi(lpvparam[0]) : Marshal.PtrToStringUni(lpvparam[0]);
            String[] lpPassword = new String[] { MemDrive.IsMonoOnUnix() ? Marshal.PtrToStringAnsi(lpvparam[1]) : Marshal.PtrToStringUni(lpvparam[1]) };
            int[] retVal = { (int)lpvparam[2] };

            cppObj.eventSink.FireFilePasswordNeeded(lpKey, lpPassword, retVal);
            *(lpcbparam+1) = EncodingUtil.StringToBuffer(lpPassword[0], lpvparam[1], *(lpcbparam+1), MemDrive.IsMonoOnUnix());

            lpvparam[2] = (IntPtr)retVal[0];
          }
        break;
        // Progress event: slots 3 and 4 are read as booleans by testing for nonzero, and the
        // handler's Cancel choice is written back as 1 or 0.
        case 4:
          {
            int Reserved = (int)lpvparam[0];
            int ProgressType = (int)lpvparam[1];
            int Value = (int)lpvparam[2];
            
            bool IsComplete = (lpvparam[3] != IntPtr.Zero);
            bool[] Cancel = { (lpvparam[4] != IntPtr.Zero) };

            cppObj.eventSink.FireProgress(Reserved, ProgressType, Value, IsComplete, Cancel);

            lpvparam[4] = Cancel[0] ? (IntPtr)1 : IntPtr.Zero;
          }
        break;
      
        default: break;
      }
      } catch (CbfsException ex) {
        // A CbfsException keeps its own code; any other exception is reported with code -1 and its
        // message, so no managed exception reaches native code.
        cppObj.SetError(ex);
      } catch (Exception ex) {
        cppObj.SetError(new CbfsException(-1, ex.Message));
      } finally {
        System.Threading.Thread.EndThreadAffinity();
      }
            
      // Returns the event error the native object holds, which the catch blocks set through
      // SetError when a handler or stream throws.
      return cppObj.GetEventErrorCode(cppObj.hObj); 
    }

    /// <summary>
    /// Returns null both for a zero handle and when GetEncoding throws, for example on an
    /// unsupported code page number read from property 2010.
    /// </summary>
    internal unsafe String GetCodePageName()
    {
      int iCharset;

      if (hObj == IntPtr.Zero) return null;

      try {
        iCharset = GetIntProperty(hObj, 2010, 0, 0, null);

        // On Mono under Unix a stored 0 is replaced with code page 28591. On other runtimes 0
        // reaches GetEncoding, which then returns the default encoding.
        if (iCharset == 0 && MemDrive.IsMonoOnUnix()) iCharset = 28591;

        return System.Text.Encoding.GetEncoding(iCharset).BodyName;
      } catch {
        return null;
      }
    }

    /// <summary>
    /// Read as ANSI on every runtime; Cbmemdrive.RuntimeLicense reads this property and replaces a
    /// null result with an empty string.
    /// </summary>
    internal unsafe String GetCharsetName()
    {
      if (hObj == IntPtr.Zero) return null;
      else return Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 2011, 0, 0, null));
    }

    /// <summary>
    /// Unlike the getters, a zero handle makes this a silent no-op rather than a returned default;
    /// a nonzero native result becomes a CbfsException carrying that code and the last-error text.
    /// </summary>
    internal void SetCharsetName(String s)
    {
      int en;
      if (hObj == IntPtr.Zero) return;
      en = SetAnsiStringProperty(hObj, 2011, 0, s, 0);
      
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetMode()
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 1, 0, 0, null);
    }

    internal void SetMode(int v)
    {
      int en;
      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 1, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    /// <summary>
    /// Index goes to the native arridx argument, so one property id addresses a list of values;
    /// scalar accessors such as GetMode pass 0 there.
    /// </summary>
    internal unsafe int GetAttribute(int Index)
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 2, Index, 0, null);
    }

    internal void SetAttribute(int Index, int v)
    {
      int en;
      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 2, Index, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    /// <summary>
    /// The bool return is marshalled directly from the native result; a zero handle gives false.
    /// </summary>
    internal unsafe bool GetEnabledAt(int Index)
    {
      if (hObj == IntPtr.Zero) return false;
      
      return GetBoolProperty(hObj, 3, Index, 0, null);
    }

    internal void SetEnabledAt(int Index, bool v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetBoolProperty(hObj, 3, Index, v, 0);

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    
    internal unsafe int GetOffset(int index)
    {
      if (hObj == IntPtr.Zero) return 0;

      return GetIntProperty(hObj, 4, index, 0, null);
    }

    internal void SetOffset(int index, int value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 4, index, value, 0);

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    /// <summary>
    /// A zero handle yields an empty string, but a null pointer from native code yields null, since
    /// PtrToStringAnsi and PtrToStringUni return null for IntPtr.Zero. The ANSI id 5 is used on
    /// Mono under Unix and the Unicode id 10005 elsewhere.
    /// </summary>
    internal unsafe String GetName(int index)
    {
      if (hObj == IntPtr.Zero) 
        return "";
      else
        return 
          MemDrive.IsMonoOnUnix() ? 
              Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 5, index, 0, null))
              :
              Marshal.PtrToStringUni(GetUniStringProperty(hObj, 10005, index, 0, null))
              ;
    }

    /// <summary>
    /// The id choice mirrors GetName, so a value written on one runtime is read back through the
    /// matching id on that same runtime.
    /// </summary>
    internal void SetName(int index, String value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
        en = MemDrive.IsMonoOnUnix() ? 
        SetAnsiStringProperty(hObj, 5, index, value, 0) 
        :
        SetUniStringProperty(hObj, 10005, index, value, 0)
        ;

        if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    internal unsafe int GetCapacity()
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 6, 0, 0, null);
    }

    internal void SetCapacity(int v)
    {
      int en;
      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 6, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    internal unsafe int GetLimit(int index)
    {
      if (hObj == IntPtr.Zero) return 0;

      return GetIntProperty(hObj, 7, index, 0, null);
    }

    internal void SetLimit(int index, int value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 7, index, value, 0);

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe bool GetFlagAt(int index)
    {
      if (hObj == IntPtr.Zero) return false;

      return GetBoolProperty(hObj, 8, index, 0, null);
    }

    internal void SetFlagAt(int index, bool value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetBoolProperty(hObj, 8, index, value, 0);

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetTimeout(int index)
    {
      if (hObj == IntPtr.Zero) return 0;

      return GetIntProperty(hObj, 9, index, 0, null);
    }

    internal void SetTimeout(int index, int value)
    {
      int en;
      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 9, index, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe String GetLabel(int index)
    {
      if (hObj == IntPtr.Zero) 
        return "";
      else
        return 
          MemDrive.IsMonoOnUnix() ? 
          Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 10, index, 0, null))
          :
          Marshal.PtrToStringUni(GetUniStringProperty(hObj, 10010, index, 0, null));
    }

    internal void SetLabel(int index, String value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;

      en = MemDrive.IsMonoOnUnix() ? 
        SetAnsiStringProperty(hObj, 10, index, value, 0) 
        :
        SetUniStringProperty(hObj, 10010, index, value, 0)
        ;

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    
    internal unsafe bool IsReadOnly()
    {
      if (hObj == IntPtr.Zero) return false;
      return GetBoolProperty(hObj, 11, 0, 0, null);
    }

    internal unsafe int GetPageSize()
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 12, 0, 0, null);
    }

    internal void SetPageSize(int v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 12, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe bool GetCompressed()
    {
      if (hObj == IntPtr.Zero) return false;
      return GetBoolProperty(hObj, 13, 0, 0, null);
    }

    internal void SetCompressed(bool v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetBoolProperty(hObj, 13, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetLevel()
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 14, 0, 0, null);
    }

    internal void SetLevel(int v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 14, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetRetries()
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 15, 0, 0, null);
    }

    internal void SetRetries(int v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 15, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe String GetPassword()
    {
      if (hObj == IntPtr.Zero) 
        return "";
      else
        return 
          MemDrive.IsMonoOnUnix() ? 
            Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 16, 0, 0, null))
             :
            Marshal.PtrToStringUni(GetUniStringProperty(hObj, 10016, 0, 0, null));
    }

    internal void SetPassword(String v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = 
        MemDrive.IsMonoOnUnix() ?
        SetAnsiStringProperty(hObj, 16, 0, v, 0) 
        : 
        SetUniStringProperty(hObj, 10016, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe String GetUserName()
    {
      if (hObj == IntPtr.Zero) 
        return "";
      else
        return 
          MemDrive.IsMonoOnUnix() ? 
            Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 17, 0, 0, null))
             :
            Marshal.PtrToStringUni(GetUniStringProperty(hObj, 10017, 0, 0, null));
    }

    internal void SetUserName(String v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = 
        MemDrive.IsMonoOnUnix() ?
        SetAnsiStringProperty(hObj, 17, 0, v, 0) 
        : 
        SetUniStringProperty(hObj, 10017, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe bool IsLocked()
    {
      if (hObj == IntPtr.Zero) return false;
      return GetBoolProperty(hObj, 18, 0, 0, null);
    }

    /// <summary>
    /// The native value is a Windows file time; a zero handle returns the file-time epoch, since
    /// FromFileTimeUtc(0) maps to the start of 1601 UTC.
    /// </summary>
    internal unsafe DateTime GetCreatedTime()
    {
      if (hObj == IntPtr.Zero) return DateTime.FromFileTimeUtc(0);
      
      long lpcbValueDateValue = 0;
      GetLongProperty(hObj, 19, 0, 0, &lpcbValueDateValue);
      return DateTime.FromFileTimeUtc(lpcbValueDateValue);
    }

    internal unsafe String GetComment()
    {
      if (hObj == IntPtr.Zero) 
        return "";
      else
        return 
          MemDrive.IsMonoOnUnix() ? 
            Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 20, 0, 0, null))
             :
            Marshal.PtrToStringUni(GetUniStringProperty(hObj, 10020, 0, 0, null));
    }

    internal void SetComment(String v)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = 
        MemDrive.IsMonoOnUnix() ?
        SetAnsiStringProperty(hObj, 20, 0, v, 0) 
        : 
        SetUniStringProperty(hObj, 10020, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetVersion()
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 21, 0, 0, null);
    }

    internal void SetVersion(int index)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 21, 0, index, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    /// <summary>
    /// Indexed 64-bit property: the value is read through a pointer to a local, and the setter
    /// passes it by reference.
    /// </summary>
    internal unsafe long GetPosition(int index)
    {
      if (hObj == IntPtr.Zero) return 0L;
      long lpcbValueStreamCreateTime = 0;
      GetLongProperty(hObj, 22, index, 0, &lpcbValueStreamCreateTime);
      return lpcbValueStreamCreateTime;
    }

    internal void SetPosition(int index, long lpcbValueStreamCreateTime)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetLongProperty(hObj, 22, index, ref lpcbValueStreamCreateTime, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetBlockSize(int index)
    {
      if (hObj == IntPtr.Zero) return 0;

      return GetIntProperty(hObj, 23, index, 0, null);
    }

    internal void SetBlockSize(int index, int value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 23, index, value, 0);

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe String GetAlias(int index)
    {
      if (hObj == IntPtr.Zero) 
        return "";
      else
        return 
          MemDrive.IsMonoOnUnix() ? 
          Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 24, index, 0, null))
          :
          Marshal.PtrToStringUni(GetUniStringProperty(hObj, 10024, index, 0, null));
    }

    internal void SetAlias(int index, String value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;

      en = MemDrive.IsMonoOnUnix() ? 
        SetAnsiStringProperty(hObj, 24, index, value, 0) 
        :
        SetUniStringProperty(hObj, 10024, index, value, 0)
        ;

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    internal unsafe int GetBufferSize()
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 25, 0, 0, null);
    }

    internal void SetBufferSize(int v)
    {
      int en;
      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 25, 0, v, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }
    internal unsafe int GetChunkSize()
    {
      if (hObj == IntPtr.Zero) return 0;

      return GetIntProperty(hObj, 26, 0, 0, null);
    }

    internal void SetChunkSize(int value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 26, 0, value, 0);

      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    /// <summary>
    /// 64-bit properties are read into a local whose address is passed, and they stay 0 when the
    /// handle is zero.
    /// </summary>
    internal unsafe long GetTotalBytes()
    {
      if (hObj == IntPtr.Zero) return 0L;
      long lpcbValueDriveThreads = 0;
      GetLongProperty(hObj, 27, 0, 0, &lpcbValueDriveThreads);
      return lpcbValueDriveThreads;
    }

    internal unsafe long GetFreeBytes()
    {
      if (hObj == IntPtr.Zero) return 0L;
      long lpcbValueUpdateInterval = 0;
      GetLongProperty(hObj, 28, 0, 0, &lpcbValueUpdateInterval);
      return lpcbValueUpdateInterval;
    }

    internal unsafe bool IsHidden()
    {
      if (hObj == IntPtr.Zero) return false;
      return GetBoolProperty(hObj, 29, 0, 0, null);
    }

    internal void SetHidden(bool value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetBoolProperty(hObj, 29, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe bool IsSystem()
    {
      if (hObj == IntPtr.Zero) return false;
      return GetBoolProperty(hObj, 30, 0, 0, null);
    }

    internal void SetSystem(bool value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetBoolProperty(hObj, 30, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe bool IsArchived(){
      if (hObj == IntPtr.Zero) return false;
      return GetBoolProperty(hObj, 31, 0, 0, null);
    }

    internal void SetArchived(bool value)
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetBoolProperty(hObj, 31, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetAccessMode() 
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 32, 0, 0, null);
    }

    internal void SetAccessMode(int value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 32, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetShareMode() 
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 33, 0, 0, null);
    }

    internal void SetShareMode(int value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 33, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe long GetMaxSize() 
    {
      if (hObj == IntPtr.Zero) return 0L;
      
      long lpcbValue = 0;
      GetLongProperty(hObj, 34, 0, 0, &lpcbValue);
      return lpcbValue;
    }

    internal void SetMaxSize(long value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetLongProperty(hObj, 34, 0, ref value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetQuota() 
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 35, 0, 0, null);
    }

    internal void SetQuota(int value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 35, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe bool IsTemporary() 
    {
      if (hObj == IntPtr.Zero) return false;
      return GetBoolProperty(hObj, 36, 0, 0, null);
    }

    internal void SetTemporary(bool value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetBoolProperty(hObj, 36, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetSectorSize() 
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 37, 0, 0, null);
    }

    internal void SetSectorSize(int value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetIntProperty(hObj, 37, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe long GetAllocatedBytes() 
    {
      if (hObj == IntPtr.Zero) return 0L;
      long lpcbValueLastQueryTime = 0;
      GetLongProperty(hObj, 38, 0, 0, &lpcbValueLastQueryTime);
      return lpcbValueLastQueryTime;
    }

    internal unsafe String GetDescription() 
    {
      if (hObj == IntPtr.Zero) 
        return "";
      else
        return 
          MemDrive.IsMonoOnUnix() ? 
            Marshal.PtrToStringAnsi(GetAnsiStringProperty(hObj, 39, 0, 0, null))
             :
            Marshal.PtrToStringUni(GetUniStringProperty(hObj, 10039, 0, 0, null));
    }

    internal void SetDescription(String value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = 
        MemDrive.IsMonoOnUnix() ?
        SetAnsiStringProperty(hObj, 39, 0, value, 0) 
        : 
        SetUniStringProperty(hObj, 10039, 0, value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    /// <summary>
    /// Returns the raw 64-bit value with no DateTime conversion, unlike GetCreatedTime.
    /// </summary>
    internal unsafe long GetLastModifiedTicks() 
    {
      if (hObj == IntPtr.Zero) return 0L;
      long lpcbValue = 0;
      GetLongProperty(hObj, 40, 0, 0, &lpcbValue);
      return lpcbValue;
    }

    internal void SetLastModifiedTicks(long value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetLongProperty(hObj, 40, 0, ref value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe long GetLastAccessTicks() 
    {
      if (hObj == IntPtr.Zero) return 0L;
      long lpcbValue = 0;
      GetLongProperty(hObj, 41, 0, 0, &lpcbValue);
      return lpcbValue;
    }

    internal void SetLastAccessTicks(long value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetLongProperty(hObj, 41, 0, ref value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe long GetCreatedTicks() 
    {
      if (hObj == IntPtr.Zero) return 0L;
      long lpcbValue = 0;
      GetLongProperty(hObj, 42, 0, 0, &lpcbValue);
      return lpcbValue;
    }

    internal void SetCreatedTicks(long value) 
    {
      int en;

      if (hObj == IntPtr.Zero) return;
      en = SetLongProperty(hObj, 42, 0, ref value, 0);
      if (en != 0) throw new CbfsException(en, this.GetLastErrorMessage(hObj));
    }

    internal unsafe int GetReserved() 
    {
      if (hObj == IntPtr.Zero) return 0;
      return GetIntProperty(hObj, 43, 0, 0, null);
    }

    /// <summary>
    /// Return the collections built in the constructor; they are the same instances even after
    /// Release.
    /// </summary>
    internal FileCollection GetFiles() {
      return this.files;
    }
    internal StatisticsCollection GetStatistics() {
      return this.statistics;
    }
    internal FolderCollection GetFolders() {
      return this.folders;
    }
  }
}
