/*
 * Wraps one native drive object from the cbfsstorage20 library and exposes its settings as typed
 * get and set methods, each keyed by a numeric property id. The constructor allocates a GCHandle
 * to itself and passes its pointer, along with a callback delegate, to the native object. Native
 * code later calls DispatchCallback, which routes stream I/O requests and events to the registered
 * event sink; anything the sink throws is stored on the native side and returned as the callback's
 * result. String properties use ANSI entry points on Mono under Unix or macOS, and Unicode entry
 * points with ids raised by 10000 elsewhere. Dispose or finalization destroys the native object
 * and zeroes the handle, after which every property getter returns a default and every setter does
 * nothing.
 */
namespace CbfsMemDrive {
    using System;
    using System.Runtime.InteropServices;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Drawing;
    using System.Collections.Generic;

    using CbfsMemDrive;

    internal sealed partial class CbDrive : IDisposable
    {
#region Managed Code
        // A Handle to this object, which is used for referencing "this"
        GCHandle selfHandle;

        // Cached result of the Mono on Unix/macOS check
        private static bool? isMonoUnix;

#region P/Invoke Imports
        /// <summary>
        /// The native object receives the dispatch delegate, the pointer form of this object's
        /// GCHandle, a string the constructor passes as null, and an int flag. A zero return means
        /// no object was created.
        /// </summary>
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Create")] private static extern IntPtr CreateNative(UnmanagedCallbackTwo p0, IntPtr p1, string p2, int p3);
        /// <summary>
        /// Destroys the native object. ReleaseHandle zeroes nativeHandle right after this call, so
        /// one handle is never destroyed twice.
        /// </summary>
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Destroy")] private static extern int DestroyNative(IntPtr p0);
        /// <summary>
        /// All five Get imports bind the same native entry point and differ only in how the result
        /// is read: as an int, a bool or a string pointer. For 64-bit values the return is ignored
        /// and the value lands in the long that the last argument points to. Integer, bool and
        /// string getters pass null there.
        /// </summary>
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Get")] private static extern unsafe int GetIntProperty(IntPtr p0, int p1, int p2, int p3, long* p4);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Get")] private static extern unsafe IntPtr GetLongProperty(IntPtr p0, int p1, int p2, int p3, long* p4);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Get")] private static extern unsafe bool GetBoolProperty(IntPtr p0, int p1, int p2, int p3, long* p4);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Get")] private static extern unsafe IntPtr GetAnsiStringProperty(IntPtr p0, int p1, int p2, int p3, long* p4);
        /// <summary>
        /// This is the UTF-16 variant of the string getter. Callers pass it the ANSI property id
        /// plus 10000; for example, Label uses 5 with the ANSI import and 10005 with this one.
        /// </summary>
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint="CBFSStorage_CBDrive_Get")] private static extern unsafe IntPtr GetUnicodeStringProperty(IntPtr p0, int p1, int p2, int p3, long* p4);

        /// <summary>
        /// The Set imports also share one entry point and return 0 on success. A nonzero code is
        /// turned into a CbfsException by every setter below. The 64-bit variant passes its value
        /// by reference.
        /// </summary>
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Set")] private static extern int SetIntProperty(IntPtr p0, int p1, int p2, int p3, int p4);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Set")] private static extern int SetLongProperty(IntPtr p0, int p1, int p2, ref long p3, int p4);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Set")] private static extern int SetBoolProperty(IntPtr p0, int p1, int p2, bool p3, int p4);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Set")] private static extern int SetAnsiStringProperty(IntPtr p0, int p1, int p2, string p3, int p4);
        /// <summary>
        /// Because of CharSet.Unicode the string is marshaled as UTF-16; callers pair it with the
        /// same 10000-raised ids as the Unicode getter.
        /// </summary>
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint="CBFSStorage_CBDrive_Set")] private static extern int SetUnicodeStringProperty(IntPtr p0, int p1, int p2, string p3, int p4);

        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_Do")] private static extern unsafe int DoMethod(IntPtr p0, int p1, int p2, IntPtr* p3, int* p4, long* p5);

        /// <summary>
        /// The last-error pair is read after a failing Set to build the exception text. The
        /// event-error pair is written by ReportException and read back as DispatchCallback's
        /// return value.
        /// </summary>
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_GetLastErrorCode")] private static extern int GetLastErrorCodeNative(IntPtr p0);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_GetLastError")] private static extern IntPtr GetLastErrorNative(IntPtr p0);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_GetEventErrorCode")] private static extern int GetEventErrorCodeNative(IntPtr p0);
        [DllImport("cbfsstorage20", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint="CBFSStorage_CBDrive_SetEventErrorAndCode")] private static extern int SetEventErrorAndCodeNative(IntPtr p0, int p1, string p2);

#pragma warning disable
        /// <summary>
        /// These three entry points come from separate native libraries and are called only from
        /// InitializeMono, when running on Mono under Unix or macOS. Calling a DllImport makes the
        /// runtime load its library at that point.
        /// </summary>
        [DllImport("crypto", EntryPoint = "X509_TRUST_cleanup")] protected static extern void X509_TRUST_cleanup();
        [DllImport("ssl", EntryPoint = "SSL_load_error_strings")] protected static extern void SSL_load_error_strings();
        [DllImport("libz", EntryPoint = "inflateEnd")] protected static extern int inflateEnd(IntPtr defaultVal);
#pragma warning restore
#endregion

        // Converts a DateTime into a C language filetime (long)
        private static long ToFileTime(System.DateTime date) {
            // Dates before 1601 in UTC map to 0, because ToFileTimeUtc throws for them; local
            // dates are tested after conversion to UTC, other kinds by their own year. Traces: Utc
            // year 1500 makes both clauses true, giving 0. Local year 2020 makes the second clause
            // false, so ToFileTimeUtc runs. Unspecified year 2000 fails the first clause and also
            // reaches ToFileTimeUtc.
            long lTime;
            if ((date.Kind == System.DateTimeKind.Local
                 || date.Year < 1601)
                && (date.Kind != System.DateTimeKind.Local
                    || date.ToUniversalTime().Year < 1601))
                lTime = 0;
            else
                lTime = date.ToFileTimeUtc();
            return lTime;
        }

        private string GetLastErrorText(IntPtr p) {
            // Copies the ANSI message from the native error buffer into a managed string. Setters
            // call this right after a nonzero Set result, so the text describes that same failure.
            return string.Copy(Marshal.PtrToStringAnsi(GetLastErrorNative(p)));
        }

        private int GetLastErrorCode(IntPtr p) {
            return GetLastErrorCodeNative(p);
        }

        private int GetEventErrorCode(IntPtr p) {
            // Read once at the end of each dispatch. It reflects whatever ReportException stored
            // while that callback ran.
            return GetEventErrorCodeNative(p);
        }

        public void ReportException(CbfsException exception) {
            // A null exception stores code 0 with no message, which clears the event error.
            // Otherwise the exception's code and text are stored on the native object, so the
            // native caller of DispatchCallback sees them through its return value.
            if (exception == null) {
                SetEventErrorAndCodeNative(nativeHandle, 0, null);
            } else {
                SetEventErrorAndCodeNative(nativeHandle, exception.GetErrorCode(), exception.GetMessageText());
            }
        }

        // Handle to the C++ object
        private IntPtr nativeHandle = IntPtr.Zero;

        // Used to call back the API client
        private IDriverEventSink eventSink = null;

        // Delegate through which the native code calls DispatchCallback
        private unsafe UnmanagedCallbackTwo callbackTable = new UnmanagedCallbackTwo(DispatchCallback);

        // A flag indicating that the object is destroyed
        private bool disposed = false;

        private bool unicodeMode = true;

        // Storage for opened File-Like Stream objects
        private Dictionary<int, Stream> streams = new Dictionary<int, Stream>();
#endregion

        /// <summary>
        /// Built in the constructor around this object. GetFolders hands out this same instance on
        /// every call instead of creating a new one.
        /// </summary>
        private ValueRecordList folders = null;

        /// <summary>
        /// Same lifetime as folders: created once in the constructor and returned by GetFiles.
        /// </summary>
        private SettingRecordList files = null;

        /// <summary>
        /// Created once in the constructor and returned by GetMetrics.
        /// </summary>
        private LongRecordList metrics = null;

        // Creates a new object, passing runtime license key
        public unsafe CbDrive(object eventSink, object context, string key) {
            // Save the event sink object to update
            this.eventSink = (IDriverEventSink)eventSink;

            // A GCHandle lets the native code reference this object.
            selfHandle = GCHandle.Alloc(this);

            // The delegate passed here lives in the callbackTable field, so it stays reachable as
            // long as this object does. The GCHandle pointer is what DispatchCallback later turns
            // back into this instance. The final flag comes from the same IsMonoUnix test that
            // picks ANSI or Unicode string entry points throughout the class.
            nativeHandle = CreateNative(callbackTable, GCHandle.ToIntPtr(selfHandle), null, !IsMonoUnix() ? 1 : 0);
            // Every later accessor depends on a nonzero handle. Construction therefore stops here
            // with code -1 rather than returning an object whose getters would only return
            // defaults.
            if (nativeHandle == IntPtr.Zero) throw new CbfsException(-1, "Fatal error: cannot create internal object.");
            // The key is stored as ANSI string property 249 right after creation, before the
            // record lists exist.
            SetAnsiStringProperty(nativeHandle, 249, 0, key, 0);

            // The three record lists are created only after the native object exists, and each one
            // receives this object.
            folders = new ValueRecordList(this);
            files = new SettingRecordList(this);
            metrics = new LongRecordList(this);
        }

        // Destroys the object
        ~CbDrive() {
            // The finalizer passes false, but ReleaseHandle does not branch on that flag, so this
            // path still destroys the native object and frees the GCHandle.
            ReleaseHandle(false);
        }

        // Initializes some types needed by the API
        static CbDrive() {
            // Type initialization must not fail. Any exception from the Mono setup, such as a
            // missing native library, is swallowed, and the type stays usable.
            try {
                InitializeMono();
            } catch {
            }
        }

        // Handles Mono-specific initialization
        private static void InitializeMono() {
            // Uses the same Mono-plus-Unix-or-macOS test as IsMonoUnix, but computes it here
            // without touching the cache.
            bool mono = Type.GetType("Mono.Runtime") != null
                && (System.Environment.OSVersion.Platform == PlatformID.Unix
                || System.Environment.OSVersion.Platform == PlatformID.MacOSX);
            if (mono) {
                // The arguments and return values are ignored; only the calls themselves matter.
                inflateEnd(IntPtr.Zero);
                X509_TRUST_cleanup();
                SSL_load_error_strings();
            }
        }

        // Checks whether the code is running on Mono under Unix or macOS.
        private static bool IsMonoUnix() {
            // The first call evaluates the test and stores it in the static nullable, and later
            // calls reuse it. Two threads racing on the first call both compute the same answer,
            // so the cached value is the same either way.
            if (!isMonoUnix.HasValue)
                isMonoUnix = Type.GetType("Mono.Runtime") != null
                    && (System.Environment.OSVersion.Platform == PlatformID.Unix
                    || System.Environment.OSVersion.Platform == PlatformID.MacOSX);
            return isMonoUnix.Value;
        }

        // Disposes the object
        public void Dispose() {
            // ReleaseHandle(true) runs first, and only then is finalization suppressed. The
            // finalizer would have nothing left to release once the native object and GCHandle are
            // gone.
            ReleaseHandle(true);
            System.GC.SuppressFinalize(this);
        }

        // Disposes current object
        public void ReleaseHandle(bool disposing) {
            // The disposed flag turns repeated calls into no-ops. The lock serializes callers that
            // pass that check together, and the handle test inside it keeps DestroyNative from
            // running twice.
            if (!(disposed)) {
                lock (this) {
                    if (nativeHandle != IntPtr.Zero) {
                        DestroyNative(nativeHandle);
                    }
                    // Zeroing the handle is what makes every accessor return its default, and
                    // every setter do nothing, from now on.
                    nativeHandle = IntPtr.Zero;
                    // Once freed, the GCHandle no longer keeps this object reachable, so the
                    // garbage collector can collect it.
                    if (selfHandle.IsAllocated)
                        selfHandle.Free();
                }
            }
            disposed = true;
        }

        internal Stream GetStreamByHandle(IntPtr p) {
            // The native side passes a pointer to a 32-bit stream id. That id is read and looked
            // up in the streams dictionary.
            return FindStreamById(Marshal.ReadInt32(p));
        }

        internal Stream FindStreamById(int id) {
            // An unknown id yields null rather than throwing, because TryGetValue leaves result at
            // its default.
            Stream result = null;
            streams.TryGetValue(id, out result);
            return result;
        }

        // A method called from native code which transfers control from C++ back to managed code
        internal unsafe static int DispatchCallback(
            IntPtr pObj,
            int id,
            int lenp,
            IntPtr* p1,
            int* lenp1) {
            // pObj is the GCHandle pointer given to CreateNative, so casting it back recovers this
            // instance inside a static method.
            CbDrive ob = (CbDrive)((GCHandle)pObj).Target;

            // With no instance or no sink there is nothing to call. The method returns 0 without
            // touching the native error state.
            if (ob == null || ob.eventSink == null) {
                return 0;
            }
            // Thread affinity is held for the whole dispatch and released in finally. Sink code
            // therefore stays on the current OS thread even if it throws.
            Thread.BeginThreadAffinity();
            try {
            // p1 is an array of native argument slots and lenp1 a parallel array of lengths. For
            // each id the slots are unpacked, passed to a stream or to the sink, and results are
            // written back into the same slots. Ids 500 to 506 act on the managed Stream whose id
            // slot 0 points to; ids 1 to 19 fire sink events.
            switch (id) {
                // lenp1[1] holds the requested byte count on entry and is overwritten with the
                // count Read actually returned. For a 4096-byte request answered with 1000 bytes,
                // lenp1[1] becomes 1000. The managed buffer is then copied into the native buffer
                // in slot 1.
                case 500:
                {
                    Stream r = ob.GetStreamByHandle(*p1);
                    byte[] buf = new byte[*(lenp1 + 1)];
                    *(lenp1 + 1) = r.Read(buf, 0, buf.Length);
                    Marshal.Copy(buf, 0, p1[1], buf.Length);
                    break;
                }
                // lenp1[1] bytes are copied from the native buffer in slot 1 into a managed array
                // and written with a single Write call. lenp1[1] is then set to the array length,
                // because Stream.Write returns no count.
                case 501:
                {
                    Stream r = ob.GetStreamByHandle(*p1);
                    byte[] buf = new byte[ *(lenp1 + 1) ];
                    Marshal.Copy(p1[1], buf, 0, *(lenp1 + 1));
                    r.Write(buf, 0, buf.Length);
                    *(lenp1 + 1) = buf.Length;
                    break;
                }
                // The 64-bit offset that slot 1 points to is also the output and receives the new
                // position. The int in slot 2 is cast straight to SeekOrigin, so 0, 1 and 2 mean
                // Begin, Current and End.
                case 502:
                {
                    Stream r = ob.GetStreamByHandle(*p1);
                    long offset = Marshal.ReadInt64(p1[1]);
                    System.IO.SeekOrigin origin = (System.IO.SeekOrigin)Marshal.ReadInt32(p1[2]);
                    Marshal.WriteInt64(p1[1], r.Seek(offset, origin));
                    break;
                }
                // Flushes the stream with the given id; nothing is written back into the slots.
                case 503:
                {
                    Stream r = ob.GetStreamByHandle(*p1);
                    r.Flush();
                    break;
                }
                // Only this stream case checks for a missing stream. In the others, a null stream
                // raises NullReferenceException, which the general catch reports as error -1.
                // Closing does not remove the id from the streams dictionary.
                case 504:
                {
                    Stream r = ob.GetStreamByHandle(*p1);
                    if (r != null) r.Close();
                    break;
                }
                // The stream length is written pointer-sized, through WriteIntPtr, into the
                // location slot 1 points to.
                case 506:
                {
                    Stream r = ob.GetStreamByHandle(*p1);
                    Marshal.WriteIntPtr(p1[1], (IntPtr)r.Length);
                    break;
                }
                // Values the sink may change travel in one-element arrays. outSize and resultCode
                // start from slots 3 and 5 and are copied back afterwards. Data pointers in slots
                // 0 and 2 and the ints in slots 1 and 4 pass straight through.
                case 1:
                {
                    int[] outSize = new int[] { (int)p1[3] };
                    int[] resultCode = new int[] { (int)p1[5] };
                    ob.eventSink.FireDataCompress(p1[0], (int)p1[1], p1[2], outSize, (int)p1[4], resultCode);
                    p1[3] = (IntPtr)outSize[0];
                    p1[5] = (IntPtr)resultCode[0];
                    break;
                }
                // Same shape as compression, minus one input int: the output size in slot 3 and
                // the result code in slot 4 round-trip through arrays.
                case 2:
                {
                    int[] outSize = new int[] { (int)p1[3] };
                    int[] resultCode = new int[] { (int)p1[4] };
                    ob.eventSink.FireDataDecompress(p1[0], (int)p1[1], p1[2], outSize, resultCode);
                    p1[3] = (IntPtr)outSize[0];
                    p1[4] = (IntPtr)resultCode[0];
                    break;
                }
                // Slots 0 to 7 hold four pointer and length pairs, passed as-is. Only the result
                // code in slot 8 is round-tripped.
                case 3:
                {
                    int[] resultCode = new int[] { (int)p1[8] };
                    ob.eventSink.FireDataDecrypt(p1[0], (int)p1[1], p1[2], (int)p1[3], p1[4], (int)p1[5], p1[6], (int)p1[7], resultCode);
                    p1[8] = (IntPtr)resultCode[0];
                    break;
                }
                // Same slot layout as decryption: four pointer and length pairs, with the result
                // code in slot 8.
                case 4:
                {
                    int[] resultCode = new int[] { (int)p1[8] };
                    ob.eventSink.FireDataEncrypt(p1[0], (int)p1[1], p1[2], (int)p1[3], p1[4], (int)p1[5], p1[6], (int)p1[7], resultCode);
                    p1[8] = (IntPtr)resultCode[0];
                    break;
                }
                // The only argument is the result code in slot 0, which the sink may overwrite.
                case 5:
                {
                    int[] resultCode = new int[] { (int)p1[0] };
                    ob.eventSink.FireEjected(resultCode);
                    p1[0] = (IntPtr)resultCode[0];
                    break;
                }
                // Slot 0 carries the error code by value. The text in slot 1 is read as ANSI on
                // Mono under Unix or macOS and as UTF-16 elsewhere. Nothing is written back.
                case 6:
                {
                    string description = IsMonoUnix() ? Marshal.PtrToStringAnsi(p1[1]) : Marshal.PtrToStringUni(p1[1]);
                    ob.eventSink.FireError((int)p1[0], description);
                    break;
                }
                // Slot 1 is both input and output. The current password is read from it, and after
                // the sink runs, the possibly changed value is encoded back into that same native
                // buffer by StringToBuffer, using lenp1[1] as the capacity. lenp1[1] then receives
                // StringToBuffer's result.
                case 7:
                {
                    string fileName = IsMonoUnix() ? Marshal.PtrToStringAnsi(*p1) : Marshal.PtrToStringUni(*p1);
                    string[] password = new string[] { IsMonoUnix() ? Marshal.PtrToStringAnsi(p1[1]) : Marshal.PtrToStringUni(p1[1]) };
                    int[] resultCode = new int[] { (int)p1[2] };
                    ob.eventSink.FireFilePasswordNeeded(fileName, password, resultCode);
                    *(lenp1 + 1) = EncodingUtil.StringToBuffer(password[0], p1[1], *(lenp1 + 1), IsMonoUnix());
                    p1[2] = (IntPtr)resultCode[0];
                    break;
                }
                // Slots 0 to 5 hold three pointer and length pairs; the result code is in slot 6.
                case 8:
                {
                    int[] resultCode = new int[] { (int)p1[6] };
                    ob.eventSink.FireHashCalculate(p1[0], (int)p1[1], p1[2], (int)p1[3], p1[4], (int)p1[5], resultCode);
                    p1[6] = (IntPtr)resultCode[0];
                    break;
                }
                // Same slot layout as hashing: three pointer and length pairs, then the result
                // code in slot 6.
                case 9:
                {
                    int[] resultCode = new int[] { (int)p1[6] };
                    ob.eventSink.FireKeyDerive(p1[0], (int)p1[1], p1[2], (int)p1[3], p1[4], (int)p1[5], resultCode);
                    p1[6] = (IntPtr)resultCode[0];
                    break;
                }
                // Booleans travel as pointer-sized values, where any nonzero value is true. cancel
                // is written back as exactly 1 or 0, so the sink's choice reaches the native
                // caller.
                case 10:
                {
                    bool[] cancel = new bool[] { p1[4] != IntPtr.Zero };
                    ob.eventSink.FireProgress((int)p1[0], (int)p1[1], (int)p1[2], p1[3] != IntPtr.Zero, cancel);
                    p1[4] = cancel[0] ? (IntPtr)1 : IntPtr.Zero;
                    break;
                }
                // The 64-bit vault handle arrives through the pointer in slot 0, not by value, so
                // it keeps all 64 bits whatever the pointer width. The result code in slot 1 is by
                // value.
                case 11:
                {
                    int[] resultCode = new int[] { (int)p1[1] };
                    ob.eventSink.FireVaultClose(Marshal.ReadInt64(*p1), resultCode);
                    p1[1] = (IntPtr)resultCode[0];
                    break;
                }
                // The vault name in slot 0 follows the same ANSI or UTF-16 rule as other strings;
                // only the result code comes back.
                case 12:
                {
                    string vault = IsMonoUnix() ? Marshal.PtrToStringAnsi(*p1) : Marshal.PtrToStringUni(*p1);
                    int[] resultCode = new int[] { (int)p1[1] };
                    ob.eventSink.FireVaultDelete(vault, resultCode);
                    p1[1] = (IntPtr)resultCode[0];
                    break;
                }
                // Same layout as closing: a 64-bit handle read through slot 0, and the result code
                // in slot 1.
                case 13:
                {
                    int[] resultCode = new int[] { (int)p1[1] };
                    ob.eventSink.FireVaultFlush(Marshal.ReadInt64(*p1), resultCode);
                    p1[1] = (IntPtr)resultCode[0];
                    break;
                }
                // Both the handle and the size are 64-bit values behind pointers. The size is
                // in-out: it is read through slot 2 and written back through the same pointer.
                case 14:
                {
                    string vault = IsMonoUnix() ? Marshal.PtrToStringAnsi(*p1) : Marshal.PtrToStringUni(*p1);
                    long handle = Marshal.ReadInt64(p1[1]);
                    long[] size = new long[] { Marshal.ReadInt64(p1[2]) };
                    int[] resultCode = new int[] { (int)p1[3] };
                    ob.eventSink.FireVaultGetParentSize(vault, handle, size, resultCode);
                    Marshal.WriteInt64(p1[2], size[0]);
                    p1[3] = (IntPtr)resultCode[0];
                    break;
                }
                // Like the parent-size case but without a name. The size behind slot 1 is read,
                // possibly changed by the sink, and written back.
                case 15:
                {
                    long handle = Marshal.ReadInt64(*p1);
                    long[] size = new long[] { Marshal.ReadInt64(p1[1]) };
                    int[] resultCode = new int[] { (int)p1[2] };
                    ob.eventSink.FireVaultGetSize(handle, size, resultCode);
                    Marshal.WriteInt64(p1[1], size[0]);
                    p1[2] = (IntPtr)resultCode[0];
                    break;
                }
                // The handle behind slot 1 is output, written back after the sink fills it. The
                // flag in slot 3 is in-out, as nonzero or zero. Slot 2 goes to the sink by value
                // as an int.
                case 16:
                {
                    string vault = IsMonoUnix() ? Marshal.PtrToStringAnsi(*p1) : Marshal.PtrToStringUni(*p1);
                    long[] handle = new long[] { Marshal.ReadInt64(p1[1]) };
                    bool[] flag = new bool[] { p1[3] != IntPtr.Zero };
                    int[] resultCode = new int[] { (int)p1[4] };
                    ob.eventSink.FireVaultOpen(vault, handle, (int)p1[2], flag, resultCode);
                    Marshal.WriteInt64(p1[1], handle[0]);
                    p1[3] = flag[0] ? (IntPtr)1 : IntPtr.Zero;
                    p1[4] = (IntPtr)resultCode[0];
                    break;
                }
                // The handle and position are read through pointers in slots 0 and 1. The buffer
                // pointer in slot 2 and its byte count in slot 3 go straight to the sink, which
                // reads into native memory itself.
                case 17:
                {
                    long handle = Marshal.ReadInt64(*p1);
                    long position = Marshal.ReadInt64(p1[1]);
                    int[] resultCode = new int[] { (int)p1[4] };
                    ob.eventSink.FireVaultRead(handle, position, p1[2], (int)p1[3], resultCode);
                    p1[4] = (IntPtr)resultCode[0];
                    break;
                }
                // The handle and the requested new size are both 64-bit values behind pointers;
                // only the result code comes back.
                case 18:
                {
                    long handle = Marshal.ReadInt64(*p1);
                    long newSize = Marshal.ReadInt64(p1[1]);
                    int[] resultCode = new int[] { (int)p1[2] };
                    ob.eventSink.FireVaultSetSize(handle, newSize, resultCode);
                    p1[2] = (IntPtr)resultCode[0];
                    break;
                }
                // Mirrors the read case: the sink takes its bytes directly from the native buffer
                // in slot 2, and slot 3 gives the count.
                case 19:
                {
                    long handle = Marshal.ReadInt64(*p1);
                    long position = Marshal.ReadInt64(p1[1]);
                    int[] resultCode = new int[] { (int)p1[4] };
                    ob.eventSink.FireVaultWrite(handle, position, p1[2], (int)p1[3], resultCode);
                    p1[4] = (IntPtr)resultCode[0];
                    break;
                }
                // Accepted with no managed work. The return value still reports the native event
                // error code.
                case 505:
                {
                    break;
                }
            }
            } catch (CbfsException ex) {
                // Exceptions never cross back into native code. A CbfsException keeps its own
                // code, and any other exception is wrapped with code -1 and its message.
                ob.ReportException(ex);
            } catch (Exception ex) {
                ob.ReportException(new CbfsException(-1, ex.Message));
            } finally {
                Thread.EndThreadAffinity();
            }
            // The result is read from the native object after the switch. It reflects
            // ReportException when something threw, and otherwise whatever event error the native
            // object holds, which the sink may have set by calling ReportException directly.
            return (int)ob.GetEventErrorCode(ob.nativeHandle);
        }

        // Returns the name of the code page used by the native object
        internal unsafe string GetCodePageName() {
            // A zero handle returns null, and so does any failure during the lookup, such as
            // GetEncoding rejecting a code page it does not know.
            if (nativeHandle == IntPtr.Zero) return null;
            try {
                int codePage = 0;
                codePage = GetIntProperty(nativeHandle, 2010, 0, 0, null);
                // On Mono under Unix or macOS, a zero code page is replaced with a fixed code
                // page. Elsewhere 0 is passed on, and GetEncoding(0) returns the default encoding.
                if (codePage == 0 && IsMonoUnix()) codePage = 28591;
                return System.Text.Encoding.GetEncoding(codePage).BodyName;
            } catch { return null; }
        }

        //  Returns the value of the LogFile property
        internal unsafe string GetLogFile() {
            if (nativeHandle == IntPtr.Zero) return null;
            // LogFile is exchanged only as ANSI under id 2011, unlike the other string properties
            // below, which switch to UTF-16 ids off Mono.
            return Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 2011, 0, 0, null));
        }

        //  Sets the value of the LogFile property
        internal void SetLogFile(string v) {
            if (nativeHandle == IntPtr.Zero) return;
            // A nonzero result becomes a CbfsException carrying the native last-error text, read
            // immediately so it matches this call. Every setter below follows this pattern.
            int ret_code = SetAnsiStringProperty(nativeHandle, 2011, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Capacity property
        internal unsafe int GetCapacity() {
            // After disposal this returns 0, which callers cannot tell apart from a native value
            // of 0.
            if (nativeHandle == IntPtr.Zero) return 0;
            return GetIntProperty(nativeHandle, 1, 0, 0, null);
        }

        //  Sets the value of the Capacity property
        internal void SetCapacity(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Does nothing on a disposed object, so a value set after Dispose is silently dropped.
            int ret_code = SetIntProperty(nativeHandle, 1, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the SlotValue property
        internal unsafe int GetSlotValue(int index) {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Indexed property: the index is passed to native code as-is, and any range checking
            // happens there.
            return GetIntProperty(nativeHandle, 2, index, 0, null);
        }

        //  Sets the value of the SlotValue property
        internal void SetSlotValue(int index, int v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Same index-as-is rule as the getter. A failure, for example on an index the native
            // side rejects, surfaces as a CbfsException.
            int ret_code = SetIntProperty(nativeHandle, 2, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsEnabled property
        internal unsafe bool GetIsEnabled(int index) {
            if (nativeHandle == IntPtr.Zero) return false;
            // The bool comes straight from the marshaled return value. A disposed object reports
            // false.
            return GetBoolProperty(nativeHandle, 3, index, 0, null);
        }

        //  Sets the value of the IsEnabled property
        internal void SetIsEnabled(int index, bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 3, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Priority property
        internal unsafe int GetPriority(int index) {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Indexed like SlotValue, under property id 4.
            return GetIntProperty(nativeHandle, 4, index, 0, null);
        }

        //  Sets the value of the Priority property
        internal void SetPriority(int index, int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 4, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Label property
        internal unsafe string GetLabel(int index) {
            if (nativeHandle == IntPtr.Zero) return "";
            // On Mono under Unix or macOS this reads id 5 as ANSI; elsewhere it reads id 10005 as
            // UTF-16. A disposed object returns the empty string, not null.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 5, index, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10005, index, 0, null));
        }

        //  Sets the value of the Label property
        internal void SetLabel(int index, string v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Uses the same id and encoding choice as GetLabel, so a value reads back through the
            // path that wrote it.
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 5, index, v, 0) : SetUnicodeStringProperty(nativeHandle, 10005, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the MaxEntries property
        internal unsafe int GetMaxEntries() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // A non-indexed int property: the index argument is fixed at 0.
            return GetIntProperty(nativeHandle, 6, 0, 0, null);
        }

        //  Sets the value of the MaxEntries property
        internal void SetMaxEntries(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 6, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Weight property
        internal unsafe int GetWeight(int index) {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Indexed int property under id 7, read the same way as SlotValue.
            return GetIntProperty(nativeHandle, 7, index, 0, null);
        }

        //  Sets the value of the Weight property
        internal void SetWeight(int index, int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 7, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsLocked property
        internal unsafe bool GetIsLocked(int index) {
            if (nativeHandle == IntPtr.Zero) return false;
            // Indexed bool under id 8. The result is false both for a native false and after
            // disposal.
            return GetBoolProperty(nativeHandle, 8, index, 0, null);
        }

        //  Sets the value of the IsLocked property
        internal void SetIsLocked(int index, bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 8, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Timeout property
        internal unsafe int GetTimeout(int index) {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Indexed int under id 9. A disposed object reports 0.
            return GetIntProperty(nativeHandle, 9, index, 0, null);
        }

        //  Sets the value of the Timeout property
        internal void SetTimeout(int index, int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 9, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Alias property
        internal unsafe string GetAlias(int index) {
            if (nativeHandle == IntPtr.Zero) return "";
            // The same ANSI-or-Unicode switch as Label: id 10 as ANSI on Mono under Unix or macOS,
            // id 10010 as UTF-16 elsewhere.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 10, index, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10010, index, 0, null));
        }

        //  Sets the value of the Alias property
        internal void SetAlias(int index, string v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Writes through the same id pair and encoding choice as GetAlias.
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 10, index, v, 0) : SetUnicodeStringProperty(nativeHandle, 10010, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsReadOnly property
        internal unsafe bool GetIsReadOnly() {
            if (nativeHandle == IntPtr.Zero) return false;
            // No setter exists for id 11, so this value can only be read through this class.
            return GetBoolProperty(nativeHandle, 11, 0, 0, null);
        }

        //  Returns the value of the Revision property
        internal unsafe int GetRevision() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Plain int property under id 12 with index 0.
            return GetIntProperty(nativeHandle, 12, 0, 0, null);
        }

        //  Sets the value of the Revision property
        internal void SetRevision(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 12, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsCompressed property
        internal unsafe bool GetIsCompressed() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 13, paired with SetIsCompressed below.
            return GetBoolProperty(nativeHandle, 13, 0, 0, null);
        }

        //  Sets the value of the IsCompressed property
        internal void SetIsCompressed(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 13, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsEncrypted property
        internal unsafe bool GetIsEncrypted() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 14, paired with SetIsEncrypted below.
            return GetBoolProperty(nativeHandle, 14, 0, 0, null);
        }

        //  Sets the value of the IsEncrypted property
        internal void SetIsEncrypted(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 14, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Quota property
        internal unsafe int GetQuota() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 15; a disposed object reports 0.
            return GetIntProperty(nativeHandle, 15, 0, 0, null);
        }

        //  Sets the value of the Quota property
        internal void SetQuota(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 15, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Generation property
        internal unsafe int GetGeneration() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 16, read with index 0.
            return GetIntProperty(nativeHandle, 16, 0, 0, null);
        }

        //  Sets the value of the Generation property
        internal void SetGeneration(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 16, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Owner property
        internal unsafe string GetOwner() {
            if (nativeHandle == IntPtr.Zero) return "";
            // The string id pair is 17 for ANSI and 10017 for UTF-16, chosen by the same Mono
            // test.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 17, 0, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10017, 0, 0, null));
        }

        //  Sets the value of the Owner property
        internal void SetOwner(string v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 17, 0, v, 0) : SetUnicodeStringProperty(nativeHandle, 10017, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Comment property
        internal unsafe string GetComment() {
            if (nativeHandle == IntPtr.Zero) return "";
            // Uses ids 18 and 10018; a disposed object returns the empty string.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 18, 0, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10018, 0, 0, null));
        }

        //  Sets the value of the Comment property
        internal void SetComment(string v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 18, 0, v, 0) : SetUnicodeStringProperty(nativeHandle, 10018, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsHidden property
        internal unsafe bool GetIsHidden() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Read-only bool under id 19; no setter exists for it.
            return GetBoolProperty(nativeHandle, 19, 0, 0, null);
        }

        //  Returns the value of the Timestamp property
        internal unsafe DateTime GetTimestamp() {
            // A disposed object returns file time 0, the file-time epoch in UTC. Otherwise the
            // native 64-bit value, written through the pointer, is converted as a UTC file time.
            if (nativeHandle == IntPtr.Zero) return DateTime.FromFileTimeUtc(0);
            Int64 v = 0;
            GetLongProperty(nativeHandle, 20, 0, 0, &v);
            return DateTime.FromFileTimeUtc(v);
        }

        //  Returns the value of the Description property
        internal unsafe string GetDescription() {
            if (nativeHandle == IntPtr.Zero) return "";
            // Uses ids 21 and 10021, following the same ANSI-or-UTF-16 rule as the other strings.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 21, 0, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10021, 0, 0, null));
        }

        //  Sets the value of the Description property
        internal void SetDescription(string v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 21, 0, v, 0) : SetUnicodeStringProperty(nativeHandle, 10021, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Flags property
        internal unsafe int GetFlags() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 22 with index 0.
            return GetIntProperty(nativeHandle, 22, 0, 0, null);
        }

        //  Sets the value of the Flags property
        internal void SetFlags(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 22, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Size property
        internal unsafe Int64 GetSize(int index) {
            // Indexed 64-bit property. The value arrives through the pointer argument, not the
            // return value, so v keeps its initial 0 if nothing is written.
            if (nativeHandle == IntPtr.Zero) return 0;
            Int64 v = 0;
            GetLongProperty(nativeHandle, 23, index, 0, &v);
            return v;
        }

        //  Sets the value of the Size property
        internal void SetSize(int index, Int64 v) {
            if (nativeHandle == IntPtr.Zero) return;
            // The 64-bit value goes by reference, with the same index as GetSize.
            int ret_code = SetLongProperty(nativeHandle, 23, index, ref v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Offset property
        internal unsafe int GetOffset(int index) {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Indexed, but int-sized, unlike the 64-bit Size; it goes through the int import.
            return GetIntProperty(nativeHandle, 24, index, 0, null);
        }

        //  Sets the value of the Offset property
        internal void SetOffset(int index, int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 24, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Path property
        internal unsafe string GetPath(int index) {
            if (nativeHandle == IntPtr.Zero) return "";
            // Indexed string with ids 25 and 10025; the index is passed on unchanged on both
            // paths.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 25, index, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10025, index, 0, null));
        }

        //  Sets the value of the Path property
        internal void SetPath(int index, string v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 25, index, v, 0) : SetUnicodeStringProperty(nativeHandle, 10025, index, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Mode property
        internal unsafe int GetMode() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 26 with index 0.
            return GetIntProperty(nativeHandle, 26, 0, 0, null);
        }

        //  Sets the value of the Mode property
        internal void SetMode(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 26, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Level property
        internal unsafe int GetLevel() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 27 with index 0.
            return GetIntProperty(nativeHandle, 27, 0, 0, null);
        }

        //  Sets the value of the Level property
        internal void SetLevel(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 27, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the TotalBytes property
        internal unsafe Int64 GetTotalBytes() {
            // Read-only 64-bit value read through the pointer; a disposed object reports 0.
            if (nativeHandle == IntPtr.Zero) return 0;
            Int64 v = 0;
            GetLongProperty(nativeHandle, 28, 0, 0, &v);
            return v;
        }

        //  Returns the value of the FreeBytes property
        internal unsafe Int64 GetFreeBytes() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Read-only 64-bit value under id 29, read the same way as TotalBytes.
            Int64 v = 0;
            GetLongProperty(nativeHandle, 29, 0, 0, &v);
            return v;
        }

        //  Returns the value of the IsCaseSensitive property
        internal unsafe bool GetIsCaseSensitive() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 30, paired with a setter below.
            return GetBoolProperty(nativeHandle, 30, 0, 0, null);
        }

        //  Sets the value of the IsCaseSensitive property
        internal void SetIsCaseSensitive(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 30, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsSparse property
        internal unsafe bool GetIsSparse() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 31, paired with a setter below.
            return GetBoolProperty(nativeHandle, 31, 0, 0, null);
        }

        //  Sets the value of the IsSparse property
        internal void SetIsSparse(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 31, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsJournaled property
        internal unsafe bool GetIsJournaled() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 32, paired with a setter below.
            return GetBoolProperty(nativeHandle, 32, 0, 0, null);
        }

        //  Sets the value of the IsJournaled property
        internal void SetIsJournaled(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 32, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Retries property
        internal unsafe int GetRetries() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 33 with index 0.
            return GetIntProperty(nativeHandle, 33, 0, 0, null);
        }

        //  Sets the value of the Retries property
        internal void SetRetries(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 33, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Interval property
        internal unsafe int GetInterval() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 34 with index 0.
            return GetIntProperty(nativeHandle, 34, 0, 0, null);
        }

        //  Sets the value of the Interval property
        internal void SetInterval(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 34, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Deadline property
        internal unsafe Int64 GetDeadline() {
            // 64-bit property under id 35, returned through the pointer.
            if (nativeHandle == IntPtr.Zero) return 0;
            Int64 v = 0;
            GetLongProperty(nativeHandle, 35, 0, 0, &v);
            return v;
        }

        //  Sets the value of the Deadline property
        internal void SetDeadline(Int64 v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Passed by reference like the other 64-bit setters.
            int ret_code = SetLongProperty(nativeHandle, 35, 0, ref v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the BatchSize property
        internal unsafe int GetBatchSize() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 36 with index 0.
            return GetIntProperty(nativeHandle, 36, 0, 0, null);
        }

        //  Sets the value of the BatchSize property
        internal void SetBatchSize(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 36, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsVerified property
        internal unsafe bool GetIsVerified() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 37, paired with a setter below.
            return GetBoolProperty(nativeHandle, 37, 0, 0, null);
        }

        //  Sets the value of the IsVerified property
        internal void SetIsVerified(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 37, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsSynchronous property
        internal unsafe bool GetIsSynchronous() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 38, paired with a setter below.
            return GetBoolProperty(nativeHandle, 38, 0, 0, null);
        }

        //  Sets the value of the IsSynchronous property
        internal void SetIsSynchronous(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 38, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsCached property
        internal unsafe bool GetIsCached() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 39, paired with a setter below.
            return GetBoolProperty(nativeHandle, 39, 0, 0, null);
        }

        //  Sets the value of the IsCached property
        internal void SetIsCached(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 39, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the IsReadAhead property
        internal unsafe bool GetIsReadAhead() {
            if (nativeHandle == IntPtr.Zero) return false;
            // Bool property under id 40, paired with a setter below.
            return GetBoolProperty(nativeHandle, 40, 0, 0, null);
        }

        //  Sets the value of the IsReadAhead property
        internal void SetIsReadAhead(bool v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetBoolProperty(nativeHandle, 40, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Window property
        internal unsafe int GetWindow() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Int property under id 41 with index 0.
            return GetIntProperty(nativeHandle, 41, 0, 0, null);
        }

        //  Sets the value of the Window property
        internal void SetWindow(int v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = SetIntProperty(nativeHandle, 41, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Tag property
        internal unsafe string GetTag() {
            if (nativeHandle == IntPtr.Zero) return "";
            // Uses ids 42 and 10042 with the usual encoding switch; a disposed object returns the
            // empty string.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 42, 0, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10042, 0, 0, null));
        }

        //  Sets the value of the Tag property
        internal void SetTag(string v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 42, 0, v, 0) : SetUnicodeStringProperty(nativeHandle, 10042, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the UsedBytes property
        internal unsafe Int64 GetUsedBytes() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Read-only 64-bit value under id 43, read through the pointer.
            Int64 v = 0;
            GetLongProperty(nativeHandle, 43, 0, 0, &v);
            return v;
        }

        //  Returns the value of the Locale property
        internal unsafe string GetLocale() {
            if (nativeHandle == IntPtr.Zero) return "";
            // Uses ids 44 and 10044, following the same encoding rule as the other strings.
            return IsMonoUnix() ? Marshal.PtrToStringAnsi(GetAnsiStringProperty(nativeHandle, 44, 0, 0, null)) : Marshal.PtrToStringUni(GetUnicodeStringProperty(nativeHandle, 10044, 0, 0, null));
        }

        //  Sets the value of the Locale property
        internal void SetLocale(string v) {
            if (nativeHandle == IntPtr.Zero) return;
            int ret_code = IsMonoUnix() ? SetAnsiStringProperty(nativeHandle, 44, 0, v, 0) : SetUnicodeStringProperty(nativeHandle, 10044, 0, v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Serial property
        internal unsafe Int64 GetSerial() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // 64-bit property under id 45, returned through the pointer.
            Int64 v = 0;
            GetLongProperty(nativeHandle, 45, 0, 0, &v);
            return v;
        }

        //  Sets the value of the Serial property
        internal void SetSerial(Int64 v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Passed by reference, with a nonzero result turned into an exception as in the other
            // setters.
            int ret_code = SetLongProperty(nativeHandle, 45, 0, ref v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Cursor property
        internal unsafe Int64 GetCursor() {
            if (nativeHandle == IntPtr.Zero) return 0;
            Int64 v = 0;
            // 64-bit property under id 46, read through the pointer.
            GetLongProperty(nativeHandle, 46, 0, 0, &v);
            return v;
        }

        //  Sets the value of the Cursor property
        internal void SetCursor(Int64 v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Passed by reference under the same id as GetCursor.
            int ret_code = SetLongProperty(nativeHandle, 46, 0, ref v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the Anchor property
        internal unsafe Int64 GetAnchor() {
            if (nativeHandle == IntPtr.Zero) return 0;
            Int64 v = 0;
            // 64-bit property under id 47, read through the pointer.
            GetLongProperty(nativeHandle, 47, 0, 0, &v);
            return v;
        }

        //  Sets the value of the Anchor property
        internal void SetAnchor(Int64 v) {
            if (nativeHandle == IntPtr.Zero) return;
            // Passed by reference under the same id as GetAnchor.
            int ret_code = SetLongProperty(nativeHandle, 47, 0, ref v, 0);
            if (ret_code != 0) throw new CbfsException(ret_code, GetLastErrorText(nativeHandle));
        }

        //  Returns the value of the State property
        internal unsafe int GetState() {
            if (nativeHandle == IntPtr.Zero) return 0;
            // Read-only int under id 48; it reports 0 once the native object is gone.
            return GetIntProperty(nativeHandle, 48, 0, 0, null);
        }

        //  Returns the folders object
        internal ValueRecordList GetFolders() {
            // Returns the instance made in the constructor with no handle check, so it stays
            // non-null after Dispose.
            return folders;
        }

        //  Returns the files object
        internal SettingRecordList GetFiles() {
            // Like GetFolders, returns the constructor-made instance whether or not the native
            // object still exists.
            return files;
        }

        //  Returns the metrics object
        internal LongRecordList GetMetrics() {
            // Returns the constructor-made instance, with no handle check, like the other two list
            // getters.
            return metrics;
        }

        // end of CbDrive class
    }
}
