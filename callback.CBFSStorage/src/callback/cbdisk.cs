/*
 * Serves a virtual disk through a designer-friendly component that wraps a DiskCore instance,
 * which receives this object and a shared lock. The Fire methods receive their in/out values as
 * single-element arrays. Each one copies element 0 into a new args object, runs the subscribed
 * handler directly or marshalled through the InvokeThrough control, and then writes the args back
 * into the same slots. Handler exceptions are recorded on the core with SetEventError, and except
 * for the Error event they are first reported through OnError. Most other members forward to the
 * core and rethrow a CbfsException as CBFSStorageCbdiskException, while a license provider moves
 * the runtime key between the license context and RuntimeLicense.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms;

using CbfsMemDrive;

namespace callback {
namespace CBFSStorage {
	/// <summary>
	/// OnGetDiskSize is the event the designer opens by default. The license provider named here is
	/// the one that LicenseManager.Validate consults in the constructor.
	/// </summary>
	[System.ComponentModel.DefaultEvent("OnGetDiskSize")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(CbdiskExtraValues))]

	public class Cbdisk : System.ComponentModel.Component, IDiskEventSink
{
	//
	//  platform-specific module implementation
	//
	DiskCore obj;
	
	// a global syncing object for the module instance
	private Object syncObj;

	// components designer support
	// ============================

	private License lob = null;


		/// <summary>
		/// Every handler receives the component as sender. Whatever it leaves in the args' fields
		/// is copied back to the caller's arrays by the matching Fire method.
		/// </summary>
		public delegate void OnDiskReadHandler(object sender, CbdiskDiskReadEventArgs e);
		public delegate void OnDiskWriteHandler(object sender, CbdiskDiskWriteEventArgs e);
		public delegate void OnEjectedHandler(object sender, CbdiskEjectedEventArgs e);
		public delegate void OnErrorHandler(object sender, CbdiskErrorEventArgs e);
		public delegate void OnGetDiskSizeHandler(object sender, CbdiskGetDiskSizeEventArgs e);

		/// <summary>
		/// The shorter constructors all chain into the two-argument one, passing null for whichever
		/// of container and key is missing.
		/// </summary>
		public Cbdisk() : this(null, null) {
		}
		public Cbdisk(string rtk) : this(null, rtk) {
		}
		public Cbdisk(System.ComponentModel.IContainer container) : this(container, null) {
		}

		public Cbdisk(System.ComponentModel.IContainer container, string rtk) {
			// Adding the component to a container lets the container dispose it along with its
			// other components.
			if (container != null) container.Add(this);
			try {
				// work synchronizations
				syncObj = new Object();

				// syncObj is the same object that InvokeEvent locks on. If this constructor throws
				// a CbfsException, the exception is swallowed and obj stays null.
				obj = new DiskCore(this, syncObj, rtk);

			} catch (CbfsException ce) {
				// constructor isn't throwing exception
			}

			// This must run after the core exists, because the license provider reads and writes
			// RuntimeLicense, and that property goes straight to obj.
			lob = System.ComponentModel.LicenseManager.Validate(typeof(Cbdisk), this);
		}

[Category("(About)")]
[DefaultValue("CBFS Storage 2020 - www.vendor.example")]
[Editor(typeof(callback.CBFSStorage.AboutCbdiskTypeEditor), typeof(UITypeEditor))]
[ParenthesizePropertyName(true)]
[Description("Information about the component. Click to visit the product web page.")]

public string About
{
	// The value is fixed and the setter discards assignments, so this property only serves as the
	// entry point for the About editor.
	get { return "CBFS Storage 2020 [Build 8031]"; }
	set {  }
}

		[DefaultValue("")]
		[Category("CBDisk")]
		[Description("Runtime license key (derived automatically from the development license).")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public string RuntimeLicense
		{
			// A null from GetCharset is reported as an empty string. Unlike the other properties,
			// this one does not wrap core exceptions.
			get { return this.obj.GetCharset() == null ? "" : this.obj.GetCharset(); }
			set {
				this.obj.SetCharset(value);
			}
		}

		/// <summary>
		/// The license is released once and the field cleared, so a repeated call skips it. obj is
		/// disposed but kept, and the null check only covers a core constructor that failed.
		/// </summary>
		private void MyDispose()
		{
			if (lob!=null)
			{
				lob.Dispose();
				lob = null;
			}
			if (obj != null) obj.Dispose();
		}

		/// <summary>
		/// Releases the resources used by the Component.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The finally block lets the base Component disposal run even if releasing the license
			// or the core throws.
			try
			{
				MyDispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		[Description("Fires when the OS needs to read data from the virtual disk.")]
		public event OnDiskReadHandler OnDiskRead {
			add { diskReadHandler = (OnDiskReadHandler) Delegate.Combine(diskReadHandler, value); }
			remove { diskReadHandler = (OnDiskReadHandler) Delegate.Remove(diskReadHandler, value); }
		}
		/// <summary>
		/// When this field is null, FireDiskRead does nothing and the caller's bytesRead[0] and
		/// resultCode[0] keep their incoming values.
		/// </summary>
		private OnDiskReadHandler diskReadHandler;	[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDiskRead(long offset, IntPtr buffer, long bytesToRead, long[] bytesRead, int[] resultCode) {
			if (diskReadHandler != null) {
				CbdiskDiskReadEventArgs e = new CbdiskDiskReadEventArgs();
				e.Charset = this.obj.GetEncodingName();
				e._Offset = offset;
				e._Buffer = buffer;
				e._BytesToRead = bytesToRead;
				// The arrays act as by-reference slots: only element 0 is read here and written
				// after the handler, so each array needs at least one element.
				e._BytesRead = bytesRead[0];
				e._ResultCode = resultCode[0];

				try {
					// When a control is set and the current thread does not own it, the handler
					// runs on the control's thread while this thread waits. Otherwise the handler
					// runs on the calling thread.
					if (invoker != null && invoker.InvokeRequired) InvokeEvent(diskReadHandler, e);
					else diskReadHandler(this, e);
				} catch (Exception exc) {
					// The handler's exception is wrapped with code -1, and ReportEventError passes
					// that code on as the Error event's code.
					CbfsException ce = new CbfsException(exc, -1, "An unhandled error occurred in the DiskRead event handler: " + exc.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}

				// These values are copied back even after a handler exception, so anything set
				// before the throw still reaches the caller. For example, a caller passes
				// bytesRead[0]=0, the handler sets the read count to 4096, and bytesRead[0] is
				// 4096 on return.
				bytesRead[0] = e._BytesRead;
				resultCode[0] = e._ResultCode;
			}
		}

		[Description("Fires when the OS needs to write data to the virtual disk.")]
		public event OnDiskWriteHandler OnDiskWrite {
			add { diskWriteHandler = (OnDiskWriteHandler) Delegate.Combine(diskWriteHandler, value); }
			remove { diskWriteHandler = (OnDiskWriteHandler) Delegate.Remove(diskWriteHandler, value); }
		}
		/// <summary>
		/// The DiskWrite event takes the same route as DiskRead, but only resultCode is an in/out
		/// slot; offset, buffer and bytesToWrite are passed by value.
		/// </summary>
		private OnDiskWriteHandler diskWriteHandler;	[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireDiskWrite(long offset, IntPtr buffer, long bytesToWrite, int[] resultCode) {
			if (diskWriteHandler != null) {
				CbdiskDiskWriteEventArgs e = new CbdiskDiskWriteEventArgs();
				e.Charset = this.obj.GetEncodingName();
				e._Offset = offset;
				e._Buffer = buffer;
				e._BytesToWrite = bytesToWrite;
				e._ResultCode = resultCode[0];

				try {
					if (invoker != null && invoker.InvokeRequired) InvokeEvent(diskWriteHandler, e);
					else diskWriteHandler(this, e);
				} catch (Exception exc) {
					CbfsException ce = new CbfsException(exc, -1, "An unhandled error occurred in the DiskWrite event handler: " + exc.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}

				// resultCode[0] gets the handler's result code, or the caller's incoming value if
				// the handler never changed it.
				resultCode[0] = e._ResultCode;
			}
		}

		[Description("Fires when the media and virtual drive have been ejected.")]
		public event OnEjectedHandler OnEjected {
			add { ejectedHandler = (OnEjectedHandler) Delegate.Combine(ejectedHandler, value); }
			remove { ejectedHandler = (OnEjectedHandler) Delegate.Remove(ejectedHandler, value); }
		}
		/// <summary>
		/// Ejected carries only a result code, which is round-tripped through resultCode[0] in the
		/// same way.
		/// </summary>
		private OnEjectedHandler ejectedHandler;	[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireEjected(int[] resultCode) {
			if (ejectedHandler != null) {
				CbdiskEjectedEventArgs e = new CbdiskEjectedEventArgs();
				e.Charset = this.obj.GetEncodingName();
				e._ResultCode = resultCode[0];

				try {
					if (invoker != null && invoker.InvokeRequired) InvokeEvent(ejectedHandler, e);
					else ejectedHandler(this, e);
				} catch (Exception exc) {
					CbfsException ce = new CbfsException(exc, -1, "An unhandled error occurred in the Ejected event handler: " + exc.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}

				resultCode[0] = e._ResultCode;
			}
		}

		[Description("Fires if an unhandled error occurs during an event.")]
		public event OnErrorHandler OnError {
			add { errorHandler = (OnErrorHandler) Delegate.Combine(errorHandler, value); }
			remove { errorHandler = (OnErrorHandler) Delegate.Remove(errorHandler, value); }
		}
		private OnErrorHandler errorHandler;	[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireError(int errorCode, string description) {
			if (errorHandler != null) {
				CbdiskErrorEventArgs e = new CbdiskErrorEventArgs();
				e.Charset = this.obj.GetEncodingName();
				e._ErrorCode = errorCode;
				e._Description = description;

				try {
					if (invoker != null && invoker.InvokeRequired) InvokeEvent(errorHandler, e);
					else errorHandler(this, e);
				} catch (Exception exc) {
					// Failures in the Error handler itself skip ReportEventError, which would
					// invoke this same handler again. They are only recorded on the core.
					CbfsException ce = new CbfsException(exc, -1, "An unhandled error occurred in the Error event handler: " + exc.Message);
					obj.SetEventError(ce);
				}

			}
		}

		[Description("Fires when the OS needs to retrieve the size of the virtual disk.")]
		public event OnGetDiskSizeHandler OnGetDiskSize {
			add { getDiskSizeHandler = (OnGetDiskSizeHandler) Delegate.Combine(getDiskSizeHandler, value); }
			remove { getDiskSizeHandler = (OnGetDiskSizeHandler) Delegate.Remove(getDiskSizeHandler, value); }
		}
		/// <summary>
		/// size[0] is both input and output: the handler sees the caller's value and may replace
		/// it.
		/// </summary>
		private OnGetDiskSizeHandler getDiskSizeHandler;	[EditorBrowsable(EditorBrowsableState.Never)]
		public void FireGetDiskSize(long[] size, int[] resultCode) {
			if (getDiskSizeHandler != null) {
				CbdiskGetDiskSizeEventArgs e = new CbdiskGetDiskSizeEventArgs();
				e.Charset = this.obj.GetEncodingName();
				e._Size = size[0];
				e._ResultCode = resultCode[0];

				try {
					if (invoker != null && invoker.InvokeRequired) InvokeEvent(getDiskSizeHandler, e);
					else getDiskSizeHandler(this, e);
				} catch (Exception exc) {
					CbfsException ce = new CbfsException(exc, -1, "An unhandled error occurred in the GetDiskSize event handler: " + exc.Message);
					ReportEventError(ce);
					obj.SetEventError(ce);
				}

				// With no subscriber this line is never reached, so the caller's size[0] stands
				// unchanged.
				size[0] = e._Size;
				resultCode[0] = e._ResultCode;
			}
		}
		/// <summary>
		/// OnError runs synchronously on the current thread, bypassing InvokeThrough, and the args'
		/// Charset is not set, unlike in the Fire methods.
		/// </summary>
		private void ReportEventError(CbfsException ce) {
			if (errorHandler != null) {
				CbdiskErrorEventArgs e = new CbdiskErrorEventArgs();
				e._ErrorCode = ce.GetErrorCode();
				e._Description = ce.GetMessageText();

				// An exception thrown by the handler here escapes into the catch block of the Fire
				// method that called this, before obj.SetEventError is reached.
				errorHandler(this, e);
			}

		}

		/// <summary>
		/// If set to a valid Control, all event calls are synchronized through it.
		/// </summary>
	[Description("If set to a valid Control, all event calls are synchronized through it.")]
	[DefaultValue(null)]
	[Browsable(true)]
	public System.Windows.Forms.Control InvokeThrough
	{
		get { return invoker; }
		set { invoker = value; }
	}
	/// <summary>
	/// When this is null, handlers run on whichever thread calls the Fire method.
	/// </summary>
	private System.Windows.Forms.Control invoker = null;
		/// <summary>
		/// syncObj is held for the whole round trip, so across all Fire methods only one marshalled
		/// event at a time can be waiting here.
		/// </summary>
		private void InvokeEvent(Delegate onEventDelegate, object onEventArgs) {
		lock (syncObj) {
			IAsyncResult ar = invoker.BeginInvoke(onEventDelegate, new object[] {this, onEventArgs});

			// Completion is polled with SyncWaiter.Wait(syncObj, 10) between checks until the
			// control's thread has run the handler.
			while (!ar.IsCompleted)
				SyncWaiter.Wait(syncObj, 10);
			// EndInvoke ends the asynchronous call only after completion has been seen.
			invoker.EndInvoke(ar);

		}
	}

		[DefaultValue(false)]
		[ReadOnly(true)]
		[Browsable(false)]
		[Category("CBDisk")]
		[Description("Whether the component is active and handling OS requests.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]

		public bool Active {
			get
			{
				try
				{
					// This getter has no setter and reports the core's IsMounted result.
					return this.obj.IsMounted();
				}
				catch (CbfsException ex)
				{
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}		
		[Category("CBDisk")]
		[Description("Collection of mounting points for the virtual drive.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]

		public MountingPointList MountingPoints {
			get {
				try {
					// Each read builds a new MountingPointList over the core's GetItems result, so
					// two reads return distinct list objects.
					return new MountingPointList( this.obj.GetItems(), true );
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}
		[DefaultValue(false)]
		[Category("CBDisk")]
		[Description("Whether the virtual drive should be mounted in read-only mode.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]

		public bool ReadOnly {
			get {
				try {
					// The getter and setter map directly onto the core's IsEnabled and SetEnabled.
					return this.obj.IsEnabled();
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
			set {
				try {
					this.obj.SetEnabled(value);
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}
		/// <summary>
		/// The default of 16 only guides designer serialization and reset; the actual value always
		/// comes from GetMode.
		/// </summary>
		[DefaultValue(16)]
		[Category("CBDisk")]
		[Description("The characteristic flags to create the virtual drive with. (Windows only).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]

		public int StorageCharacteristics {
			get {
				try {
					return this.obj.GetMode();
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
			set {
				try {
					this.obj.SetMode(value);
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}
		[DefaultValue("")]
		[Category("CBDisk")]
		[Description("The GUID to create the virtual drive with.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]

		public string StorageGUID {
			get {
				try {
					// The string is passed through GetLabel and SetLabel without any checking
					// here.
					return this.obj.GetLabel();
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
			set {
				try {
					this.obj.SetLabel(value);
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}
		[DefaultValue(false)]
		[Category("CBDisk")]
		[Description("Whether a virtual drive has been created.")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]

		public bool StoragePresent {
			get {
				try {
					// This getter has no setter and reports the core's IsHidden result.
					return this.obj.IsHidden();
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}
		[DefaultValue(0)]
		[Category("CBDisk")]
		[Description("The type of virtual drive to create. (Windows only).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]

		public int StorageType {
			get {
				try {
					// The integer goes to and from the core's GetAccessLevel and SetAccessLevel
					// unchanged.
					return this.obj.GetAccessLevel();
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
			set {
				try {
					this.obj.SetAccessLevel(value);
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}
		[DefaultValue(0L)]
		[Category("CBDisk")]
		[Description("Stores application-defined data specific to this instance of the component.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]

		public long Tag {
			get {
				try {
					// The long value is stored and read through the core's GetCapacity and
					// SetCapacity.
					return this.obj.GetCapacity();
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
			set {
				try {
					this.obj.SetCapacity(value);
				}
				catch (CbfsException ex) {
					throw new CBFSStorageCbdiskException(ex);
				}
			}
		}		
		/// <summary>
		///  Adds a mounting point for the virtual drive.
		/// </summary>
	
		public void AddMountingPoint(string mountingPoint, int flags, long authenticationId) {
			try {
				// The arguments go to the core unchanged, and a core failure surfaces as
				// CBFSStorageCbdiskException wrapping the original exception.
				this.obj.w(mountingPoint, flags, authenticationId);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public string Config(string configurationString) {
			// The "NodeID" query is answered from NodeIdentifier without the core, so it works even
			// when obj failed to initialize.
			if (configurationString == "NodeID") return NodeIdentifier.o();
			try {
				// Every string other than the exact "NodeID" is handed to the core's y, and the
				// result is returned unchanged.
				return this.obj.y(configurationString);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		/// <summary>
		/// Creates a new virtual drive.
		/// </summary>
	
		public void CreateStorage() {
			try {
				// The parameterless y overload is called here; the one-argument overload is the
				// one Config uses.
				this.obj.y();
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public void DeleteStorage(bool forceUnmount) {
			try {
				// forceUnmount is passed to the core as given; this wrapper adds no unmount step
				// of its own.
				this.obj.Z(forceUnmount);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public int GetDriverStatus(string productGUID, int module) {
			try {
				// The core's integer result is returned without interpretation.
				return this.obj.U(productGUID, module);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public long GetModuleVersion(string productGUID, int module) {
			try {
				return this.obj.b(productGUID, module);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public void Initialize(string productGUID) {
			try {
				// productGUID is forwarded as given, with no validation at this level.
				this.obj.nE(productGUID);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		/// <summary>
		/// Installs the drivers and executable files to the computer.
		/// </summary>
	
		public int Install(string cabFileName, string productGUID, string pathToInstall, int modulesToInstall, int flags) {
			try {
				// The core's integer result is returned as is, and all five arguments are passed
				// through unchanged.
				return this.obj.Y(cabFileName, productGUID, pathToInstall, modulesToInstall, flags);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public bool IsIconRegistered(string iconId) {
			try {
				// The core's answer is returned directly; only a CbfsException is translated.
				return this.obj.nn(iconId);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		/// <summary>
		/// Mounts the fixed or removable media and the virtual drive.
		/// </summary>
	
		public void MountMedia(int timeout) {
			try {
				// timeout reaches the core unchanged; no unit or range is enforced here.
				this.obj.nD(timeout);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public bool RegisterIcon(string iconPath, string productGUID, string iconId) {
			try {
				return this.obj.D(iconPath, productGUID, iconId);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		/// <summary>
		/// Removes a mounting point of the virtual drive.
		/// </summary>
	
		public void RemoveMountingPoint(int index, string mountingPoint, int flags, long authenticationId) {
			try {
				// Both the index and the mountingPoint string are forwarded; this wrapper does not
				// choose between them.
				this.obj.g(index, mountingPoint, flags, authenticationId);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public void ResetIcon() {
			try {
				// This takes no arguments and has no result; it only translates a core exception.
				this.obj.n();
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public void SetIcon(string iconId) {
			try {
				this.obj.nf(iconId);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		/// <summary>
		/// Notifies Windows to reboot or shut down the machine.
		/// </summary>
	
		public bool ShutdownSystem(string shutdownPrompt, int timeout, bool forceCloseApps, bool reboot) {
			try {
				// The boolean from the core is returned unchanged.
				return this.obj.X(shutdownPrompt, timeout, forceCloseApps, reboot);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		/// <summary>
		/// Uninstalls the component from the computer.
		/// </summary>
	
		public int Uninstall(string cabFileName, string productGUID, string installedPath, int flags) {
			try {
				// The core's integer result is returned as is.
				return this.obj.I(cabFileName, productGUID, installedPath, flags);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		/// <summary>
		/// Unmounts the fixed or removable media and virtual drive.
		/// </summary>
	
		public void UnmountMedia(bool forceUnmount) {
			try {
				// forceUnmount goes to the core as given.
				this.obj.nu(forceUnmount);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		public bool UnregisterIcon(string productGUID, string iconId) {
			try {
				// The boolean from the core is returned unchanged.
				return this.obj.a(productGUID, iconId);
			}
			catch (CbfsException ex) {
				throw new CBFSStorageCbdiskException(ex);
			}
		}
		
	}//class
}//namespace
namespace CBFSStorage {
	internal sealed class CbdiskExtraValues : LicenseProvider
	{
		/// <summary>
		/// LicenseManager.Validate calls this with the Cbdisk being constructed as instance, so the
		/// casts below assume that type.
		/// </summary>
		public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			CbvaultLicense lic = null;
			// Without a context, null is returned, and LicenseManager.Validate then rejects the
			// component.
			if (null == context)
				return null;
			if (context.UsageMode == LicenseUsageMode.Runtime)
			{
				string rtk = null;
				try
				{
					// A SecurityException while reading the saved key is ignored and treated as no
					// saved key.
					rtk = context.GetSavedLicenseKey(type, null);
				}
				catch (SecurityException)
				{
				}
				if (rtk != null)
				{
					// The key is encoded in the system default encoding with a NUL terminator
					// appended, so a two-character key in a single-byte encoding gives three
					// bytes.
					lic = new CbvaultLicense(
						System.Text.Encoding.Default.GetBytes(rtk + "\0"));

					Cbdisk ctl = (Cbdisk) instance;
					// The saved key is pushed into the component, and through RuntimeLicense into
					// the core.
					ctl.RuntimeLicense = rtk;
				}
				if (lic != null) return lic;
			}
			// Reached at design time, or at runtime when no key was saved; lic is always null at
			// this point.
			if (lic == null)
			{
				string rtk = null;
				Cbdisk ctl = (Cbdisk) instance;
				rtk = ctl.RuntimeLicense;
				
				// The component's current key is stored in the context so that a later runtime
				// call can find it.
				if (rtk != null) context.SetSavedLicenseKey(type, rtk);
			}
			// This path always returns a license built with null bytes, whether or not a key was
			// saved.
			return new CbvaultLicense(null);
		}
	}
}
}
namespace callback.CBFSStorage {
	[ComVisible(false)]
	public class AboutCbdiskTypeEditor : AboutUrlEditor
	{

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The base editor's OpenAboutPage receives 4 and the editor arguments unchanged. The
			// returned value goes to About's setter, which discards it.
			return OpenAboutPage(4, context, provider, value);
		}

	}
}
