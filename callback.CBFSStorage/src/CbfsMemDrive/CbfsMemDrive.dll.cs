/*
 * Wraps a native CBVault object from the cbfsstorage20 library. The constructor creates that
 * object and gives it a callback delegate plus a GCHandle to this instance. DispatchCallback then
 * turns native events into calls on the IVaultEventReceiver or on registered System.IO.Stream
 * objects. Properties are read and written by integer id through shared Get and Set exports, with
 * strings sent as ANSI on Mono under Unix or macOS and as UTF-16 elsewhere. Setter failures come
 * back as nonzero codes and are rethrown as CbfsException, while exceptions inside event handlers
 * are stored on the native object and returned to it as the event's result code.
 */
namespace CbfsMemDrive {
					    using System;
					    using System.Text;
					    using System.Runtime.InteropServices;

 #pragma warning disable 1591

    sealed unsafe partial class CbVault : IDisposable {
        /// <summary>
        /// Normal, unpinned GCHandle to this instance. Its IntPtr form is the context value that
        /// native code passes back to DispatchCallback. While it is allocated it keeps the instance
        /// reachable, and ReleaseHandle frees it.
        /// </summary>
        GCHandle selfHandle;
        /// <summary>
        /// Native CBVault object. It is IntPtr.Zero after ReleaseHandle, and every property getter
        /// and setter checks for that before calling into the library.
        /// </summary>
        private IntPtr nativeHandle = IntPtr.Zero;
        private IVaultEventReceiver receiver = null;
        /// <summary>
        /// Kept in an instance field so the delegate handed to CreateNative stays reachable, and
        /// its function pointer stays valid, for as long as this instance lives.
        /// </summary>
        private UnmanagedCallbackFour callback = new UnmanagedCallbackFour(DispatchCallback);

        /// <summary>
        /// Set by ReleaseHandle so that a later call skips destroying the native object a second
        /// time.
        /// </summary>
        private bool disposed = false;
        private bool defaultFlag = true;
        /// <summary>
        /// Streams served by the 500-range events, keyed by the 32-bit id that native code stores
        /// behind args[0]. An id with no entry resolves to null.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.IO.Stream> streams = new System.Collections.Generic.Dictionary<int, System.IO.Stream>();

        /// <summary>
        /// The GCHandle must exist before CreateNative because its value is the context for every
        /// callback, and the license key is set only after the handle is known to be nonzero. The
        /// last CreateNative argument is 0 on Mono under Unix or macOS and 1 otherwise, the same
        /// split that chooses ANSI or UTF-16 strings throughout the class.
        /// </summary>
        public CbVault(object receiverObject, object owner, string licenseKey) {
            // If receiverObject does not implement IVaultEventReceiver, the cast throws
            // InvalidCastException before any native object exists. A null receiver passes the
            // cast, and DispatchCallback then ignores every event.
            receiver = (IVaultEventReceiver)receiverObject;
            selfHandle = GCHandle.Alloc(this);
            nativeHandle = CreateNative(callback, (IntPtr)selfHandle, null, IsMonoOnUnix() ? 0 : 1);
            if (nativeHandle == IntPtr.Zero) throw new CbfsException(-1, "Fatal error: cannot create internal object.");
            SetStringAnsi(nativeHandle, 249, 0, licenseKey, 0);
        }

        /// <summary>
        /// Reached only when Dispose did not run, since Dispose suppresses finalization.
        /// </summary>
        ~CbVault() {
            ReleaseHandle(false);
        }

        /// <summary>
        /// Cache for IsMonoOnUnix. Null means not yet computed.
        /// </summary>
        static Nullable<bool> isMonoOnUnix = null;

        /// <summary>
        /// Runs once before the class is first used. Any failure from InitNativeLibraries, such as
        /// a DllNotFoundException for libz, crypto or ssl, is swallowed so the type still
        /// initializes.
        /// </summary>
        static CbVault() {
            try {
                InitNativeLibraries();
            } catch {}
        }

        /// <summary>
        /// Imports from libz, crypto and ssl, called only by InitNativeLibraries.
        /// </summary>
        [DllImport("libz", EntryPoint = "inflateEnd", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        protected static extern int InflateEnd(IntPtr i);

        [DllImport("crypto", EntryPoint = "X509_TRUST_cleanup", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        protected static extern void X509TrustCleanup();

        [DllImport("ssl", EntryPoint = "SSL_load_error_strings", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        protected static extern void SslLoadErrorStrings();

        /// <summary>
        /// Acts only on Mono under Unix or macOS, where it calls one function from each of libz,
        /// crypto and ssl; inflateEnd receives a null stream pointer. Each call makes the runtime
        /// resolve and load that library. On other platforms nothing is loaded here.
        /// </summary>
        private static void InitNativeLibraries() {
            bool onMono = Type.GetType("Mono.Runtime") != null && (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX);
            if (onMono) {
                InflateEnd(IntPtr.Zero);
                X509TrustCleanup();
                SslLoadErrorStrings();
            }
        }

        /// <summary>
        /// Computes the Mono-on-Unix-or-macOS test once and caches it in the static nullable. The
        /// test is the same one InitNativeLibraries performs. Two threads calling this first at the
        /// same time would both compute it and store the same value.
        /// </summary>
        private static bool IsMonoOnUnix() {
            if (!isMonoOnUnix.HasValue) {
                isMonoOnUnix = new Nullable<bool>(Type.GetType("Mono.Runtime") != null && (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX));
            }
            return (bool)isMonoOnUnix;
        }

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Create", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr CreateNative(UnmanagedCallbackFour i, IntPtr s, String l, Int32 m);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Destroy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 DestroyNative(IntPtr i);

        /// <summary>
        /// Releases the native object and the GCHandle, then suppresses the finalizer, which would
        /// have nothing left to release.
        /// </summary>
        public void Dispose() {
            this.ReleaseHandle(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by the disposed flag and by a lock on this instance. It destroys the native
        /// object if one exists, zeroes nativeHandle so later accessors return defaults, and frees
        /// the GCHandle that kept the instance reachable. The disposing argument does not change
        /// these steps.
        /// </summary>
        public void ReleaseHandle(bool disposing) {
            bool lockTaken;

            if (!disposed) {
                lockTaken = false;

                try {
                    // Enter with ref lockTaken sets the flag only once the lock is held, so the
                    // finally block exits the monitor only when it was actually entered.
                    System.Threading.Monitor.Enter(this, ref lockTaken);

                    if (nativeHandle != IntPtr.Zero) DestroyNative(nativeHandle);
                    nativeHandle = IntPtr.Zero;
                    if (selfHandle.IsAllocated) selfHandle.Free();
                } finally {
                    if (lockTaken) System.Threading.Monitor.Exit(this);
                }
            }

            // Set even when the guarded block was skipped. Together with the check above, this
            // makes every call after the first do nothing.
            disposed = true;
        }

        /// <summary>
        /// For stream events args[0] points at a 32-bit stream id rather than at the stream itself.
        /// This method reads that id and looks it up.
        /// </summary>
        internal System.IO.Stream ResolveStream(IntPtr idPointer) {
            return this.FindStream(Marshal.ReadInt32(idPointer));
        }

        /// <summary>
        /// TryGetValue leaves stream null when the id is absent, so callers get null instead of an
        /// exception.
        /// </summary>
        internal System.IO.Stream FindStream(int id) {
            System.IO.Stream stream = null;
            streams.TryGetValue(id, out stream);
            return stream;
        }

        /// <summary>
        /// Entry point for every native event. The context is the GCHandle given at creation,
        /// turned back into the owning CbVault; with no owner or receiver the event returns 0
        /// without dispatch. Each args slot holds either a scalar stored directly in a
        /// pointer-sized slot or a pointer to in/out data, and lengths gives byte counts for buffer
        /// arguments. Anything a handler throws is stored on the native object, and the native
        /// event error code is returned, so a failing handler reports to the library instead of
        /// unwinding through native frames.
        /// </summary>
        internal static int DispatchCallback(IntPtr context, Int32 eventId, Int32 paramCount, IntPtr* args, Int32* lengths) {
            CbVault owner = (CbVault)((GCHandle)context).Target;
            if (owner == null || (owner.receiver) == null) return 0;
            // Tells the runtime host that the handler depends on the current OS thread.
            // EndThreadAffinity in the finally block balances this on every path.
            System.Threading.Thread.BeginThreadAffinity();
            try {
            switch (eventId) {
                // Stream read. lengths[1] gives the capacity of the native buffer at args[1] and
                // afterwards holds the count the stream returned. For example, a capacity of 4096
                // with 100 bytes read leaves lengths[1] at 100.
                case 500: {
                    var stream = owner.ResolveStream(args[0]);
                    var buffer = new byte[lengths[1]];
                    lengths[1] = stream.Read(buffer, 0, buffer.Length);
                    System.Runtime.InteropServices.Marshal.Copy(buffer, 0, args[1], buffer.Length);
                    break;
                }

                // Stream write. It copies lengths[1] bytes from native memory into a managed
                // array, writes them, and reports that full count back as written.
                case 501: {
                    var stream = owner.ResolveStream(args[0]);
                    var buffer = new byte[lengths[1]];
                    System.Runtime.InteropServices.Marshal.Copy(args[1], buffer, 0, lengths[1]);
                    stream.Write(buffer, 0, buffer.Length);
                    lengths[1] = buffer.Length;
                    break;
                }

                // Seek. args[1] points at a 64-bit offset, which is replaced by the new position.
                // args[2] points at a 32-bit origin cast directly to SeekOrigin, where 0 is Begin,
                // 1 is Current and 2 is End.
                case 502: {
                    var stream = owner.ResolveStream(args[0]);
                    var position = Marshal.ReadInt64(args[1]);
                    var origin = (System.IO.SeekOrigin)System.Runtime.InteropServices.Marshal.ReadInt32(args[2]);
                    Marshal.WriteInt64(args[1], stream.Seek(position, origin));
                    break;
                }

                case 503: {
                    var stream = owner.ResolveStream(args[0]);
                    stream.Flush();
                    break;
                }

                // Close is skipped when the id has no stream. The dictionary entry is left in
                // place either way.
                case 504: {
                    var stream = owner.ResolveStream(args[0]);
                    if (stream != null) stream.Close();
                    break;
                }

                // The length goes back as a pointer-sized value. In a 32-bit process, a length
                // outside the Int32 range makes the IntPtr conversion throw, and the catch below
                // reports that as the event error.
                case 506: {
                    var stream = owner.ResolveStream(args[0]);
                    Marshal.WriteIntPtr(args[1], (IntPtr)stream.Length);
                    break;
                }

                // Compression. Input and output pointers and sizes arrive directly in the slots,
                // and a null pointer slot is passed on as IntPtr.Zero. outputLength and result
                // travel in one-element arrays so the receiver can change them, and both are then
                // written back into args[3] and args[5].
                case 1: {
                    var input = args[0] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[0]);
                    var inputLength = (int)(IntPtr)args[1];
                    var output = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var outputLength = new int[] { (int)(IntPtr)args[3] };
                    var level = (int)(IntPtr)args[4];
                    var result = new int[] { (int)(IntPtr)args[5] };
                    owner.receiver.FireDataCompress(input, inputLength, output, outputLength, level, result);
                    args[3] = (IntPtr)outputLength[0];
                    args[5] = (IntPtr)result[0];
                    break;
                }

                // Decompression uses the compression layout without a level slot, so the result
                // sits in args[4] instead of args[5].
                case 2: {
                    var input = args[0] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[0]);
                    var inputLength = (int)(IntPtr)args[1];
                    var output = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var outputLength = new int[] { (int)(IntPtr)args[3] };
                    var result = new int[] { (int)(IntPtr)args[4] };
                    owner.receiver.FireDataDecompress(input, inputLength, output, outputLength, result);
                    args[3] = (IntPtr)outputLength[0];
                    args[4] = (IntPtr)result[0];
                    break;
                }

                // Decrypt, and encrypt in case 4, share a nine-slot layout: key, IV, input and
                // output as pointer and length pairs, then the result in args[8]. Only the result
                // is written back, so outputLength is input-only for these events.
                case 3: {
                    var key = args[0] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[0]);
                    var keyLength = (int)(IntPtr)args[1];
                    var iv = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var ivLength = (int)(IntPtr)args[3];
                    var input = args[4] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[4]);
                    var inputLength = (int)(IntPtr)args[5];
                    var output = args[6] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[6]);
                    var outputLength = (int)(IntPtr)args[7];
                    var result = new int[] { (int)(IntPtr)args[8] };
                    owner.receiver.FireDataDecrypt(key, keyLength, iv, ivLength, input, inputLength, output, outputLength, result);
                    args[8] = (IntPtr)result[0];
                    break;
                }

                case 4: {
                    var key = args[0] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[0]);
                    var keyLength = (int)(IntPtr)args[1];
                    var iv = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var ivLength = (int)(IntPtr)args[3];
                    var input = args[4] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[4]);
                    var inputLength = (int)(IntPtr)args[5];
                    var output = args[6] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[6]);
                    var outputLength = (int)(IntPtr)args[7];
                    var result = new int[] { (int)(IntPtr)args[8] };
                    owner.receiver.FireDataEncrypt(key, keyLength, iv, ivLength, input, inputLength, output, outputLength, result);
                    args[8] = (IntPtr)result[0];
                    break;
                }

                // Error text arrives as a native string. It is read as ANSI on Mono under Unix or
                // macOS and as UTF-16 elsewhere, matching how the class sends string properties.
                case 5: {
                    int errorCode = (int)(IntPtr)args[0];
                    String description = IsMonoOnUnix() ? Marshal.PtrToStringAnsi(args[1]) : Marshal.PtrToStringUni(args[1]);
                    owner.receiver.FireError(errorCode, description);
                    break;
                }

                // The password is both input and output. The current value is offered to the
                // receiver in a one-element array, and whatever the receiver leaves there is
                // written into the native buffer at args[1], whose capacity is lengths[1]. The
                // value EncodingUtil.StringToBuffer returns then replaces lengths[1].
                case 6: {
                    String fileName = IsMonoOnUnix() ? Marshal.PtrToStringAnsi(args[0]) : Marshal.PtrToStringUni(args[0]);
                    String[] password = new String[] { IsMonoOnUnix() ? Marshal.PtrToStringAnsi(args[1]) : Marshal.PtrToStringUni(args[1]) };
                    var result = new int[] { (int)(IntPtr)args[2] };
                    owner.receiver.FireFilePasswordNeeded(fileName, password, result);
                    lengths[1] = EncodingUtil.StringToBuffer(password[0], args[1], lengths[1], IsMonoOnUnix());
                    args[2] = (IntPtr)result[0];
                    break;
                }

                case 7: {
                    var data = args[0] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[0]);
                    var dataLength = (int)(IntPtr)args[1];
                    var salt = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var saltLength = (int)(IntPtr)args[3];
                    var hash = args[4] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[4]);
                    var hashLength = (int)(IntPtr)args[5];
                    var result = new int[] { (int)(IntPtr)args[6] };
                    owner.receiver.FireHashCalculate(data, dataLength, salt, saltLength, hash, hashLength, result);
                    args[6] = (IntPtr)result[0];
                    break;
                }

                case 8: {
                    var data = args[0] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[0]);
                    var dataLength = (int)(IntPtr)args[1];
                    var salt = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var saltLength = (int)(IntPtr)args[3];
                    var key = args[4] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[4]);
                    var keyLength = (int)(IntPtr)args[5];
                    var result = new int[] { (int)(IntPtr)args[6] };
                    owner.receiver.FireKeyDerive(data, dataLength, salt, saltLength, key, keyLength, result);
                    args[6] = (IntPtr)result[0];
                    break;
                }

                // Progress. canStop and stop are booleans carried as zero or nonzero slot values.
                // If the receiver sets stop[0], args[4] becomes 1; otherwise it is zeroed.
                case 9: {
                    int operation = (int)(IntPtr)args[0];
                    var current = (int)(IntPtr)args[1];
                    var total = (int)(IntPtr)args[2];
                    var canStop = (args[3] != IntPtr.Zero ? 1 : 0) == 1;
                    var stop = new bool[] { (args[4] != IntPtr.Zero ? 1 : 0) == 1 };
                    owner.receiver.FireProgress(operation, current, total, canStop, stop);
                    args[4] = stop[0] ? (IntPtr)1 : IntPtr.Zero;
                    break;
                }

                // Vault close, and flush in case 12, read the 64-bit vault handle through the
                // pointer in args[0] and report only a result code in args[1].
                case 10: {
                    var vaultHandle = Marshal.ReadInt64(args[0]);
                    var result = new int[] { (int)(IntPtr)args[1] };
                    owner.receiver.FireVaultClose(vaultHandle, result);
                    args[1] = (IntPtr)result[0];
                    break;
                }

                case 11: {
                    String vaultName = IsMonoOnUnix() ? Marshal.PtrToStringAnsi(args[0]) : Marshal.PtrToStringUni(args[0]);
                    var result = new int[] { (int)(IntPtr)args[1] };
                    owner.receiver.FireVaultDelete(vaultName, result);
                    args[1] = (IntPtr)result[0];
                    break;
                }

                case 12: {
                    var vaultHandle = Marshal.ReadInt64(args[0]);
                    var result = new int[] { (int)(IntPtr)args[1] };
                    owner.receiver.FireVaultFlush(vaultHandle, result);
                    args[1] = (IntPtr)result[0];
                    break;
                }

                // Parent size. The 64-bit value behind args[2] is passed in and then overwritten
                // with whatever the receiver leaves in parentSize[0].
                case 13: {
                    String vaultName = IsMonoOnUnix() ? Marshal.PtrToStringAnsi(args[0]) : Marshal.PtrToStringUni(args[0]);
                    var vaultHandle = Marshal.ReadInt64(args[1]);
                    var parentSize = new long[] { Marshal.ReadInt64(args[2]) };
                    var result = new int[] { (int)(IntPtr)args[3] };
                    owner.receiver.FireVaultGetParentSize(vaultName, vaultHandle, parentSize, result);
                    Marshal.WriteInt64(args[2], parentSize[0]);
                    args[3] = (IntPtr)result[0];
                    break;
                }

                // Same in/out pattern as parent size: the 64-bit size behind args[1] is replaced
                // by the receiver's value.
                case 14: {
                    var vaultHandle = Marshal.ReadInt64(args[0]);
                    var size = new long[] { Marshal.ReadInt64(args[1]) };
                    var result = new int[] { (int)(IntPtr)args[2] };
                    owner.receiver.FireVaultGetSize(vaultHandle, size, result);
                    Marshal.WriteInt64(args[1], size[0]);
                    args[2] = (IntPtr)result[0];
                    break;
                }

                // Open. The receiver supplies the vault handle and may change readOnly. The handle
                // is written back through the pointer in args[1], while readOnly and result
                // replace slot values directly.
                case 15: {
                    String vaultName = IsMonoOnUnix() ? Marshal.PtrToStringAnsi(args[0]) : Marshal.PtrToStringUni(args[0]);
                    var vaultHandle = new long[] { Marshal.ReadInt64(args[1]) };
                    var openMode = (int)(IntPtr)args[2];
                    var readOnly = new bool[] { (args[3] != IntPtr.Zero ? 1 : 0) == 1 };
                    var result = new int[] { (int)(IntPtr)args[4] };
                    owner.receiver.FireVaultOpen(vaultName, vaultHandle, openMode, readOnly, result);
                    Marshal.WriteInt64(args[1], vaultHandle[0]);
                    args[3] = readOnly[0] ? (IntPtr)1 : IntPtr.Zero;
                    args[4] = (IntPtr)result[0];
                    break;
                }

                // Read, and write in case 18, pass the native buffer pointer and count straight
                // through. The receiver fills or consumes that memory directly, and only the
                // result is copied back.
                case 16: {
                    var vaultHandle = Marshal.ReadInt64(args[0]);
                    var position = Marshal.ReadInt64(args[1]);
                    var buffer = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var count = (int)(IntPtr)args[3];
                    var result = new int[] { (int)(IntPtr)args[4] };
                    owner.receiver.FireVaultRead(vaultHandle, position, buffer, count, result);
                    args[4] = (IntPtr)result[0];
                    break;
                }

                // Set size. The new 64-bit size is read through the pointer in args[1], and only
                // the result in args[2] is written back.
                case 17: {
                    var vaultHandle = Marshal.ReadInt64(args[0]);
                    var newSize = Marshal.ReadInt64(args[1]);
                    var result = new int[] { (int)(IntPtr)args[2] };
                    owner.receiver.FireVaultSetSize(vaultHandle, newSize, result);
                    args[2] = (IntPtr)result[0];
                    break;
                }

                case 18: {
                    var vaultHandle = Marshal.ReadInt64(args[0]);
                    var position = Marshal.ReadInt64(args[1]);
                    var buffer = args[2] == IntPtr.Zero ? IntPtr.Zero : new IntPtr((long)(IntPtr)args[2]);
                    var count = (int)(IntPtr)args[3];
                    var result = new int[] { (int)(IntPtr)args[4] };
                    owner.receiver.FireVaultWrite(vaultHandle, position, buffer, count, result);
                    args[4] = (IntPtr)result[0];
                    break;
                }

                // Event 505 has no handler. Like any other event, it still returns the native
                // event error code below.
                case 505: {
                    break;
                }
            }
            } catch (CbfsException e) {
                owner.SetEventError(e);
            } catch (Exception e) {
                SetEventErrorAndCode(owner.nativeHandle, e.HResult, e.Message);
            } finally {
            System.Threading.Thread.EndThreadAffinity();
            }
            // The value the library receives as the event's outcome. It is whatever the handler or
            // the catch blocks stored, and 0 when nothing was stored.
            return owner.GetEventErrorCode(owner.nativeHandle);
        }

        /// <summary>
        /// The same CBFSStorage_CBVault_Get export is bound several times with different return
        /// types, and each accessor uses the binding that matches its property. For 64-bit
        /// properties the value is written through the o pointer rather than returned.
        /// </summary>
        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 GetInt(IntPtr i, Int32 s, Int32 l, Int32 m, long* o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetInt64(IntPtr i, Int32 s, Int32 l, Int32 m, long* o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool GetBool(IntPtr i, Int32 s, Int32 l, Int32 m, long* o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_GetLastError", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetLastErrorNative(IntPtr i);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_GetEventErrorCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetEventErrorCodeNative(IntPtr i);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_SetEventErrorAndCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetEventErrorAndCode(IntPtr i, Int32 s, String l);

        /// <summary>
        /// Reads the native last-error message as ANSI text. Every setter uses it as the message of
        /// the CbfsException it throws.
        /// </summary>
        private String GetLastErrorText(IntPtr handle) { return String.Copy(Marshal.PtrToStringAnsi(GetLastErrorNative(handle))); }

        private int GetLastErrorCode(IntPtr handle) { return GetLastErrorCodeNative(handle); }

        private int GetEventErrorCode(IntPtr handle) { return GetEventErrorCodeNative(handle); }

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_GetLastErrorCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 GetLastErrorCodeNative(IntPtr i);

        /// <summary>
        /// A null error clears the stored event error by setting code 0 with no text. Otherwise the
        /// exception's code and message become the result that DispatchCallback returns for the
        /// current event.
        /// </summary>
        public void SetEventError(CbfsException error) {
            if (error == null) {
                SetEventErrorAndCode(this.nativeHandle, 0, null);
            } else {
                SetEventErrorAndCode(this.nativeHandle, error.GetErrorCode(), error.GetMessageText());
            }
        }

        /// <summary>
        /// Returns 0 for times before 1601 and ToFileTimeUtc otherwise. Local values are tested
        /// after conversion to UTC, and other kinds are tested on their own year. For example, an
        /// Unspecified value in year 1600 gives 0, while a Local value gives 0 only if its UTC form
        /// falls before 1601.
        /// </summary>
        private static long ToFileTime(System.DateTime value) { return (value.Kind == DateTimeKind.Local || value.Year < 1601) && (value.Kind != DateTimeKind.Local || value.ToUniversalTime().Year < 1601) ? 0 : value.ToFileTimeUtc(); }

        /// <summary>
        /// ANSI and Unicode bindings of Get for string properties. The returned pointer refers to
        /// native text and is converted with the matching Marshal.PtrToString method.
        /// </summary>
        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetStringAnsi(IntPtr i, Int32 s, Int32 l, Int32 m, long* o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Get", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetStringUni(IntPtr i, Int32 s, Int32 l, Int32 m, long* o);

        /// <summary>
        /// Set bindings by value type. 64-bit values go through SetLong as a pointer to 8 bytes of
        /// unmanaged memory rather than by value.
        /// </summary>
        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 SetInt(IntPtr i, Int32 s, Int32 l, Int32 m, Int32 o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 SetLong(IntPtr i, Int32 s, Int32 l, IntPtr m, Int32 o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 SetBool(IntPtr i, Int32 s, Int32 l, bool m, Int32 o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 SetStringAnsi(IntPtr i, Int32 s, Int32 l, String m, Int32 o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Set", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 SetStringUni(IntPtr i, Int32 s, Int32 l, String m, Int32 o);

        [DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBVault_Do", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DoAction(IntPtr i, Int32 s, Int32 l, IntPtr* m, Int32* o, long* p);

        /// <summary>
        /// Reads the code page from property 2010. On Mono under Unix or macOS, a code page of 0 is
        /// replaced with 28591. An unknown code page makes Encoding.GetEncoding throw, which, like
        /// any other failure here, yields null.
        /// </summary>
        internal String GetCharsetName() {
            if (nativeHandle == IntPtr.Zero) return null;
            try {
                int codePage = GetInt(nativeHandle, 2010, 0, 0, null);
                if (codePage == 0 && IsMonoOnUnix()) codePage = 28591;
                return Encoding.GetEncoding(codePage).BodyName;
            } catch { return null; }
        }

        /// <summary>
        /// The password uses id 2011 as ANSI on every platform, unlike the name-style strings,
        /// which switch to UTF-16 outside Mono.
        /// </summary>
        internal String GetPassword() {
            return nativeHandle == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(GetStringAnsi(nativeHandle, 2011, 0, 0, null));
        }

        internal void SetPassword(String value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetStringAnsi(nativeHandle, 2011, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        /// <summary>
        /// Boolean, int and string properties follow one pattern. Without a native handle, a getter
        /// returns false, 0 or an empty string, and a setter returns without effect. A nonzero code
        /// from a setter becomes a CbfsException carrying the native last-error text.
        /// </summary>
        internal bool GetIsOpen() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 1, 0, 0, null); }

        internal int GetMode() { return nativeHandle == IntPtr.Zero ? 0 : GetInt(nativeHandle, 2, 0, 0, null); }

        internal void SetMode(int value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetInt(nativeHandle, 2, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal bool GetIsEnabledA() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 3, 0, 0, null); }

        internal void SetIsEnabledA(bool value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetBool(nativeHandle, 3, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal bool GetIsEnabledB() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 4, 0, 0, null); }

        internal void SetIsEnabledB(bool value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetBool(nativeHandle, 4, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal int GetLevel() { return nativeHandle == IntPtr.Zero ? 0 : GetInt(nativeHandle, 5, 0, 0, null); }

        internal void SetLevel(int value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetInt(nativeHandle, 5, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal int GetPriority() { return nativeHandle == IntPtr.Zero ? 0 : GetInt(nativeHandle, 6, 0, 0, null); }

        internal void SetPriority(int value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetInt(nativeHandle, 6, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        /// <summary>
        /// String properties use id N for ANSI on Mono under Unix or macOS and N plus 10000 for
        /// UTF-16 elsewhere. The name uses 7 or 10007.
        /// </summary>
        internal String GetName() {
            if (nativeHandle == IntPtr.Zero) return "";
            if (IsMonoOnUnix()) return Marshal.PtrToStringAnsi(GetStringAnsi(nativeHandle, 7, 0, 0, null)); else return Marshal.PtrToStringUni(GetStringUni(nativeHandle, 10007, 0, 0, null));
        }

        internal void SetName(String value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = IsMonoOnUnix() ? SetStringAnsi(nativeHandle, 7, 0, value, 0) : SetStringUni(nativeHandle, 10007, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal bool GetIsLocked() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 8, 0, 0, null); }

        /// <summary>
        /// The native value is a 64-bit Windows file time, written into an 8-byte unmanaged buffer
        /// and read back before the buffer is freed. Without a handle, the result is
        /// FromFileTimeUtc(0), the file-time epoch.
        /// </summary>
        internal DateTime GetCreatedAt() {
            if (nativeHandle == IntPtr.Zero) return DateTime.FromFileTimeUtc(0);
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 9, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return DateTime.FromFileTimeUtc(value);
        }

        /// <summary>
        /// The comment uses ids 10 and 10010, following the same ANSI or UTF-16 split as the name.
        /// </summary>
        internal String GetComment() {
            if (nativeHandle == IntPtr.Zero) return "";
            if (IsMonoOnUnix()) return Marshal.PtrToStringAnsi(GetStringAnsi(nativeHandle, 10, 0, 0, null)); else return Marshal.PtrToStringUni(GetStringUni(nativeHandle, 10010, 0, 0, null));
        }

        internal void SetComment(String value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = IsMonoOnUnix() ? SetStringAnsi(nativeHandle, 10, 0, value, 0) : SetStringUni(nativeHandle, 10010, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal int GetRevision() { return nativeHandle == IntPtr.Zero ? 0 : GetInt(nativeHandle, 11, 0, 0, null); }

        internal void SetRevision(int value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetInt(nativeHandle, 11, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal int GetVersion() { return nativeHandle == IntPtr.Zero ? 0 : GetInt(nativeHandle, 12, 0, 0, null); }

        internal void SetVersion(int value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetInt(nativeHandle, 12, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        /// <summary>
        /// The 64-bit getters share this sequence: allocate 8 unmanaged bytes, let Get write the
        /// value through the pointer, read it, then free it. The return value of the native call is
        /// ignored, and the result is 0 without a handle.
        /// </summary>
        internal long GetSize() {
            if (nativeHandle == IntPtr.Zero) return 0;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 13, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return value;
        }

        internal long GetOffset() {
            if (nativeHandle == IntPtr.Zero) return 0;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 14, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return value;
        }

        internal bool GetIsHidden() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 15, 0, 0, null); }

        internal void SetIsHidden(bool value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetBool(nativeHandle, 15, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal long GetCapacity() {
            if (nativeHandle == IntPtr.Zero) return 0;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 16, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return value;
        }

        /// <summary>
        /// The 64-bit setters write the value into 8 unmanaged bytes and pass the pointer to Set.
        /// The buffer is freed before the result is checked, so a thrown exception does not leave
        /// it allocated.
        /// </summary>
        internal void SetCapacity(long value) {
            if (nativeHandle == IntPtr.Zero) return;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            Marshal.WriteInt64(buffer, value);
            int result = SetLong(nativeHandle, 16, 0, buffer, 0);
            Marshal.FreeHGlobal(buffer);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal bool GetIsCompressed() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 17, 0, 0, null); }

        internal void SetIsCompressed(bool value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetBool(nativeHandle, 17, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal bool GetIsEncrypted() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 18, 0, 0, null); }

        internal void SetIsEncrypted(bool value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetBool(nativeHandle, 18, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal bool GetIsSigned() { return nativeHandle == IntPtr.Zero ? false : GetBool(nativeHandle, 19, 0, 0, null); }

        internal void SetIsSigned(bool value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetBool(nativeHandle, 19, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal int GetThreshold() { return nativeHandle == IntPtr.Zero ? 0 : GetInt(nativeHandle, 20, 0, 0, null); }

        internal void SetThreshold(int value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = SetInt(nativeHandle, 20, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        /// <summary>
        /// The title uses ids 21 and 10021, following the same ANSI or UTF-16 split as the name.
        /// </summary>
        internal String GetTitle() {
            if (nativeHandle == IntPtr.Zero) return "";
            if (IsMonoOnUnix()) return Marshal.PtrToStringAnsi(GetStringAnsi(nativeHandle, 21, 0, 0, null)); else return Marshal.PtrToStringUni(GetStringUni(nativeHandle, 10021, 0, 0, null));
        }

        internal void SetTitle(String value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = IsMonoOnUnix() ? SetStringAnsi(nativeHandle, 21, 0, value, 0) : SetStringUni(nativeHandle, 10021, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal long GetLimit() {
            if (nativeHandle == IntPtr.Zero) return 0;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 22, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return value;
        }

        /// <summary>
        /// The description uses ids 23 and 10023, following the same ANSI or UTF-16 split as the
        /// name.
        /// </summary>
        internal String GetDescription() {
            if (nativeHandle == IntPtr.Zero) return "";
            if (IsMonoOnUnix()) return Marshal.PtrToStringAnsi(GetStringAnsi(nativeHandle, 23, 0, 0, null)); else return Marshal.PtrToStringUni(GetStringUni(nativeHandle, 10023, 0, 0, null));
        }

        internal void SetDescription(String value) {
            if (nativeHandle == IntPtr.Zero) return;
            int result = IsMonoOnUnix() ? SetStringAnsi(nativeHandle, 23, 0, value, 0) : SetStringUni(nativeHandle, 10023, 0, value, 0);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal long GetTimeout() {
            if (nativeHandle == IntPtr.Zero) return 0;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 24, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return value;
        }

        /// <summary>
        /// Same 8-byte buffer sequence as SetCapacity, using property id 24.
        /// </summary>
        internal void SetTimeout(long value) {
            if (nativeHandle == IntPtr.Zero) return;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            Marshal.WriteInt64(buffer, value);
            int result = SetLong(nativeHandle, 24, 0, buffer, 0);
            Marshal.FreeHGlobal(buffer);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal long GetExpiry() {
            if (nativeHandle == IntPtr.Zero) return 0;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 25, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return value;
        }

        internal void SetExpiry(long value) {
            if (nativeHandle == IntPtr.Zero) return;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            Marshal.WriteInt64(buffer, value);
            int result = SetLong(nativeHandle, 25, 0, buffer, 0);
            Marshal.FreeHGlobal(buffer);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        internal long GetQuota() {
            if (nativeHandle == IntPtr.Zero) return 0;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            GetInt64(nativeHandle, 26, 0, 0, (long*)buffer);
            long value = Marshal.ReadInt64(buffer);
            Marshal.FreeHGlobal(buffer);
            return value;
        }

        internal void SetQuota(long value) {
            if (nativeHandle == IntPtr.Zero) return;
            IntPtr buffer = Marshal.AllocHGlobal(8);
            Marshal.WriteInt64(buffer, value);
            int result = SetLong(nativeHandle, 26, 0, buffer, 0);
            Marshal.FreeHGlobal(buffer);
            if (result != 0) throw new CbfsException(result, this.GetLastErrorText(nativeHandle));
        }

        /// <summary>
        /// Last id in the sequence 1 to 27 used by these accessors. It is read as an int and is 0
        /// without a native handle.
        /// </summary>
        internal int GetFlags() { return nativeHandle == IntPtr.Zero ? 0 : GetInt(nativeHandle, 27, 0, 0, null); }
    }
}
