/*
 * Wraps a native disk object held through an IntPtr handle and routes its callbacks into managed
 * code. DiskCore creates the native object with a static callback delegate, and passes a GCHandle
 * to itself as user data. DispatchCallback uses that handle to find the DiskCore again. It then
 * either serves stream operations (ids 500 to 506) on streams looked up by id, or forwards disk
 * events (ids 1 to 5) to an IDiskEventSink. Property accessors pass numeric ids to the native Get
 * and Set entry points. DiskItemCollection and DiskItem expose the indexed item properties as a
 * list of index-based views that read live native state.
 */
using System.Collections.Generic;
using System.Threading;

namespace CbfsMemDrive {
	internal sealed partial class DiskCore : System.IDisposable {
		/// <summary>
		/// A GCHandle to this instance. Its IntPtr value is the user data given to CreateNative,
		/// and DispatchCallback turns it back into the instance. While it is allocated it keeps the
		/// instance reachable, until Dispose2 frees it.
		/// </summary>
		private System.Runtime.InteropServices.GCHandle selfHandle;
		/// <summary>
		/// Caches the IsMonoOnUnix answer. It is null until the first call computes it.
		/// </summary>
		static System.Nullable<System.Boolean> isMonoUnix;
		/// <summary>
		/// charMode is 0 on Mono under Unix or macOS and 1 elsewhere, which matches the ANSI or
		/// UTF-16 choice that the string accessors below make. userData comes back as the first
		/// argument of DispatchCallback.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Create", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.IntPtr CreateNative(CbfsMemDrive.UnmanagedCallbackThree callback, System.IntPtr userData, System.String reserved, System.Int32 charMode);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Destroy", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 DestroyNative(System.IntPtr instance);

		/// <summary>
		/// The five Get imports bind one native entry point with different return types, and each
		/// caller picks the type that fits its property id. Long values come back through the value
		/// pointer (see GetItemValue); the others come in the return value, with null for the
		/// pointer.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Get", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		unsafe
		private extern static System.Int32 GetIntProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.Int32 size, System.Int64 * value);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Get", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		unsafe
		private extern static System.IntPtr GetLongProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.Int32 size, System.Int64 * value);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Get", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		unsafe
		private extern static System.Boolean GetBoolProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.Int32 size, System.Int64 * value);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Get", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		unsafe
		private extern static System.IntPtr GetAnsiProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.Int32 size, System.Int64 * value);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Get", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		unsafe
		private extern static System.IntPtr GetUnicodeProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.Int32 size, System.Int64 * value);

		/// <summary>
		/// The Set imports share one entry point too. 64-bit values go by reference, and strings
		/// are marshalled as ANSI or UTF-16 by CharSet. A nonzero result is an error code, after
		/// which callers read the text with GetLastErrorText.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Set", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 SetIntProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.Int32 value, System.Int32 size);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Set", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 SetLongProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, ref System.Int64 value, System.Int32 size);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Set", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 SetBoolProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.Boolean value, System.Int32 size);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Set", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 SetAnsiProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.String value, System.Int32 size);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Set", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 SetUnicodeProperty(System.IntPtr instance, System.Int32 propertyId, System.Int32 index, System.String value, System.Int32 size);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_Do", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		unsafe
		private extern static System.Int32 DoMethod(System.IntPtr instance, System.Int32 methodId, System.Int32 paramCount, System.IntPtr * parameters, System.Int32 * sizes, System.Int64 * result);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_GetLastErrorCode", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 GetLastErrorCodeNative(System.IntPtr instance);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_GetLastError", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.IntPtr GetLastErrorNative(System.IntPtr instance);

		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_GetEventErrorCode", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 GetEventErrorCodeNative(System.IntPtr instance);

		/// <summary>
		/// Stores a code and a message on the native object. DispatchCallback later reads the code
		/// back through GetEventErrorCode as its return value.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("cbfsstorage20", EntryPoint = "CBFSStorage_CBDisk_SetEventErrorAndCode", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private extern static System.Int32 SetEventErrorAndCodeNative(System.IntPtr instance, System.Int32 code, System.String message);

		/// <summary>
		/// These three imports from the compression and TLS libraries are called only from
		/// InitNativeLibraries.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("crypto", EntryPoint = "X509_TRUST_cleanup")]
		protected extern static void X509_TRUST_cleanup();

		[System.Runtime.InteropServices.DllImport("ssl", EntryPoint = "SSL_load_error_strings")]
		protected extern static void SSL_load_error_strings();

		[System.Runtime.InteropServices.DllImport("libz", EntryPoint = "inflateEnd")]
		protected extern static System.Int32 inflateEnd(System.IntPtr stream);

		/// <summary>
		/// Reads the native object's last error message as an ANSI string and returns it as a
		/// managed string.
		/// </summary>
		System.String GetLastErrorText(System.IntPtr instance) {
			return System.String.Copy(System.Runtime.InteropServices.Marshal.PtrToStringAnsi(GetLastErrorNative(instance)));
		}

		System.Int32 GetLastErrorCode(System.IntPtr instance) {
			return GetLastErrorCodeNative(instance);
		}

		System.Int32 GetEventErrorCode(System.IntPtr instance) {
			return GetEventErrorCodeNative(instance);
		}

		private System.IntPtr handle = System.IntPtr.Zero;

		/// <summary>
		/// Reports an exception to the native side as its code and message text. A null error sends
		/// code 0 with a null message. DispatchCallback uses this to turn handler exceptions into a
		/// callback result.
		/// </summary>
		public void SetEventError(CbfsMemDrive.CbfsException error) {
			if (error == null) {
				SetEventErrorAndCodeNative(handle, 0, null);
			} else {
				SetEventErrorAndCodeNative(handle, error.GetErrorCode(), error.GetMessageText());
			}
		}

		/// <summary>
		/// Receives disk events from DispatchCallback. While it is null, every callback returns 0
		/// without touching args.
		/// </summary>
		IDiskEventSink eventSink = null;

		/// <summary>
		/// Kept in an instance field so the delegate lives as long as the instance. The native side
		/// holds only a function pointer, which the GC does not track.
		/// </summary>
		unsafe UnmanagedCallbackThree callbackDelegate = new UnmanagedCallbackThree(DispatchCallback);

		System.Boolean disposed = false;

		private System.Boolean active = true;

		/// <summary>
		/// The order matters here. The GCHandle must exist before CreateNative, since its value is
		/// the user data, and the handle must be nonzero before property 249 is set to initValue. A
		/// sink that is not an IDiskEventSink throws InvalidCastException; a null sink is accepted
		/// and disables event dispatch.
		/// </summary>
		public DiskCore(System.Object sink, System.Object owner, System.String initValue) {
			eventSink = (CbfsMemDrive.IDiskEventSink)sink;
			selfHandle = System.Runtime.InteropServices.GCHandle.Alloc(this);
			handle = CreateNative(callbackDelegate, (System.IntPtr)selfHandle, null, IsMonoOnUnix() ? 0 : 1);
			if (handle == System.IntPtr.Zero) throw new CbfsException(-1, "Fatal error: cannot create internal object.");
			SetAnsiProperty(handle, 249, 0, initValue, 0);
			items = new DiskItemCollection(this);
		}

		/// <summary>
		/// Runs the same teardown as Dispose, but without the SuppressFinalize call.
		/// </summary>
		~DiskCore() {
			Dispose2(false);
		}

		/// <summary>
		/// Runs once, before the type is first used. Any exception from InitNativeLibraries, such
		/// as a library that cannot be loaded, is swallowed, so type initialization still succeeds.
		/// </summary>
		static DiskCore() {
			isMonoUnix = null;
			try {
				InitNativeLibraries();
			} catch {
			}
		}

		/// <summary>
		/// Uses the same Mono-on-Unix test as IsMonoOnUnix, and only in that case calls one
		/// function from each of three native libraries. Calling a P/Invoke import makes the
		/// runtime load its library. inflateEnd gets a zero stream pointer, and its result is
		/// ignored.
		/// </summary>
		private static void InitNativeLibraries() {
			System.Boolean onMono = System.Type.GetType("Mono.Runtime") != null && (System.Environment.OSVersion.Platform == System.PlatformID.Unix || System.Environment.OSVersion.Platform == System.PlatformID.MacOSX);
			if (onMono) {
				inflateEnd(System.IntPtr.Zero);
				X509_TRUST_cleanup();
				SSL_load_error_strings();
			}
		}

		/// <summary>
		/// Mono is detected by the presence of the Mono.Runtime type, and both the Unix and MacOSX
		/// platform ids count. The answer decides between ANSI and UTF-16 string handling in the
		/// constructor, the callbacks and the name and label accessors.
		/// </summary>
		private static System.Boolean IsMonoOnUnix() {
			if (isMonoUnix == null) {
				isMonoUnix = System.Type.GetType("Mono.Runtime") != null && (System.Environment.OSVersion.Platform == System.PlatformID.Unix || System.Environment.OSVersion.Platform == System.PlatformID.MacOSX);
			}
			return isMonoUnix.Value;
		}


		public void Dispose() {
			Dispose2(true);
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Destroys the native object and frees selfHandle while holding a lock on this, then marks
		/// the instance disposed; later calls skip the work. Afterwards handle is zero, so getters
		/// return false, 0 or an empty string and setters return without effect.
		/// </summary>
		public void Dispose2(System.Boolean disposing) {
			System.Boolean lockTaken;
			if (!disposed) {
				lockTaken = false;
				try {
					System.Threading.Monitor.Enter(this, ref lockTaken);
					if (handle != System.IntPtr.Zero) DestroyNative(handle);
					handle = System.IntPtr.Zero;
					if (selfHandle.IsAllocated) selfHandle.Free();
				} finally {
					if (lockTaken) System.Threading.Monitor.Exit(this);
				}
			}
			disposed = true;
		}

		/// <summary>
		/// Maps stream ids to managed streams for callbacks 500 to 506. An id that is not present
		/// yields null from GetStream.
		/// </summary>
		Dictionary<System.Int32, System.IO.Stream> streams = new Dictionary<System.Int32, System.IO.Stream>();

		/// <summary>
		/// The native side passes a pointer to a 32-bit stream id. This method reads the id, then
		/// looks up the stream.
		/// </summary>
		internal System.IO.Stream GetStreamByHandle(System.IntPtr streamHandle) {
			return GetStream(System.Runtime.InteropServices.Marshal.ReadInt32(streamHandle));
		}

		internal System.IO.Stream GetStream(System.Int32 streamId) {
			System.IO.Stream stream = null;
			streams.TryGetValue(streamId, out stream);
			return stream;
		}

		DiskItemCollection items = null;

		/// <summary>
		/// Single entry point for native callbacks. args holds one pointer-sized slot per
		/// parameter, and sizes holds the matching lengths. Results go back either through the
		/// pointers in args or by overwriting the slots themselves. The return value is the error
		/// code the native object holds once the handler is done.
		/// </summary>
		unsafe internal static System.Int32 DispatchCallback(System.IntPtr userData, System.Int32 eventId, System.Int32 paramCount, System.IntPtr * args, System.Int32 * sizes) {
			DiskCore core = (DiskCore)((System.Runtime.InteropServices.GCHandle)userData).Target;
			// A freed instance or a missing sink returns 0 before thread affinity is taken, so no
			// EndThreadAffinity is owed.
			if (core == null || core.eventSink == null ) return 0;
			// Marks the thread as mattering to the host while the handler runs; the finally block
			// always ends it.
			System.Threading.Thread.BeginThreadAffinity();
			System.IO.Stream stream;
			System.Byte[] buffer;
			System.Int64 offset;
			System.IntPtr bufferPtr;
			System.Int64 readCount;
			System.Int64[] bytesRead;
			System.Int32[] resultCode;
			System.Int64 writeCount;
			System.Int32 errorCode;
			System.String description;
			System.Int64[] diskSize;
			try {
			switch (eventId) {
			// Read: args[0] locates the stream id, args[1] is the native buffer, and sizes[1]
			// gives its length on entry. The count the stream actually returned is written back
			// into sizes[1]. For example, a 4096-byte request against a stream with 100 bytes left
			// stores 100.
			case 500:
				stream = core.GetStreamByHandle(*args);
				buffer = new System.Byte[*(sizes + 1)];
				*(sizes + 1) = stream.Read(buffer, 0, buffer.Length);
				System.Runtime.InteropServices.Marshal.Copy(buffer, 0, args[1], buffer.Length);
				break;
			// Write: copies sizes[1] bytes from args[1] into a managed buffer, writes all of them
			// to the stream, and reports that same length in sizes[1].
			case 501:
				stream = core.GetStreamByHandle(*args);
				buffer = new System.Byte[*(sizes + 1)];
				System.Runtime.InteropServices.Marshal.Copy(args[1], buffer, 0, *(sizes + 1));
				stream.Write(buffer, 0, buffer.Length);
				*(sizes + 1) = buffer.Length;
				break;
			// args[1] points to a 64-bit offset on entry and receives the new position, also
			// 64 bits, on exit. args[2] points to a 32-bit SeekOrigin value.
			case 502:
				stream = core.GetStreamByHandle(*args);
				offset = System.Runtime.InteropServices.Marshal.ReadInt64(args[1]);
				System.IO.SeekOrigin origin = (System.IO.SeekOrigin)System.Runtime.InteropServices.Marshal.ReadInt32(args[2]);
				// Seek returns the new absolute position, which overwrites the input offset in the
				// same 64-bit slot.
				System.Runtime.InteropServices.Marshal.WriteInt64(args[1], stream.Seek(offset, origin));
				break;
			case 503:
				stream = core.GetStreamByHandle(*args);
				stream.Flush();
				break;
			// Close is the only stream case that checks for a missing stream. In the others a null
			// stream throws, and the general catch turns that into code -1.
			case 504:
				stream = core.GetStreamByHandle(*args);
				if (stream != null) stream.Close();
				break;
			// Writes the stream length into args[1] as a pointer-sized value.
			case 506:
				stream = core.GetStreamByHandle(*args);
				System.Runtime.InteropServices.Marshal.WriteIntPtr(args[1], (System.IntPtr)stream.Length);
				break;
			// Disk read: offset and count are read from 64-bit slots, bytesRead is read from the
			// pointer in args[3], and the result code comes from the args[4] slot itself.
			// One-element arrays let the sink change bytesRead and the code, and both are written
			// back afterwards. A null buffer reaches the sink as IntPtr.Zero.
			case 1:
				{
					offset = System.Runtime.InteropServices.Marshal.ReadInt64(*args);
					bufferPtr = ((System.Byte * )args[1] == null) ? System.IntPtr.Zero : new System.IntPtr((System.Byte * )args[1]);
					readCount = System.Runtime.InteropServices.Marshal.ReadInt64(args[2]);
					bytesRead = new System.Int64[1];
					bytesRead[0] = System.Runtime.InteropServices.Marshal.ReadInt64(args[3]);
					resultCode = new System.Int32[1];
					resultCode[0] = (System.Int32)args[4];
					core.eventSink.FireDiskRead(offset, bufferPtr, readCount, bytesRead, resultCode);
					System.Runtime.InteropServices.Marshal.WriteInt64(args[3], bytesRead[0]);
					args[4] = (System.IntPtr)resultCode[0];
					break;
				}
			// Disk write: follows the same pattern as the read case but has no byte count to
			// return. Only the result code in the args[3] slot is written back.
			case 2:
				offset = System.Runtime.InteropServices.Marshal.ReadInt64(*args);
				bufferPtr = ((System.Byte * )args[1] == null) ? System.IntPtr.Zero : new System.IntPtr((System.Byte * )args[1]);
				writeCount = System.Runtime.InteropServices.Marshal.ReadInt64(args[2]);
				resultCode = new System.Int32[1];
				resultCode[0] = (System.Int32)args[3];
				core.eventSink.FireDiskWrite(offset, bufferPtr, writeCount, resultCode);
				args[3] = (System.IntPtr)resultCode[0];
				break;
			// Ejected: the result code travels in the args[0] slot itself, not behind a pointer.
			case 3:
				resultCode = new System.Int32[1];
				resultCode[0] = (System.Int32)(*args);
				core.eventSink.FireEjected(resultCode);
				*args = (System.IntPtr)resultCode[0];
				break;
			// Error: the code is the args[0] slot, and the description is ANSI on Mono under Unix
			// and UTF-16 elsewhere, matching the charMode given to CreateNative.
			case 4:
				errorCode = (System.Int32)(*args);
				description = IsMonoOnUnix() ? System.Runtime.InteropServices.Marshal.PtrToStringAnsi(args[1]) : System.Runtime.InteropServices.Marshal.PtrToStringUni(args[1]);
				core.eventSink.FireError(errorCode, description);
				break;
			// Disk size: args[0] points to a 64-bit size that the sink may replace. The result
			// code sits in the args[1] slot, and both are written back.
			case 5:
				diskSize = new System.Int64[1];
				diskSize[0] = System.Runtime.InteropServices.Marshal.ReadInt64(*args);
				resultCode = new System.Int32[1];
				resultCode[0] = (System.Int32)args[1];
				core.eventSink.FireGetDiskSize(diskSize, resultCode);
				System.Runtime.InteropServices.Marshal.WriteInt64(*args, diskSize[0]);
				args[1] = (System.IntPtr)resultCode[0];
				break;
			// Id 505 needs no action. Any id without a case also falls through with no effect.
			case 505:
				break;
			}
			} catch (CbfsException ex) {
				// A CbfsException keeps its own code and message. Any other exception becomes code
				// -1 with its message, so the native caller always gets a code rather than an
				// exception.
				core.SetEventError(ex);
			} catch (System.Exception ex) {
				core.SetEventError(new CbfsException(-1, ex.Message));
			} finally {
				System.Threading.Thread.EndThreadAffinity();
			}
			// Returns the native event code, which SetEventError above may just have set.
			return core.GetEventErrorCode(core.handle);
		}

		/// <summary>
		/// Reads integer property 2010 as a code page and returns the BodyName of that encoding. On
		/// Mono under Unix, 0 is replaced by 28591 first. If GetEncoding throws, for example on an
		/// unsupported code page, the method returns null.
		/// </summary>
		unsafe internal System.String GetEncodingName() {
			if (handle == System.IntPtr.Zero) return null;
			System.Int32 codePage;
			try {
				codePage = GetIntProperty(handle, 2010, 0, 0, null);
				if (codePage == 0 && IsMonoOnUnix() ) codePage = 28591;
				return System.Text.Encoding.GetEncoding(codePage).BodyName;
			} catch {
				return null;
			}
		}

		/// <summary>
		/// The charset is ANSI property 2011. It is null when the handle is zero.
		/// </summary>
		unsafe internal System.String GetCharset() {
			if (handle == System.IntPtr.Zero) return null;
			return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(GetAnsiProperty(handle, 2011, 0, 0, null));
		}

		/// <summary>
		/// Every setter follows this pattern: no effect when the handle is zero, otherwise a
		/// nonzero native code throws CbfsException with that code and the native error text.
		/// </summary>
		internal void SetCharset(System.String charset) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetAnsiProperty(handle, 2011, 0, charset, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		/// <summary>
		/// Every getter checks the handle first and returns false, 0 or an empty string once it is
		/// zero.
		/// </summary>
		unsafe internal System.Boolean IsMounted() {
			if (handle == System.IntPtr.Zero) return false;
			return GetBoolProperty(handle, 1, 0, 0, null);
		}

		/// <summary>
		/// The item count is integer property 2. DiskItemCollection reads and changes it for Count,
		/// Add, Insert, RemoveAt and Clear.
		/// </summary>
		unsafe internal System.Int32 GetItemCount() {
			if (handle == System.IntPtr.Zero) return 0;
			return GetIntProperty(handle, 2, 0, 0, null);
		}

		internal void SetItemCount(System.Int32 count) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetIntProperty(handle, 2, 0, count, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		/// <summary>
		/// Item values are 64-bit, so they come back through the value pointer rather than the
		/// return value; index selects the item.
		/// </summary>
		unsafe internal System.Int64 GetItemValue(System.Int32 index) {
			if (handle == System.IntPtr.Zero) return 0;
			System.Int64 value = 0;
			GetLongProperty(handle, 3, index, 0, &value);
			return value;
		}

		internal void SetItemValue(System.Int32 index, System.Int64 value) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetLongProperty(handle, 3, index, ref value, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		unsafe internal System.Int32 GetItemStatus(System.Int32 index) {
			if (handle == System.IntPtr.Zero) return 0;
			return GetIntProperty(handle, 4, index, 0, null);
		}

		internal void SetItemStatus(System.Int32 index, System.Int32 status) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetIntProperty(handle, 4, index, status, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		/// <summary>
		/// Uses ANSI property 5 on Mono under Unix and UTF-16 property 10005 elsewhere, with the
		/// same item index either way.
		/// </summary>
		unsafe internal System.String GetItemName(System.Int32 index) {
			if (handle == System.IntPtr.Zero) return "";
			return IsMonoOnUnix() ? System.Runtime.InteropServices.Marshal.PtrToStringAnsi(GetAnsiProperty(handle, 5, index, 0, null)) : System.Runtime.InteropServices.Marshal.PtrToStringUni(GetUnicodeProperty(handle, 10005, index, 0, null));
		}

		internal void SetItemName(System.Int32 index, System.String name) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = IsMonoOnUnix() ? SetAnsiProperty(handle, 5, index, name, 0) : SetUnicodeProperty(handle, 10005, index, name, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		unsafe internal System.Boolean IsEnabled() {
			if (handle == System.IntPtr.Zero) return false;
			return GetBoolProperty(handle, 6, 0, 0, null);
		}

		internal void SetEnabled(System.Boolean enabled) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetBoolProperty(handle, 6, 0, enabled, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		unsafe internal System.Int32 GetMode() {
			if (handle == System.IntPtr.Zero) return 0;
			return GetIntProperty(handle, 7, 0, 0, null);
		}

		internal void SetMode(System.Int32 mode) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetIntProperty(handle, 7, 0, mode, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		/// <summary>
		/// The label follows the same split as item names: ANSI property 8 on Mono under Unix,
		/// UTF-16 property 10008 elsewhere.
		/// </summary>
		unsafe internal System.String GetLabel() {
			if (handle == System.IntPtr.Zero) return "";
			return IsMonoOnUnix() ? System.Runtime.InteropServices.Marshal.PtrToStringAnsi(GetAnsiProperty(handle, 8, 0, 0, null)) : System.Runtime.InteropServices.Marshal.PtrToStringUni(GetUnicodeProperty(handle, 10008, 0, 0, null));
		}

		internal void SetLabel(System.String label) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = IsMonoOnUnix() ? SetAnsiProperty(handle, 8, 0, label, 0) : SetUnicodeProperty(handle, 10008, 0, label, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		unsafe internal System.Boolean IsHidden() {
			if (handle == System.IntPtr.Zero) return false;
			return GetBoolProperty(handle, 9, 0, 0, null);
		}

		unsafe internal System.Int32 GetAccessLevel() {
			if (handle == System.IntPtr.Zero) return 0;
			return GetIntProperty(handle, 10, 0, 0, null);
		}

		internal void SetAccessLevel(System.Int32 level) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetIntProperty(handle, 10, 0, level, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		/// <summary>
		/// Capacity is 64-bit property 11 and, like item values, is read through the value pointer.
		/// </summary>
		unsafe internal System.Int64 GetCapacity() {
			if (handle == System.IntPtr.Zero) return 0;
			System.Int64 capacity = 0;
			GetLongProperty(handle, 11, 0, 0, &capacity);
			return capacity;
		}

		internal void SetCapacity(System.Int64 capacity) {
			if (handle == System.IntPtr.Zero) return;
			System.Int32 code = SetLongProperty(handle, 11, 0, ref capacity, 0);
			if (code != 0) throw new CbfsException(code, this.GetLastErrorText(handle));
		}

		/// <summary>
		/// Returns the collection made in the constructor, the same instance on every call.
		/// </summary>
		internal DiskItemCollection GetItems() {
			return items;
		}
	}

	/// <summary>
	/// An IList view over the native item count that stores no elements of its own. The indexer
	/// makes a new DiskItem for the given index on each access, without a range check, and Add,
	/// Insert, RemoveAt and Clear change only the count.
	/// </summary>
	internal sealed class DiskItemCollection : System.Collections.IList {
		DiskCore core = null;

		internal DiskItemCollection(DiskCore owner) {
			core = owner;
		}

		public System.Boolean IsFixedSize {
			get {
				return false;
			}
		}

		public System.Boolean IsReadOnly {
			get {
				return false;
			}
		}

		public System.Object this[System.Int32 index] {
			get {
				return new DiskItem(core, index);
			}
			set {
			}
		}

		/// <summary>
		/// Returns the old count, which is the index of the new last slot. For example, with 3
		/// items it sets the count to 4 and returns 3.
		/// </summary>
		public System.Int32 Add(System.Object item) {
			System.Int32 count = core.GetItemCount();
			core.SetItemCount(count + 1);
			return count;
		}

		public void Clear() {
			core.SetItemCount(0);
		}

		public System.Boolean Contains(System.Object item) {
			throw new CbfsException(702, "Not implemented.");
		}

		public System.Int32 IndexOf(System.Object item) {
			throw new CbfsException(702, "Not implemented.");
		}

		/// <summary>
		/// Accepts indexes from 0 up to and including the current count, and only raises the count
		/// by one. For example, with 3 items index 3 is accepted and index 4 is ignored.
		/// </summary>
		public void Insert(System.Int32 index, System.Object item) {
			System.Int32 count = core.GetItemCount() + 1;
			if (index < 0 || index >= count) return;
			core.SetItemCount(count);
		}

		public void Remove(System.Object item) {
			throw new CbfsException(702, "Not implemented.");
		}

		/// <summary>
		/// An index outside 0 to count-1 is ignored silently; any valid index lowers the count by
		/// one.
		/// </summary>
		public void RemoveAt(System.Int32 index) {
			System.Int32 count = core.GetItemCount();
			if (index < 0 || index >= count) return;
			core.SetItemCount(count - 1);
		}

		/// <summary>
		/// Read live from the native object on each access.
		/// </summary>
		public System.Int32 Count {
			get {
				return core.GetItemCount();
			}
		}

		public System.Boolean IsSynchronized {
			get {
				return false;
			}
		}

		public System.Object SyncRoot {
			get {
				throw new CbfsException(702, "Not implemented.");
			}
		}

		public void CopyTo(System.Array array, System.Int32 arrayIndex) {
			throw new CbfsException(702, "Not implemented.");
		}

		public System.Collections.IEnumerator GetEnumerator() {
			return new CbfsMemDrive.ListEnumerator(this);
		}
	}

	/// <summary>
	/// Holds only the core and an index. Every get and set goes straight to the native property at
	/// that index, so an item sees later changes, and an index past the count is passed on
	/// unchecked.
	/// </summary>
	internal sealed class DiskItem : CbfsMemDrive.NativeMountingPoint {
		DiskCore core = null;
		System.Int32 index = -1;

		public DiskItem(DiskCore owner, System.Int32 itemIndex) {
			core = owner;
			index = itemIndex;
		}

		public override System.Int64 GetValue() {
			return core.GetItemValue(index);
		}

		public override void SetValue(System.Int64 value) {
			core.SetItemValue(index, value);
		}

		public override System.Int32 GetStatus() {
			return core.GetItemStatus(index);
		}

		public override void SetStatus(System.Int32 status) {
			core.SetItemStatus(index, status);
		}

		public override System.String GetName() {
			return core.GetItemName(index);
		}

		public override void SetName(System.String name) {
			core.SetItemName(index, name);
		}
	}
}
