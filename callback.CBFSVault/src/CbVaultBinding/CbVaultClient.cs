/*
 * Wraps one native vault object. The constructor binds the platform's entry points into shared
 * static delegates, roots itself with a GCHandle and creates the native object, whose pointer
 * myobj every later call passes back. Property accessors read or write a numbered native property
 * and throw VaultException when the native error code is nonzero. Method wrappers pack arguments
 * into a stack array of pointer-sized slots, call DoOperation, free what they allocated, and read
 * results from the slot after the inputs or from a 64-bit result. Native code calls back into
 * HandleCallback, which serves stream requests from hashStreams and forwards numbered events to
 * the IVaultEvents object. Release destroys the native object and frees the handle, and later
 * calls to it do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace CbVaultBinding
{
  #pragma warning disable CS0219, CS1591, CS1573, CS0612, CS3021, IDE1006
  internal sealed partial class CbVaultClient : IDisposable
  {
    /// <summary>
    /// Text fields written by SetComponentName and SetBuildNumber; no native call in this class
    /// receives them.
    /// </summary>
    public string Product = "CBFSVault";
    public string Version = "0";

    /// <summary>
    /// Pointer to the native object returned by CreateVault. It is IntPtr.Zero before construction
    /// succeeds and after Release, and every accessor and wrapper tests for zero first, returning a
    /// default value or skipping the native call instead.
    /// </summary>
    private IntPtr myobj = IntPtr.Zero;

    /// <summary>
    /// Normal (not pinned) GCHandle to this client. Its numeric value is passed to CreateVault as
    /// pmyself and comes back as pObj in HandleCallback. A normal handle keeps its target
    /// reachable, so the client cannot be collected, and its finalizer cannot run, until Release
    /// frees the handle.
    /// </summary>
    private GCHandle handle;

    /// <summary>
    /// Event sink cast from the constructor's obj argument. HandleCallback forwards events 1 to 20
    /// to it, and while it is null HandleCallback returns 0 without doing anything.
    /// </summary>
    private IVaultEvents _CBVault = null;

    /// <summary>
    /// Held in an instance field so the delegate stays reachable as long as the client does. The
    /// native side keeps only the function pointer marshaled from it, and that pointer would dangle
    /// if the delegate were collected.
    /// </summary>
    private unsafe VaultNativeCallback callbackDelegate = new VaultNativeCallback(HandleCallback);

    /// <summary>
    /// Set by Release so that repeated Dispose calls and the finalizer skip the teardown.
    /// </summary>
    private bool closed = false;

    /// <summary>
    /// Maps the 4-byte stream ids that the native side sends in stream callbacks (500 to 510) to
    /// managed streams; an id with no entry looks up as null.
    /// </summary>
    internal Dictionary<int, Stream> hashStreams = new Dictionary<int, Stream>();

    /// <summary>
    /// Binds the static delegates for the detected platform, then creates the native object. The
    /// order matters: the delegates must be bound before CreateVault is called, and the GCHandle
    /// must exist before that call because its value is the pmyself argument. obj must implement
    /// IVaultEvents, or the cast throws InvalidCastException before any native object exists.
    /// </summary>
    public unsafe CbVaultClient(object obj,
      object dummyDel,
      string iRuntimeLicense) {
      // The tests run in order and the first true one wins. Every branch assigns the same 29
      // fields from the same-named imports of one library group, so a new binding needs an
      // assignment in all five branches. Because the fields are static, constructing a client
      // rebinds them for every existing client as well.
      if (PlatformDetector.IsUnix()) {
        CreateVault = NativeCreate_Linux;
        DestroyVault = NativeDestroy_Linux;
        CheckIndex = NativeCheckIndex_Linux;
        GetInteger = NativeGetInt_Linux;
        GetIntegerWide = NativeGetIntWide_Linux;
        GetLong = NativeGetLong_Linux;
        GetPointerValue = NativeGetPtr_Linux;
        GetBool = NativeGetBool_Linux;
        GetString = NativeGetStr_Linux;
        GetStringUni = NativeGetStrUni_Linux;
        GetArray = NativeGetArray_Linux;
        SetInteger = NativeSetInt_Linux;
        SetIntegerFlag = NativeSetIntAlt_Linux;
        SetLongValue = NativeSetIntFlag_Linux;
        SetObjectValue = NativeSetObject_Linux;
        SetInt64Value = NativeSetInt64_Linux;
        SetBoolValue = NativeSetBool_Linux;
        SetStringValue = NativeSetStr_Linux;
        SetStringUniValue = NativeSetStrUni_Linux;
        SetHandleValue = NativeSetPtr_Linux;
        DoOperation = NativeDo_Linux;
        EventString = NativeEvtStr_Linux;
        EventStringUni = NativeEvtStrUni_Linux;
        GetLastErrorCode = NativeGetLastErrorCode_Linux;
        GetLastError = NativeGetLastError_Linux;
        // These four fields receive, in order, the SetLastErrorAndCode, GetEventErrorCode,
        // GetEventError and SetEventErrorAndCode imports. EventErrorCodeOf and SetEventError rely
        // on this exact pairing, and every branch repeats it.
        GetEventErrorCode = NativeSetLastErrorAndCode_Linux;
        GetEventError = NativeGetEventErrorCode_Linux;
        SetEventErrorAndCode = NativeGetEventError_Linux;
        SetErrorAndCode = NativeSetEventErrorAndCode_Linux;
      } else if (PlatformDetector.IsPlatformType3()) {
        // Unversioned base-name library, used when IsPlatformType3 is true and IsUnix was false.
        CreateVault = NativeCreate_Generic;
        DestroyVault = NativeDestroy_Generic;
        CheckIndex = NativeCheckIndex_Generic;
        GetInteger = NativeGetInt_Generic;
        GetIntegerWide = NativeGetIntWide_Generic;
        GetLong = NativeGetLong_Generic;
        GetPointerValue = NativeGetPtr_Generic;
        GetBool = NativeGetBool_Generic;
        GetString = NativeGetStr_Generic;
        GetStringUni = NativeGetStrUni_Generic;
        GetArray = NativeGetArray_Generic;
        SetInteger = NativeSetInt_Generic;
        SetIntegerFlag = NativeSetIntAlt_Generic;
        SetLongValue = NativeSetIntFlag_Generic;
        SetObjectValue = NativeSetObject_Generic;
        SetInt64Value = NativeSetInt64_Generic;
        SetBoolValue = NativeSetBool_Generic;
        SetStringValue = NativeSetStr_Generic;
        SetStringUniValue = NativeSetStrUni_Generic;
        SetHandleValue = NativeSetPtr_Generic;
        DoOperation = NativeDo_Generic;
        EventString = NativeEvtStr_Generic;
        EventStringUni = NativeEvtStrUni_Generic;
        GetLastErrorCode = NativeGetLastErrorCode_Generic;
        GetLastError = NativeGetLastError_Generic;
        GetEventErrorCode = NativeSetLastErrorAndCode_Generic;
        GetEventError = NativeGetEventErrorCode_Generic;
        SetEventErrorAndCode = NativeGetEventError_Generic;
        SetErrorAndCode = NativeSetEventErrorAndCode_Generic;
      } else if (PlatformDetector.IsMacOS()) {
        // Versioned dylib, used when IsMacOS is true and neither earlier test matched.
        CreateVault = NativeCreate_Mac;
        DestroyVault = NativeDestroy_Mac;
        CheckIndex = NativeCheckIndex_Mac;
        GetInteger = NativeGetInt_Mac;
        GetIntegerWide = NativeGetIntWide_Mac;
        GetLong = NativeGetLong_Mac;
        GetPointerValue = NativeGetPtr_Mac;
        GetBool = NativeGetBool_Mac;
        GetString = NativeGetStr_Mac;
        GetStringUni = NativeGetStrUni_Mac;
        GetArray = NativeGetArray_Mac;
        SetInteger = NativeSetInt_Mac;
        SetIntegerFlag = NativeSetIntAlt_Mac;
        SetLongValue = NativeSetIntFlag_Mac;
        SetObjectValue = NativeSetObject_Mac;
        SetInt64Value = NativeSetInt64_Mac;
        SetBoolValue = NativeSetBool_Mac;
        SetStringValue = NativeSetStr_Mac;
        SetStringUniValue = NativeSetStrUni_Mac;
        SetHandleValue = NativeSetPtr_Mac;
        DoOperation = NativeDo_Mac;
        EventString = NativeEvtStr_Mac;
        EventStringUni = NativeEvtStrUni_Mac;
        GetLastErrorCode = NativeGetLastErrorCode_Mac;
        GetLastError = NativeGetLastError_Mac;
        GetEventErrorCode = NativeSetLastErrorAndCode_Mac;
        GetEventError = NativeGetEventErrorCode_Mac;
        SetEventErrorAndCode = NativeGetEventError_Mac;
        SetErrorAndCode = NativeSetEventErrorAndCode_Mac;
      } else if (PlatformDetector.IsPlatformType2()) {
        // __Internal bindings, used when IsPlatformType2 is true; the entry points are looked up
        // in the running executable.
        CreateVault = NativeCreate_iOS;
        DestroyVault = NativeDestroy_iOS;
        CheckIndex = NativeCheckIndex_iOS;
        GetInteger = NativeGetInt_iOS;
        GetIntegerWide = NativeGetIntWide_iOS;
        GetLong = NativeGetLong_iOS;
        GetPointerValue = NativeGetPtr_iOS;
        GetBool = NativeGetBool_iOS;
        GetString = NativeGetStr_iOS;
        GetStringUni = NativeGetStrUni_iOS;
        GetArray = NativeGetArray_iOS;
        SetInteger = NativeSetInt_iOS;
        SetIntegerFlag = NativeSetIntAlt_iOS;
        SetLongValue = NativeSetIntFlag_iOS;
        SetObjectValue = NativeSetObject_iOS;
        SetInt64Value = NativeSetInt64_iOS;
        SetBoolValue = NativeSetBool_iOS;
        SetStringValue = NativeSetStr_iOS;
        SetStringUniValue = NativeSetStrUni_iOS;
        SetHandleValue = NativeSetPtr_iOS;
        DoOperation = NativeDo_iOS;
        EventString = NativeEvtStr_iOS;
        EventStringUni = NativeEvtStrUni_iOS;
        GetLastErrorCode = NativeGetLastErrorCode_iOS;
        GetLastError = NativeGetLastError_iOS;
        GetEventErrorCode = NativeSetLastErrorAndCode_iOS;
        GetEventError = NativeGetEventErrorCode_iOS;
        SetEventErrorAndCode = NativeGetEventError_iOS;
        SetErrorAndCode = NativeSetEventErrorAndCode_iOS;
      } else {
        // Fallback when no platform test matched: the extension-less library name, resolved with
        // the runtime's default probing.
        CreateVault = NativeCreate;
        DestroyVault = NativeDestroy;
        CheckIndex = NativeCheckIndex;
        GetInteger = NativeGetInt;
        GetIntegerWide = NativeGetIntWide;
        GetLong = NativeGetLong;
        GetPointerValue = NativeGetPtr;
        GetBool = NativeGetBool;
        GetString = NativeGetStr;
        GetStringUni = NativeGetStrUni;
        GetArray = NativeGetArray;
        SetInteger = NativeSetInt;
        SetIntegerFlag = NativeSetIntAlt;
        SetLongValue = NativeSetIntFlag;
        SetObjectValue = NativeSetObject;
        SetInt64Value = NativeSetInt64;
        SetBoolValue = NativeSetBool;
        SetStringValue = NativeSetStr;
        SetStringUniValue = NativeSetStrUni;
        SetHandleValue = NativeSetPtr;
        DoOperation = NativeDo;
        EventString = NativeEvtStr;
        EventStringUni = NativeEvtStrUni;
        GetLastErrorCode = NativeGetLastErrorCode;
        GetLastError = NativeGetLastError;
        GetEventErrorCode = NativeSetLastErrorAndCode;
        GetEventError = NativeGetEventErrorCode;
        SetEventErrorAndCode = NativeGetEventError;
        SetErrorAndCode = NativeSetEventErrorAndCode;
      }
      // The sink is stored before the native object exists, so any callback that arrives during or
      // after CreateVault already finds it.
      _CBVault = (IVaultEvents)obj;
      // Allocated before CreateVault because its value is the pmyself argument; Release frees it.
      handle = GCHandle.Alloc(this);
      // ver is null. len is 0 under Mono on Unix or macOS and 1 otherwise, which is the same test
      // that chooses ANSI or Unicode strings throughout this class.
      myobj = CreateVault(callbackDelegate, (IntPtr)handle, null, IsRunningOnMono() ? 0 : 1);
      // On failure the constructor throws and myobj stays zero; the GCHandle allocated above is
      // freed only by a later Release.
      if (myobj == IntPtr.Zero)
        throw new VaultException(-1, "Fatal error: cannot create internal object.");
      // Writes the license passed to the constructor into property 8007 through the ANSI Set
      // import; the returned code is not checked here.
      SetStringValue(myobj, 8007, 0, iRuntimeLicense, 0);
    }

    /// <summary>
    /// Teardown for a client that was never disposed. While the GCHandle is allocated the object
    /// stays reachable, so this path runs only after the handle has been freed.
    /// </summary>
    ~CbVaultClient() {
      Release(false);
    }

    /// <summary>
    /// Runs once, before the first instance or static member is used. It clears every delegate
    /// field and the Mono cache, then calls staticinit. The catch swallows any exception from
    /// staticinit, such as DllNotFoundException for a missing helper library, so the failure does
    /// not become a TypeInitializationException that would make the class unusable.
    /// </summary>
    static CbVaultClient() {
      CreateVault = null;
      DestroyVault = null;
      CheckIndex = null;
      GetInteger = null;
      GetIntegerWide = null;
      GetLong = null;
      GetPointerValue = null;
      GetBool = null;
      GetString = null;
      GetStringUni = null;
      GetArray = null;
      SetInteger = null;
      SetIntegerFlag = null;
      SetLongValue = null;
      SetObjectValue = null;
      SetInt64Value = null;
      SetBoolValue = null;
      SetStringValue = null;
      SetStringUniValue = null;
      SetHandleValue = null;
      DoOperation = null;
      EventString = null;
      EventStringUni = null;
      GetLastErrorCode = null;
      GetLastError = null;
      GetEventErrorCode = null;
      GetEventError = null;
      SetEventErrorAndCode = null;
      SetErrorAndCode = null;
      isRunningOnMono = null;
      try {
        staticinit();
      }
      catch {
        // intentionally muted
      }
    }

    /// <summary>
    /// Under Mono on Unix or macOS, calls one function each from zlib, OpenSSL crypto and OpenSSL
    /// ssl, which makes the runtime resolve and load those libraries into the process. The
    /// condition is the same test IsRunningOnMono performs, but here it is computed without the
    /// cache.
    /// </summary>
    static void staticinit() {
      bool isLinux = (Type.GetType("Mono.Runtime") != null) && (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX);
      if (isLinux) {
        // inflateEnd returns an error code for a null stream without touching memory, so this call
        // does nothing beyond loading libz.
        InflateEnd(IntPtr.Zero);
        X509TrustCleanup();
        SslLoadErrorStrings();
      }
    }

    /// <summary>
    /// Computed once and cached. The result is true only when the Mono.Runtime type exists and the
    /// OS reports Unix or MacOSX, so Mono on Windows gives false. Every string property and method
    /// wrapper uses it to choose between ANSI strings with the plain id or ordinal and UTF-16
    /// strings with 10000 added. The cache is not locked, but concurrent first calls compute the
    /// same value.
    /// </summary>
    private static bool IsRunningOnMono() {
      if (!isRunningOnMono.HasValue) {
        isRunningOnMono = (Type.GetType("Mono.Runtime") != null) && (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX);
      }
      return isRunningOnMono.Value;
    }

    /// <summary>
    /// null until the first IsRunningOnMono call; the static constructor sets it to null
    /// explicitly.
    /// </summary>
    private static Nullable<bool> isRunningOnMono;

    /// <summary>
    /// Converts a DateTime to a 64-bit file time, counted in 100-ns ticks since 1601-01-01 UTC. It
    /// returns 0 instead of letting ToFileTimeUtc throw for dates before 1601.
    /// </summary>
    private static long TimeToInt64(DateTime d) {
      // Local values are tested by their UTC year, and all other kinds by their own year. Example:
      // 1600-12-31 UTC gives 0, 1601-01-01 00:00 UTC also gives 0 through ToFileTimeUtc, and
      // 1601-01-01 00:00:01 UTC gives 10,000,000.
      if ((d.Kind == DateTimeKind.Local || d.Year < 1601) && (d.Kind != DateTimeKind.Local || d.ToUniversalTime().Year < 1601)) return 0;
      return d.ToFileTimeUtc();
    }

    /// <summary>
    /// Frees the native object immediately, then removes the finalizer from the queue because it
    /// would have nothing left to do.
    /// </summary>
    public void Dispose() {
      Release(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Shared teardown for Dispose and the finalizer: destroys the native object and frees the
    /// GCHandle under lock(this).
    /// </summary>
    public void Release(bool bDisp) {
      if (! closed) {
        // The lock serializes concurrent callers. Inside it, zeroing myobj ensures DestroyVault
        // receives the pointer only once, and the IsAllocated test keeps the handle from being
        // freed twice.
        lock(this) {
          if (myobj != IntPtr.Zero)
            DestroyVault(myobj);
          myobj = IntPtr.Zero;
          if (handle.IsAllocated)
            handle.Free();
        }
      }
      // Once this is set, later calls skip the locked block entirely.
      closed = true;
    }

    /// <summary>
    /// pStream points to a 4-byte stream id, which is read and then looked up in hashStreams.
    /// </summary>
    internal Stream GetStreamByHandle(IntPtr pStream) {
      return GetStream(Marshal.ReadInt32(pStream));
    }

    /// <summary>
    /// Returns null for an id with no entry, because TryGetValue leaves res null on a miss.
    /// </summary>
    internal Stream GetStream(int lStreamID) {
      Stream res = null;
      hashStreams.TryGetValue(lStreamID, out res);
      return res;
    }

    // Object method dispatcher
    internal static unsafe int HandleCallback(
      IntPtr pObj,
      int eventId,
      int paramCount,
      IntPtr* args,
      int* lens) {
      // pObj is the GCHandle value given to CreateVault as pmyself, and converting it back yields
      // this client. eventId, paramCount and the per-argument pointer and length arrays come from
      // the native side. They are interpreted here for stream ids 500 to 510 and passed unchanged
      // to the event sink for ids 1 to 20.
      CbVaultClient thisObject = (CbVaultClient)((GCHandle)pObj).Target;

      // Stop firing events if the object is being destroyed
      if (thisObject == null || thisObject._CBVault == null) return 0;

      // Tells the host that the callback depends on the identity of the current OS thread; the
      // finally block undoes this on every exit path, including exceptions.
      Thread.BeginThreadAffinity();
      try {
      // Ids not listed here fall through the switch untouched and still return the event error
      // code below.
      switch (eventId) {
        // args[0] points to the stream id, and on entry lens[1] holds the requested byte count.
        // Example: asking for 4096 bytes from a stream with 100 bytes left sets lens[1] to 100,
        // and the whole 4096-byte buffer is copied to args[1].
        case 500: { // stream read
          Stream strmStreamRW = thisObject.GetStreamByHandle(args[0]);
          byte[] buffer = new byte[lens[1]];
          lens[1] = strmStreamRW.Read(buffer, 0, buffer.Length);
          Marshal.Copy(buffer, 0, args[1], buffer.Length);
          break;
        }
        // Copies lens[1] bytes from the native buffer into a managed array, writes all of them to
        // the stream, and reports the same count back in lens[1].
        case 501: { // stream write
          Stream strmStreamRW = thisObject.GetStreamByHandle(args[0]);
          byte[] buffer = new byte[lens[1]];
          Marshal.Copy(args[1], buffer, 0, lens[1]);
          strmStreamRW.Write(buffer, 0, buffer.Length);
          lens[1] = buffer.Length;
          break;
        }
        // args[1] is an 8-byte cell that carries the offset in and the new position out. args[2]
        // points to a 4-byte origin cast straight to SeekOrigin, where 0, 1 and 2 mean Begin,
        // Current and End.
        case 502: { // stream seek
          Stream strmStreamRW = thisObject.GetStreamByHandle(args[0]);
          long offset = Marshal.ReadInt64(args[1]);
          SeekOrigin origin = (SeekOrigin)Marshal.ReadInt32(args[2]);
          Marshal.WriteInt64(args[1], strmStreamRW.Seek(offset, origin));
          break;
        }
        case 503: { // stream flush
          Stream strmStreamRW = thisObject.GetStreamByHandle(args[0]);
          strmStreamRW.Flush();
          break;
        }
        // The only stream case that tolerates an unknown id, and closing does not remove the entry
        // from hashStreams. In the other cases a missing stream throws NullReferenceException,
        // which the catch turns into -1.
        case 504: { // stream close
          Stream strmStreamRW = thisObject.GetStreamByHandle(args[0]);
          if (strmStreamRW != null) strmStreamRW.Close();
          break;
        }
        // Length and Position are written as pointer-sized values. In a 32-bit process, a value
        // above int.MaxValue makes the IntPtr conversion throw OverflowException, which is
        // returned as -1.
        case 506: { // stream length
          Stream strmStreamRW = thisObject.GetStreamByHandle(args[0]);
          Marshal.WriteIntPtr(args[1], (IntPtr)(strmStreamRW.Length));
          break;
        }
        case 510: { // stream position
          Stream strmStreamRW = thisObject.GetStreamByHandle(args[0]);
          Marshal.WriteIntPtr(args[1], (IntPtr)(strmStreamRW.Position));
          break;
        }
        // Events 1 to 20 are forwarded with paramCount, args and lens untouched. SetEventError
        // writes through the native SetEventErrorAndCode import, and the value returned below is
        // read through the GetEventErrorCode import.
        case 1: { // Event DataCompress
          thisObject._CBVault.FireDataCompress(paramCount, args, lens);
          break;
        }
        case 2: { // Event DataDecompress
          thisObject._CBVault.FireDataDecompress(paramCount, args, lens);
          break;
        }
        case 3: { // Event DataDecrypt
          thisObject._CBVault.FireDataDecrypt(paramCount, args, lens);
          break;
        }
        case 4: { // Event DataEncrypt
          thisObject._CBVault.FireDataEncrypt(paramCount, args, lens);
          break;
        }
        case 5: { // Event Error
          thisObject._CBVault.FireError(paramCount, args, lens);
          break;
        }
        case 6: { // Event FileAfterCopy
          thisObject._CBVault.FireFileAfterCopy(paramCount, args, lens);
          break;
        }
        case 7: { // Event FileBeforeCopy
          thisObject._CBVault.FireFileBeforeCopy(paramCount, args, lens);
          break;
        }
        case 8: { // Event FilePasswordNeeded
          thisObject._CBVault.FireFilePasswordNeeded(paramCount, args, lens);
          break;
        }
        case 9: { // Event HashCalculate
          thisObject._CBVault.FireHashCalculate(paramCount, args, lens);
          break;
        }
        case 10: { // Event KeyDerive
          thisObject._CBVault.FireKeyDerive(paramCount, args, lens);
          break;
        }
        case 11: { // Event Progress
          thisObject._CBVault.FireProgress(paramCount, args, lens);
          break;
        }
        case 12: { // Event VaultClose
          thisObject._CBVault.FireVaultClose(paramCount, args, lens);
          break;
        }
        case 13: { // Event VaultDelete
          thisObject._CBVault.FireVaultDelete(paramCount, args, lens);
          break;
        }
        case 14: { // Event VaultFlush
          thisObject._CBVault.FireVaultFlush(paramCount, args, lens);
          break;
        }
        case 15: { // Event VaultGetParentSize
          thisObject._CBVault.FireVaultGetParentSize(paramCount, args, lens);
          break;
        }
        case 16: { // Event VaultGetSize
          thisObject._CBVault.FireVaultGetSize(paramCount, args, lens);
          break;
        }
        case 17: { // Event VaultOpen
          thisObject._CBVault.FireVaultOpen(paramCount, args, lens);
          break;
        }
        case 18: { // Event VaultRead
          thisObject._CBVault.FireVaultRead(paramCount, args, lens);
          break;
        }
        case 19: { // Event VaultSetSize
          thisObject._CBVault.FireVaultSetSize(paramCount, args, lens);
          break;
        }
        case 20: { // Event VaultWrite
          thisObject._CBVault.FireVaultWrite(paramCount, args, lens);
          break;
        }
      }
      } catch {
        // Any exception from a stream operation or an event handler ends up here and is reported
        // to the native caller as -1, without consulting the event error code.
        return -1;
      } finally {
        Thread.EndThreadAffinity();
      }
      // On normal exit, the result is the native object's event error code, read through the
      // GetEventError field.
      return thisObject.EventErrorCodeOf(thisObject.myobj);
    }

    /// <summary>
    /// Returns the .NET body name of the code page reported by property 8000. It returns null when
    /// there is no native object, or when the code page cannot be read or mapped.
    /// </summary>
    internal unsafe string GetCharset() {
      if (myobj == IntPtr.Zero) return null;

      try {
        int cp = GetInteger(myobj, 8000, 0, 0, null);
        // Under Mono on Unix or macOS, a reported 0 is replaced by 28591, which
        // Encoding.GetEncoding maps to ISO-8859-1, so the result is "iso-8859-1".
        if (cp == 0 && IsRunningOnMono()) cp = 28591;
        return Encoding.GetEncoding(cp).BodyName;
      }
      catch {
        // Any failure, such as an unsupported code page, gives null instead of an exception.
        return null;
      }
    }

    /// <summary>
    /// Reads property 8001 as an ANSI string. As in every getter here, the error code is read right
    /// after the call, before any other native call could replace it, and a nonzero code becomes a
    /// VaultException carrying the native message.
    /// </summary>
    internal unsafe string GetRuntimeLicense() {
      if (myobj == IntPtr.Zero) return null;
      IntPtr p = GetString(myobj, 8001, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return Marshal.PtrToStringAnsi(p);
    }
    /// <summary>
    /// Setters receive the error code as the Set import's return value, so they need no separate
    /// GetLastErrorCode call; the message still comes from the native last error.
    /// </summary>
    internal void SetRuntimeLicense(string value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetStringValue(myobj, 8001, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Without a native object, bool getters return false, int and long getters return 0, and
    /// string getters return an empty string, so a released client answers with defaults instead of
    /// throwing.
    /// </summary>
    internal unsafe bool GetActive() {
      if (myobj == IntPtr.Zero) return false;
      // Reads property 1 through the bool Get import, as a 4-byte BOOL.
      bool res = GetBool(myobj, 1, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    internal unsafe int GetAutoCompactAt() {
      if (myobj == IntPtr.Zero) return 0;
      int res = GetInteger(myobj, 2, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetAutoCompactAt(int value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInteger(myobj, 2, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe bool GetCallbackMode() {
      if (myobj == IntPtr.Zero) return false;
      bool res = GetBool(myobj, 3, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetCallbackMode(bool value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetBoolValue(myobj, 3, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe bool GetCaseSensitive() {
      if (myobj == IntPtr.Zero) return false;
      bool res = GetBool(myobj, 4, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetCaseSensitive(bool value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetBoolValue(myobj, 4, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// String properties use two ids. Under Mono on Unix or macOS they use the plain id (5 here)
    /// through the ANSI import; otherwise they use the id plus 10000 (10005) through the Unicode
    /// import. The decoding below makes the same choice, so the id and the decoding must change
    /// together.
    /// </summary>
    internal unsafe string GetDefaultFileAccessPassword() {
      if (myobj == IntPtr.Zero) return "";
      IntPtr p = IsRunningOnMono() ? GetString(myobj, 5, 0, 0, null) : GetStringUni(myobj, 10005, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(p) : Marshal.PtrToStringUni(p);
    }
    /// <summary>
    /// Writes through the same id pair as the getter: 5 with narrow characters, or 10005 with
    /// UTF-16.
    /// </summary>
    internal void SetDefaultFileAccessPassword(string value) {
      if (myobj == IntPtr.Zero) return;
      int err = IsRunningOnMono()
        ? SetStringValue(myobj, 5, 0, value, 0) : SetStringUniValue(myobj, 10005, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe int GetDefaultFileCompression() {
      if (myobj == IntPtr.Zero) return 0;
      int res = GetInteger(myobj, 6, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetDefaultFileCompression(int value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInteger(myobj, 6, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Uses the same id pairing as the other string properties: 7 or 10007.
    /// </summary>
    internal unsafe string GetDefaultFileCreatePassword() {
      if (myobj == IntPtr.Zero) return "";
      IntPtr p = IsRunningOnMono() ? GetString(myobj, 7, 0, 0, null) : GetStringUni(myobj, 10007, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(p) : Marshal.PtrToStringUni(p);
    }
    internal void SetDefaultFileCreatePassword(string value) {
      if (myobj == IntPtr.Zero) return;
      int err = IsRunningOnMono()
        ? SetStringValue(myobj, 7, 0, value, 0) : SetStringUniValue(myobj, 10007, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe int GetDefaultFileEncryption() {
      if (myobj == IntPtr.Zero) return 0;
      int res = GetInteger(myobj, 8, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetDefaultFileEncryption(int value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInteger(myobj, 8, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe bool GetIsCorrupted() {
      if (myobj == IntPtr.Zero) return false;
      bool res = GetBool(myobj, 9, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    /// <summary>
    /// The date arrives as a 64-bit file time written through val into a local long, and the
    /// pointer return is ignored. Without a native object the result is FromFileTimeUtc(0), which
    /// is 1601-01-01 00:00 UTC.
    /// </summary>
    internal unsafe DateTime GetLastWriteTime() {
      if (myobj == IntPtr.Zero) return DateTime.FromFileTimeUtc(0);
      long intTime = 0;
      GetPointerValue(myobj, 10, 0, 0, &intTime);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(intTime);
    }

    /// <summary>
    /// Uses id pair 11 or 10011.
    /// </summary>
    internal unsafe string GetLogo() {
      if (myobj == IntPtr.Zero) return "";
      IntPtr p = IsRunningOnMono() ? GetString(myobj, 11, 0, 0, null) : GetStringUni(myobj, 10011, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(p) : Marshal.PtrToStringUni(p);
    }
    internal void SetLogo(string value) {
      if (myobj == IntPtr.Zero) return;
      int err = IsRunningOnMono()
        ? SetStringValue(myobj, 11, 0, value, 0) : SetStringUniValue(myobj, 10011, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe int GetPageSize() {
      if (myobj == IntPtr.Zero) return 0;
      int res = GetInteger(myobj, 12, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetPageSize(int value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInteger(myobj, 12, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe int GetPathSeparator() {
      if (myobj == IntPtr.Zero) return 0;
      int res = GetInteger(myobj, 13, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetPathSeparator(int value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInteger(myobj, 13, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// 64-bit values cannot come back through the int or bool views of Get, so these properties
    /// pass the address of res and read what the native side wrote there. res starts at 0 and stays
    /// 0 if nothing is written.
    /// </summary>
    internal unsafe long GetPossibleFreeSpace() {
      if (myobj == IntPtr.Zero) return 0;
      long res = 0;
      GetPointerValue(myobj, 14, 0, 0, &res);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    internal unsafe long GetPossibleSize() {
      if (myobj == IntPtr.Zero) return 0;
      long res = 0;
      GetPointerValue(myobj, 15, 0, 0, &res);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    internal unsafe bool GetReadOnly() {
      if (myobj == IntPtr.Zero) return false;
      bool res = GetBool(myobj, 16, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetReadOnly(bool value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetBoolValue(myobj, 16, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Property 17 is read through the val pointer and written by SetTag through the ref long Set
    /// import, so both directions carry all 64 bits.
    /// </summary>
    internal unsafe long GetTag() {
      if (myobj == IntPtr.Zero) return 0;
      long res = 0;
      GetPointerValue(myobj, 17, 0, 0, &res);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetTag(long value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInt64Value(myobj, 17, 0, ref value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe bool GetUseAccessTime() {
      if (myobj == IntPtr.Zero) return false;
      bool res = GetBool(myobj, 18, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetUseAccessTime(bool value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetBoolValue(myobj, 18, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe bool GetUseSystemCache() {
      if (myobj == IntPtr.Zero) return false;
      bool res = GetBool(myobj, 19, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetUseSystemCache(bool value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetBoolValue(myobj, 19, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe int GetVaultEncryption() {
      if (myobj == IntPtr.Zero) return 0;
      int res = GetInteger(myobj, 20, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetVaultEncryption(int value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInteger(myobj, 20, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Uses id pair 21 or 10021.
    /// </summary>
    internal unsafe string GetVaultFile() {
      if (myobj == IntPtr.Zero) return "";
      IntPtr p = IsRunningOnMono() ? GetString(myobj, 21, 0, 0, null) : GetStringUni(myobj, 10021, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(p) : Marshal.PtrToStringUni(p);
    }
    internal void SetVaultFile(string value) {
      if (myobj == IntPtr.Zero) return;
      int err = IsRunningOnMono()
        ? SetStringValue(myobj, 21, 0, value, 0) : SetStringUniValue(myobj, 10021, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe long GetVaultFreeSpace() {
      if (myobj == IntPtr.Zero) return 0;
      long res = 0;
      GetPointerValue(myobj, 22, 0, 0, &res);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    /// <summary>
    /// Uses id pair 23 or 10023.
    /// </summary>
    internal unsafe string GetVaultPassword() {
      if (myobj == IntPtr.Zero) return "";
      IntPtr p = IsRunningOnMono() ? GetString(myobj, 23, 0, 0, null) : GetStringUni(myobj, 10023, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(p) : Marshal.PtrToStringUni(p);
    }
    internal void SetVaultPassword(string value) {
      if (myobj == IntPtr.Zero) return;
      int err = IsRunningOnMono()
        ? SetStringValue(myobj, 23, 0, value, 0) : SetStringUniValue(myobj, 10023, 0, value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe long GetVaultSize() {
      if (myobj == IntPtr.Zero) return 0;
      long res = 0;
      GetPointerValue(myobj, 24, 0, 0, &res);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    /// <summary>
    /// Sizes are written through the ref long Set import, like the tag; the max and min setters
    /// below use ids 25 and 26 in the same way.
    /// </summary>
    internal void SetVaultSize(long value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInt64Value(myobj, 24, 0, ref value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe long GetVaultSizeMax() {
      if (myobj == IntPtr.Zero) return 0;
      long res = 0;
      GetPointerValue(myobj, 25, 0, 0, &res);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetVaultSizeMax(long value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInt64Value(myobj, 25, 0, ref value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe long GetVaultSizeMin() {
      if (myobj == IntPtr.Zero) return 0;
      long res = 0;
      GetPointerValue(myobj, 26, 0, 0, &res);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }
    internal void SetVaultSizeMin(long value) {
      if (myobj == IntPtr.Zero) return;
      int err = SetInt64Value(myobj, 26, 0, ref value, 0);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    internal unsafe int GetVaultState() {
      if (myobj == IntPtr.Zero) return 0;
      int res = GetInteger(myobj, 27, 0, 0, null);
      int err = GetLastErrorCode(myobj);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    /// <summary>
    /// All method wrappers share one layout: a stack array with one more pointer-sized slot than
    /// there are inputs, a parallel length array cleared to 0, strings copied into unmanaged
    /// memory, and ints and bools placed directly into slots. This one sends four inputs to ordinal
    /// 2 under Mono on Unix or macOS, or to 10002 otherwise, and returns nothing.
    /// </summary>
    public unsafe void CacheFilePassword(string name,
      string target,
      int attributes,
      bool overwrite) {
      IntPtr* args = stackalloc IntPtr[5];
      int* lens = stackalloc int[5];
      // Cleared so the native side sees no byte lengths; among the wrappers, only SetFileTag fills
      // one in.
      for (int i = 0; i <= 4; i++) {
        lens[i] = 0;
      }
      // StringToHGlobalAnsi and StringToHGlobalUni already append a terminator, so the explicit
      // "\0" gives each buffer two. The buffer is ANSI or UTF-16 according to IsRunningOnMono,
      // matching the ordinal chosen below.
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(target + "\0")
        : Marshal.StringToHGlobalUni(target + "\0");
      args[2] = (IntPtr)attributes;
      // A bool crosses as 1 or 0 in a pointer-sized slot.
      args[3] = (IntPtr)(overwrite ? 1 : 0);
      // Without a native object the call is skipped and err is 0, so the method returns as if it
      // had succeeded.
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 2 : 10002, 4, args, lens, null) : 0;
      // Unmanaged buffers are freed before the error check, so a failed call still releases them.
      // Slots that hold plain integers are not freed.
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The only input is an int, so nothing needs freeing.
    /// </summary>
    public unsafe void SetOption(int value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = (IntPtr)value;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 3 : 10003, 1, args, lens, null) : 0;
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Two string inputs go in slots 0 and 1. The native side writes the answer into slot 2, and a
    /// nonzero value means true.
    /// </summary>
    public unsafe bool CheckFilePassword(string name, string password) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 4 : 10004, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[2] != IntPtr.Zero;
    }

    /// <summary>
    /// One input; the boolean result comes back in slot 1.
    /// </summary>
    public unsafe bool CheckVaultPassword(string name) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 5 : 10005, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[1] != IntPtr.Zero;
    }

    /// <summary>
    /// No inputs: cnt is 0, and the single slot is not read afterwards.
    /// </summary>
    public unsafe void ClearError() {
      IntPtr* args = stackalloc IntPtr[1];
      int* lens = stackalloc int[1];
      for (int i = 0; i <= 0; i++) {
        lens[i] = 0;
      }
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 6 : 10006, 0, args, lens, null) : 0;
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// No inputs; the result is read from slot 0, the first slot after the empty input list.
    /// </summary>
    public unsafe bool CompactVault() {
      IntPtr* args = stackalloc IntPtr[1];
      int* lens = stackalloc int[1];
      for (int i = 0; i <= 0; i++) {
        lens[i] = 0;
      }
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 7 : 10007, 0, args, lens, null) : 0;
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[0] != IntPtr.Zero;
    }

    /// <summary>
    /// Two names are answered in managed code without calling native code. LastError returns the
    /// native last-error message, and LastErrorCode returns its code as decimal text, for example
    /// "0". Any other name is sent to ordinal 8 as a narrow-character string on every platform, and
    /// the answer in slot 1 is decoded as ANSI.
    /// </summary>
    public unsafe string GetOptionValue(string nConfigurationString) {
      if (nConfigurationString == "LastError")
        return LastErrorMessage(myobj);
      if (nConfigurationString == "LastErrorCode")
        return LastErrorCodeOf(myobj).ToString() ?? "";
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.StringToHGlobalAnsi(nConfigurationString + "\0");
      int err = (myobj != IntPtr.Zero) ? DoOperation(myobj, 8, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      // The returned pointer is decoded but not freed here.
      return Marshal.PtrToStringAnsi(args[1]);
    }

    /// <summary>
    /// Five inputs: four strings plus the int in slot 3, sent to ordinal 9 or 10009. Only the four
    /// string buffers are freed afterwards.
    /// </summary>
    public unsafe void CopyFromVault(string value,
      string key,
      string salt,
      int iterations,
      string algorithm) {
      IntPtr* args = stackalloc IntPtr[6];
      int* lens = stackalloc int[6];
      for (int i = 0; i <= 5; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(key + "\0")
        : Marshal.StringToHGlobalUni(key + "\0");
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(salt + "\0")
        : Marshal.StringToHGlobalUni(salt + "\0");
      args[3] = (IntPtr)iterations;
      args[4] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(algorithm + "\0")
        : Marshal.StringToHGlobalUni(algorithm + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 9 : 10009, 5, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (args[4] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[4]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Nine inputs over ten slots: strings go in slots 0, 1, 2 and 5 and ints in the rest, sent to
    /// ordinal 10 or 10010. Only the string slots are freed.
    /// </summary>
    public unsafe void CopyToVault(string password,
      string salt,
      string algorithm,
      int keyBits,
      int iterations,
      string mode,
      int offset,
      int count,
      int flags) {
      IntPtr* args = stackalloc IntPtr[10];
      int* lens = stackalloc int[10];
      for (int i = 0; i <= 9; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(salt + "\0")
        : Marshal.StringToHGlobalUni(salt + "\0");
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(algorithm + "\0")
        : Marshal.StringToHGlobalUni(algorithm + "\0");
      args[3] = (IntPtr)keyBits;
      args[4] = (IntPtr)iterations;
      args[5] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(mode + "\0")
        : Marshal.StringToHGlobalUni(mode + "\0");
      args[6] = (IntPtr)offset;
      args[7] = (IntPtr)count;
      args[8] = (IntPtr)flags;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 10 : 10010, 9, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (args[5] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[5]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// A name and a bool flag, sent to ordinal 11 or 10011.
    /// </summary>
    public unsafe void CreateDirectory(string name, bool value) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)(value ? 1 : 0);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 11 : 10011, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Two names, both freed after the call to ordinal 12 or 10012.
    /// </summary>
    public unsafe void CreateLink(string oldName, string newName) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(oldName + "\0")
        : Marshal.StringToHGlobalUni(oldName + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(newName + "\0")
        : Marshal.StringToHGlobalUni(newName + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 12 : 10012, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    public unsafe void DeleteFile(string name) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 13 : 10013, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The int in slot 1 sits between two strings, so the frees skip it and release only slots 0
    /// and 2.
    /// </summary>
    public unsafe void DeleteFileTag(string name, int attributes, string password) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)attributes;
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 14 : 10014, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Returns whether slot 1 is nonzero; the native side writes it after the single input.
    /// </summary>
    public unsafe bool FileExists(string name) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 15 : 10015, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[1] != IntPtr.Zero;
    }

    public unsafe bool FileMatchesMask(string source, string target, bool overwrite) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(source + "\0")
        : Marshal.StringToHGlobalUni(source + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(target + "\0")
        : Marshal.StringToHGlobalUni(target + "\0");
      args[2] = (IntPtr)(overwrite ? 1 : 0);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 16 : 10016, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[3] != IntPtr.Zero;
    }

    /// <summary>
    /// Same input layout as DeleteFileTag, sent to ordinal 17 or 10017, with a boolean result in
    /// slot 3.
    /// </summary>
    public unsafe bool SetDeleteFlag(string name, int flags, string password) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)flags;
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 17 : 10017, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[3] != IntPtr.Zero;
    }

    /// <summary>
    /// A DateTime cannot fit a 4-byte slot. TimeToInt64 converts it, and the result goes into an
    /// 8-byte unmanaged cell whose address is placed in slot 0; a date before 1601 becomes 0. The
    /// int result comes back in slot 1.
    /// </summary>
    public unsafe int SetTimestamp(DateTime value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], TimeToInt64(value));
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 18 : 10018, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      // Keeps the low 32 bits of the pointer-sized result before narrowing. Example: a slot
      // holding 0x0000000100000007 yields 7, and 0xFFFFFFFF yields -1 because the unchecked cast
      // reinterprets the bits.
      return (int)(args[1].ToInt64() & 0xFFFFFFFF);
    }

    /// <summary>
    /// Like SetTimestamp, except that the result is a 64-bit value returned in res through the llp
    /// argument rather than in a slot.
    /// </summary>
    public unsafe long GetTimestampValue(DateTime value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], TimeToInt64(value));
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 19 : 10019, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    /// <summary>
    /// The 64-bit value goes through an 8-byte cell because a slot is only 4 bytes in a 32-bit
    /// process. SetHashValue and the search-result accessors below pass their long argument the
    /// same way.
    /// </summary>
    public unsafe void FindClose(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 20 : 10020, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Returns the 64-bit value the native side writes to res, or 0 if the call was skipped.
    /// </summary>
    public unsafe long FindFirst(string name, int offset, int count) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)offset;
      args[2] = (IntPtr)count;
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 21 : 10021, 3, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    public unsafe long FindFirstByQuery(string name, string password, int mode) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      args[2] = (IntPtr)mode;
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 22 : 10022, 3, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    /// <summary>
    /// Long input through a cell, with a boolean result in slot 1.
    /// </summary>
    public unsafe bool SetHashValue(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 23 : 10023, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[1] != IntPtr.Zero;
    }

    /// <summary>
    /// The int result in slot 1 is narrowed with the same low-32-bit mask as in SetTimestamp.
    /// </summary>
    public unsafe int GetFileAttributes(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 24 : 10024, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return (int)(args[1].ToInt64() & 0xFFFFFFFF);
    }

    public unsafe int GetFileCompression(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 25 : 10025, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return (int)(args[1].ToInt64() & 0xFFFFFFFF);
    }

    /// <summary>
    /// The creation time comes back in res as a 64-bit file time and is converted as UTC. A skipped
    /// call leaves 0, which gives 1601-01-01 00:00 UTC.
    /// </summary>
    public unsafe DateTime GetFileCreationTime(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 26 : 10026, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    public unsafe int GetFileEncryption(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 27 : 10027, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return (int)(args[1].ToInt64() & 0xFFFFFFFF);
    }

    public unsafe DateTime GetFileLastAccessTime(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 28 : 10028, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    public unsafe long GetFileMetadataSize(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 29 : 10029, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    public unsafe DateTime GetFileModificationTime(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 30 : 10030, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    public unsafe long GetFileSize(string value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 31 : 10031, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    /// <summary>
    /// The native side returns a buffer pointer in slot 2 and its byte length in lens[2]. The bytes
    /// are copied into a new managed array of exactly that length, and the native buffer is not
    /// freed here.
    /// </summary>
    public unsafe byte[] GetFileTag(string name, int attributes) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)attributes;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 32 : 10032, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      byte[] buf1 = new byte[lens[2]];
      Marshal.Copy(args[2], buf1, 0, lens[2]);
      return buf1;
    }

    /// <summary>
    /// The result in slot 2 is decoded as ANSI or UTF-16 according to IsRunningOnMono, like every
    /// other string result.
    /// </summary>
    public unsafe string GetFileTagAsAnsiString(string name, string password) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 33 : 10033, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(args[2]) : Marshal.PtrToStringUni(args[2]);
    }

    /// <summary>
    /// A nonzero value in slot 2 means true.
    /// </summary>
    public unsafe bool GetFileTagAsBoolean(string name, string password) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 34 : 10034, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[2] != IntPtr.Zero;
    }

    /// <summary>
    /// The date tag arrives as a 64-bit file time in res and is converted as UTC.
    /// </summary>
    public unsafe DateTime GetFileTagAsDateTime(string name, string password) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 35 : 10035, 2, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    public unsafe long GetFileTagAsNumber(string name, string password) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 36 : 10036, 2, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    public unsafe string GetFileTagAsString(string name, string password) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 37 : 10037, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(args[2]) : Marshal.PtrToStringUni(args[2]);
    }

    /// <summary>
    /// The tag's data type code comes back in slot 2, narrowed to its low 32 bits.
    /// </summary>
    public unsafe int GetFileTagDataType(string name, string password) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 38 : 10038, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return (int)(args[2].ToInt64() & 0xFFFFFFFF);
    }

    /// <summary>
    /// Identifies the tag by name and int attributes rather than by a password; its size comes back
    /// in slot 2.
    /// </summary>
    public unsafe int GetFileTagSize(string name, int attributes) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)attributes;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 39 : 10039, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return (int)(args[2].ToInt64() & 0xFFFFFFFF);
    }

    /// <summary>
    /// Search-result accessors take their 64-bit argument in an 8-byte cell and return the answer
    /// either in slot 1 or through res.
    /// </summary>
    public unsafe int GetSearchResultAttributes(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 40 : 10040, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return (int)(args[1].ToInt64() & 0xFFFFFFFF);
    }

    public unsafe DateTime GetSearchResultCreationTime(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 41 : 10041, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    /// <summary>
    /// The name string in slot 1 is decoded, but its memory is not freed here.
    /// </summary>
    public unsafe string GetSearchResultFullName(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 42 : 10042, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(args[1]) : Marshal.PtrToStringUni(args[1]);
    }

    public unsafe DateTime GetSearchResultLastAccessTime(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 43 : 10043, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    public unsafe string GetSearchResultLinkDestination(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 44 : 10044, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(args[1]) : Marshal.PtrToStringUni(args[1]);
    }

    public unsafe long GetSearchResultMetadataSize(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 45 : 10045, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    public unsafe DateTime GetSearchResultModificationTime(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 46 : 10046, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    public unsafe string GetSearchResultName(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 47 : 10047, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(args[1]) : Marshal.PtrToStringUni(args[1]);
    }

    /// <summary>
    /// Returns ten values from one call. Each in/out value gets its own unmanaged cell holding the
    /// caller's current value, and each string gets a cell holding a pointer to a copy, so the
    /// native side can replace that pointer. After the call every cell is read back into its ref
    /// parameter and freed before the error check, so the parameters are overwritten even when the
    /// call fails.
    /// </summary>
    public unsafe void GetSearchResults(long index,
      ref string name,
      ref string path,
      ref int attributes,
      ref long size,
      ref DateTime created,
      ref DateTime modified,
      ref DateTime accessed,
      ref string mode,
      ref long packedSize) {
      IntPtr* args = stackalloc IntPtr[11];
      int* lens = stackalloc int[11];
      for (int i = 0; i <= 10; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], index);
      // The copy of name is referenced from a pointer-sized cell in slot 1, not from the slot
      // itself.
      IntPtr pName = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
      Marshal.WriteIntPtr(args[1], pName);
      IntPtr pPath = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(path + "\0")
        : Marshal.StringToHGlobalUni(path + "\0");
      args[2] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
      Marshal.WriteIntPtr(args[2], pPath);
      // attributes travels in a 4-byte int cell, size and packedSize in 8-byte cells, and the
      // three dates in file-time cells built by TimeToInt64.
      args[3] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
      Marshal.WriteInt32(args[3], attributes);
      args[4] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[4], size);
      args[5] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[5], TimeToInt64(created));
      args[6] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[6], TimeToInt64(modified));
      args[7] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[7], TimeToInt64(accessed));
      IntPtr pMode = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(mode + "\0")
        : Marshal.StringToHGlobalUni(mode + "\0");
      args[8] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
      Marshal.WriteIntPtr(args[8], pMode);
      args[9] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[9], packedSize);
      // Ten inputs over eleven slots, sent to ordinal 48 or 10048.
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 48 : 10048, 10, args, lens, null) : 0;
      // Slot 0 held only the input index, so it is freed without being read.
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      // Reads whatever pointer the cell now holds, either the original copy or one the native side
      // stored. Only the copy made above (pName) and the cell itself are freed; a pointer supplied
      // by the native side is not.
      IntPtr ptr_outstr = Marshal.ReadIntPtr(args[1], 0);
      name = IsRunningOnMono() ? Marshal.PtrToStringAnsi(ptr_outstr)
        : Marshal.PtrToStringUni(ptr_outstr);
      if (pName != IntPtr.Zero)
        Marshal.FreeHGlobal(pName);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      IntPtr ptr_outstr1 = Marshal.ReadIntPtr(args[2], 0);
      path = IsRunningOnMono() ? Marshal.PtrToStringAnsi(ptr_outstr1)
        : Marshal.PtrToStringUni(ptr_outstr1);
      if (pPath != IntPtr.Zero)
        Marshal.FreeHGlobal(pPath);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      // Numeric values are read back from their cells before each cell is freed.
      attributes = Marshal.ReadInt32(args[3]);
      if (args[3] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[3]);
      size = Marshal.ReadInt64(args[4]);
      if (args[4] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[4]);
      // Dates are converted back as UTC file times; a cell holding 0 gives 1601-01-01 00:00 UTC.
      created = DateTime.FromFileTimeUtc(Marshal.ReadInt64(args[5]));
      if (args[5] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[5]);
      modified = DateTime.FromFileTimeUtc(Marshal.ReadInt64(args[6]));
      if (args[6] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[6]);
      accessed = DateTime.FromFileTimeUtc(Marshal.ReadInt64(args[7]));
      if (args[7] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[7]);
      IntPtr ptr_outstr2 = Marshal.ReadIntPtr(args[8], 0);
      mode = IsRunningOnMono() ? Marshal.PtrToStringAnsi(ptr_outstr2)
        : Marshal.PtrToStringUni(ptr_outstr2);
      if (pMode != IntPtr.Zero)
        Marshal.FreeHGlobal(pMode);
      if (args[8] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[8]);
      packedSize = Marshal.ReadInt64(args[9]);
      if (args[9] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[9]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    public unsafe long GetSearchResultSize(long value) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 49 : 10049, 1, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return res;
    }

    public unsafe bool ExistsEntry(string name) {
      IntPtr* args = stackalloc IntPtr[2];
      int* lens = stackalloc int[2];
      for (int i = 0; i <= 1; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 50 : 10050, 1, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[1] != IntPtr.Zero;
    }

    /// <summary>
    /// No inputs; the boolean answer is in slot 0.
    /// </summary>
    public unsafe bool HasData() {
      IntPtr* args = stackalloc IntPtr[1];
      int* lens = stackalloc int[1];
      for (int i = 0; i <= 0; i++) {
        lens[i] = 0;
      }
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 51 : 10051, 0, args, lens, null) : 0;
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[0] != IntPtr.Zero;
    }

    public unsafe void MoveFile(string name, string value, bool flag) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      args[2] = (IntPtr)(flag ? 1 : 0);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 52 : 10052, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// On success, slot 5 holds a pointer to a native entry, which is wrapped in a new VaultEntry.
    /// A zero pointer, including the one left by a skipped call, gives null.
    /// </summary>
    public unsafe VaultEntry OpenEntry(string name,
      int attributes,
      bool compressed,
      bool encrypted,
      string password) {
      IntPtr* args = stackalloc IntPtr[6];
      int* lens = stackalloc int[6];
      for (int i = 0; i <= 5; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)attributes;
      args[2] = (IntPtr)(compressed ? 1 : 0);
      args[3] = (IntPtr)(encrypted ? 1 : 0);
      args[4] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 53 : 10053, 5, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[4] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[4]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[5] != IntPtr.Zero ? new VaultEntry(args[5]) : null;
    }

    /// <summary>
    /// Eleven inputs, with string buffers in slots 0 and 7 and the resulting entry pointer in slot
    /// 11.
    /// </summary>
    public unsafe VaultEntry OpenFileEx(string name,
      int attributes,
      bool compress,
      bool encrypt,
      bool overwrite,
      bool hidden,
      int mode,
      string password,
      int cacheSize,
      int pageSize,
      int flags) {
      IntPtr* args = stackalloc IntPtr[12];
      int* lens = stackalloc int[12];
      for (int i = 0; i <= 11; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)attributes;
      args[2] = (IntPtr)(compress ? 1 : 0);
      args[3] = (IntPtr)(encrypt ? 1 : 0);
      args[4] = (IntPtr)(overwrite ? 1 : 0);
      args[5] = (IntPtr)(hidden ? 1 : 0);
      args[6] = (IntPtr)mode;
      args[7] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      args[8] = (IntPtr)cacheSize;
      args[9] = (IntPtr)pageSize;
      args[10] = (IntPtr)flags;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 54 : 10054, 11, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[7] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[7]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[11] != IntPtr.Zero ? new VaultEntry(args[11]) : null;
    }

    /// <summary>
    /// No inputs; the entry pointer comes back in slot 0 and becomes a VaultEntry or null.
    /// </summary>
    public unsafe VaultEntry GetCurrentEntry() {
      IntPtr* args = stackalloc IntPtr[1];
      int* lens = stackalloc int[1];
      for (int i = 0; i <= 0; i++) {
        lens[i] = 0;
      }
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 55 : 10055, 0, args, lens, null) : 0;
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return args[0] != IntPtr.Zero ? new VaultEntry(args[0]) : null;
    }

    /// <summary>
    /// Two ints and nothing to free.
    /// </summary>
    public unsafe void OpenVault(int first, int second) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = (IntPtr)first;
      args[1] = (IntPtr)second;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 56 : 10056, 2, args, lens, null) : 0;
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The resolved target comes back as a string pointer in slot 2; it is decoded according to
    /// IsRunningOnMono and not freed.
    /// </summary>
    public unsafe string ResolveLink(string name, bool flag) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)(flag ? 1 : 0);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 57 : 10057, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(args[2]) : Marshal.PtrToStringUni(args[2]);
    }

    public unsafe void SetFileAttributes(string name, int value) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)value;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 58 : 10058, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Three ints sit between two strings, so only slots 0 and 4 are freed.
    /// </summary>
    public unsafe void SetFileCompression(string name,
      int first,
      int second,
      int third,
      string value) {
      IntPtr* args = stackalloc IntPtr[6];
      int* lens = stackalloc int[6];
      for (int i = 0; i <= 5; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)first;
      args[2] = (IntPtr)second;
      args[3] = (IntPtr)third;
      args[4] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 59 : 10059, 5, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[4] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[4]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The time goes in an 8-byte file-time cell in slot 1; dates before 1601 are sent as 0.
    /// </summary>
    public unsafe void SetFileCreationTime(string name, DateTime value) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[1], TimeToInt64(value));
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 60 : 10060, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Three strings in slots 0, 2 and 3 surround the int in slot 1, and all three strings are
    /// freed.
    /// </summary>
    public unsafe void SetFileEncryption(string name, int attributes, string first, string second) {
      IntPtr* args = stackalloc IntPtr[5];
      int* lens = stackalloc int[5];
      for (int i = 0; i <= 4; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)attributes;
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(first + "\0")
        : Marshal.StringToHGlobalUni(first + "\0");
      args[3] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(second + "\0")
        : Marshal.StringToHGlobalUni(second + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 61 : 10061, 4, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (args[3] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[3]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    public unsafe void SetFileLastAccessTime(string name, DateTime value) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[1], TimeToInt64(value));
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 62 : 10062, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    public unsafe void SetFileModificationTime(string name, DateTime value) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[1], TimeToInt64(value));
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 63 : 10063, 2, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The size travels in an 8-byte cell so it keeps all 64 bits in a 32-bit process.
    /// </summary>
    public unsafe void SetFileSize(string name, long size, string password) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[1], size);
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(password + "\0")
        : Marshal.StringToHGlobalUni(password + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 64 : 10064, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The only wrapper that sets a length: lens[2] carries the byte count of the copied data.
    /// </summary>
    public unsafe void SetFileTag(string name, int attributes, byte[] data) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = (IntPtr)attributes;
      // A null array is sent as a zero pointer with length 0.
      if (data == null) {
        args[2] = IntPtr.Zero;
      } else {
        args[2] = Marshal.AllocHGlobal(data.Length);
        Marshal.Copy(data, 0, args[2], data.Length);
        lens[2] = data.Length;
      }
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 65 : 10065, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      // The copied bytes are freed right after the call returns.
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    public unsafe void SetFileTagAsAnsiString(string name, string field, string value) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(field + "\0")
        : Marshal.StringToHGlobalUni(field + "\0");
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 66 : 10066, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The boolean value is sent directly in slot 2 as 1 or 0.
    /// </summary>
    public unsafe void SetFileTagAsBoolean(string name, string field, bool value) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(field + "\0")
        : Marshal.StringToHGlobalUni(field + "\0");
      args[2] = (IntPtr)(value ? 1 : 0);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 67 : 10067, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The date goes in an 8-byte file-time cell, so slot 2 holds a pointer that must be freed like
    /// the strings.
    /// </summary>
    public unsafe void SetFileTagAsDateTime(string name, string field, DateTime value) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(field + "\0")
        : Marshal.StringToHGlobalUni(field + "\0");
      args[2] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[2], TimeToInt64(value));
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 68 : 10068, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The number also travels in an 8-byte cell, freed with the two strings.
    /// </summary>
    public unsafe void SetFileTagAsNumber(string name, string field, long value) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(field + "\0")
        : Marshal.StringToHGlobalUni(field + "\0");
      args[2] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[2], value);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 69 : 10069, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    public unsafe void SetFileTagAsString(string name, string field, string value) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(field + "\0")
        : Marshal.StringToHGlobalUni(field + "\0");
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 70 : 10070, 3, args, lens, null) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// The 64-bit input goes in a cell and the int flags in slot 1. The result comes back through
    /// res as a file time and is converted as UTC.
    /// </summary>
    public unsafe DateTime UnixTimeToFileTime(long value, int flags) {
      IntPtr* args = stackalloc IntPtr[3];
      int* lens = stackalloc int[3];
      for (int i = 0; i <= 2; i++) {
        lens[i] = 0;
      }
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[0], value);
      args[1] = (IntPtr)flags;
      long res = 0;
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 71 : 10071, 2, args, lens, &res) : 0;
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      return DateTime.FromFileTimeUtc(res);
    }

    /// <summary>
    /// The int index occupies slot 0, so the frees start at slot 1.
    /// </summary>
    public unsafe void UpdateVaultEncryption(int index, string field, string value) {
      IntPtr* args = stackalloc IntPtr[4];
      int* lens = stackalloc int[4];
      for (int i = 0; i <= 3; i++) {
        lens[i] = 0;
      }
      args[0] = (IntPtr)index;
      args[1] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(field + "\0")
        : Marshal.StringToHGlobalUni(field + "\0");
      args[2] = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(value + "\0")
        : Marshal.StringToHGlobalUni(value + "\0");
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 72 : 10072, 3, args, lens, null) : 0;
      if (args[1] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[1]);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
    }

    /// <summary>
    /// Uses the same cell technique as GetSearchResults for eight inputs sent to ordinal 73 or
    /// 10073, with a string result in slot 8. All in/out parameters are written back before the
    /// error check, so they change even when the call fails.
    /// </summary>
    public unsafe string WarpHole(ref string name,
      int attributes,
      ref string mode,
      ref int count,
      ref long size,
      ref DateTime modified,
      long threshold,
      ref bool flag) {
      IntPtr* args = stackalloc IntPtr[9];
      int* lens = stackalloc int[9];
      for (int i = 0; i <= 8; i++) {
        lens[i] = 0;
      }
      // name and mode are in/out and use the same pointer-to-pointer cells as GetSearchResults.
      // attributes and threshold are input only.
      IntPtr pName = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(name + "\0")
        : Marshal.StringToHGlobalUni(name + "\0");
      args[0] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
      Marshal.WriteIntPtr(args[0], pName);
      args[1] = (IntPtr)attributes;
      IntPtr pMode = IsRunningOnMono() ? Marshal.StringToHGlobalAnsi(mode + "\0")
        : Marshal.StringToHGlobalUni(mode + "\0");
      args[2] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
      Marshal.WriteIntPtr(args[2], pMode);
      // count travels in a 4-byte cell, size and threshold in 8-byte cells, and modified as a file
      // time.
      args[3] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
      Marshal.WriteInt32(args[3], count);
      args[4] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[4], size);
      args[5] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[5], TimeToInt64(modified));
      args[6] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(long)));
      Marshal.WriteInt64(args[6], threshold);
      // The bool crosses in a 4-byte int cell holding 1 or 0 and is read back as true when
      // nonzero.
      args[7] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
      Marshal.WriteInt32(args[7], flag ? 1 : 0);
      int err = (myobj != IntPtr.Zero)
        ? DoOperation(myobj, IsRunningOnMono() ? 73 : 10073, 8, args, lens, null) : 0;
      IntPtr ptr_outstr = Marshal.ReadIntPtr(args[0], 0);
      name = IsRunningOnMono() ? Marshal.PtrToStringAnsi(ptr_outstr)
        : Marshal.PtrToStringUni(ptr_outstr);
      if (pName != IntPtr.Zero)
        Marshal.FreeHGlobal(pName);
      if (args[0] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[0]);
      IntPtr ptr_outstr1 = Marshal.ReadIntPtr(args[2], 0);
      mode = IsRunningOnMono() ? Marshal.PtrToStringAnsi(ptr_outstr1)
        : Marshal.PtrToStringUni(ptr_outstr1);
      if (pMode != IntPtr.Zero)
        Marshal.FreeHGlobal(pMode);
      if (args[2] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[2]);
      count = Marshal.ReadInt32(args[3]);
      if (args[3] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[3]);
      size = Marshal.ReadInt64(args[4]);
      if (args[4] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[4]);
      modified = DateTime.FromFileTimeUtc(Marshal.ReadInt64(args[5]));
      if (args[5] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[5]);
      // threshold is input only, so its cell is freed without being read.
      if (args[6] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[6]);
      flag = (Marshal.ReadInt32(args[7]) == 0 ? false : true);
      if (args[7] != IntPtr.Zero)
        Marshal.FreeHGlobal(args[7]);
      if (err != 0) throw new VaultException(err, LastErrorMessage(myobj));
      // The result string in slot 8 is decoded only after the error check and is not freed here.
      return IsRunningOnMono() ? Marshal.PtrToStringAnsi(args[8]) : Marshal.PtrToStringUni(args[8]);
    }
  }
  #pragma warning restore CS0219, CS1591, CS1573, CS0612, CS3021, IDE1006
}
