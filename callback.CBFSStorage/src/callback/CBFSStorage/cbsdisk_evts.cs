using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using CbfsMemDrive;

namespace callback.CBFSStorage
{
#region DiskRead Event.
	/// <summary>
	/// DiskRead event is fired to request <i>BytesToRead</i> bytes of data from the specified <i>Offset</i>.
	/// </summary>
	public class CbdiskDiskReadEventArgs : EventArgs {
		/// <summary>
		/// The starting location from which <i>BytesToRead</i> bytes of data must be obtained.
		/// </summary>
		public long Offset {
		  get {
		    return _Offset;
		  }
		}
		
		/// <summary>
		/// A location in memory, such as a byte array, where the obtained data should be stored.
		/// </summary>
		public IntPtr Buffer {
		  // A raw unmanaged address. The handler must store at most BytesToRead bytes through it.
		  get {
		    return _Buffer;
		  }
		}
		
		/// <summary>
		/// The number of bytes to obtain, starting from location <i>Offset</i> in the drive's storage area.
		/// </summary>
		public long BytesToRead {
		  get {
		    return _BytesToRead;
		  }
		}
		
		/// <summary>
		/// The number of bytes successfully obtained.
		/// </summary>
		public long BytesRead {
		  get {
		    return _BytesRead;
		  }
		  // Stays 0 unless the handler sets it.
		  set {
		    _BytesRead = value;
		  }
		}
		
		/// <summary>
		/// A result code; can be set by the event handler.
		/// </summary>
		public int ResultCode {
		  get {
		    return _ResultCode;
		  }
		  // Defaults to 0 when the handler leaves it alone.
		  set {
		    _ResultCode = value;
		  }
		}

	    internal String Charset = null;
        /// <summary>
        /// Internal so the component can fill the read-only properties before raising the event.
        /// Handler values come back only through the settable properties.
        /// </summary>
        internal long _Offset = 0;
        internal IntPtr _Buffer = IntPtr.Zero;
        internal long _BytesToRead = 0;
        internal long _BytesRead = 0;
        internal int _ResultCode = 0;
        
	    public CbdiskDiskReadEventArgs() : base() {
	    }
	}
#endregion

#region DiskWrite Event.
	/// <summary>
	/// DiskWrite event is fired to request writing <i>BytesToWrite</i> bytes of data to the specified <i>Offset</i> in the drive's storage area.
	/// </summary>
	public class CbdiskDiskWriteEventArgs : EventArgs {
		/// <summary>
		/// The starting location to which <i>BytesToWrite</i> bytes of data must be written.
		/// </summary>
		public long Offset {
		  get {
		    return _Offset;
		  }
		}
		
		/// <summary>
		/// A location in memory, such as a byte array, wherefrom the data to be written should be taken (e.g. a 'byte*' pointer in C#).
		/// </summary>
		public IntPtr Buffer {
		  // BytesToWrite bytes start at this unmanaged address.
		  get {
		    return _Buffer;
		  }
		}
		
		/// <summary>
		/// The number of bytes to write, starting from location <i>Offset</i> in drive's storage area.
		/// </summary>
		public long BytesToWrite {
		  get {
		    return _BytesToWrite;
		  }
		}
	
		/// <summary>
		/// A result code; can be set by the event handler.
		/// </summary>
		public int ResultCode {
		  get {
		    return _ResultCode;
		  }
		  set {
		    _ResultCode = value;
		  }
		}
	
	    internal String Charset = null;
        /// <summary>
        /// Filled by the component before the event is raised. Only ResultCode is meant for the
        /// handler to change.
        /// </summary>
        internal long _Offset = 0;
        internal IntPtr _Buffer = IntPtr.Zero;
        internal long _BytesToWrite = 0;
        internal int _ResultCode = 0;
        
	    public CbdiskDiskWriteEventArgs() : base() {
	    }
    }
#endregion

#region Ejected Event.
	/// <summary>
	/// Ejected event is fired when drive's contents are ejected.
	/// </summary>
	public class CbdiskEjectedEventArgs : EventArgs {
		/// <summary>
		/// A result code; can be set by the event handler.
		/// </summary>
		public int ResultCode {
		  get {
		    return _ResultCode;
		  }
		  set {
		    _ResultCode = value;
		  }
		}

	    internal String Charset = null;
        /// <summary>
        /// Stays 0 unless the handler sets ResultCode.
        /// </summary>
        internal int _ResultCode = 0;

	    public CbdiskEjectedEventArgs() : base() {
	    }
	}
#endregion

#region Error Event.
	/// <summary>
	/// Error event is returned in the case of an error.
	/// </summary>
	public class CbdiskErrorEventArgs : EventArgs {
		/// <summary>
		/// Error code.
		/// </summary>
		public int ErrorCode {
		  get {
		    return _ErrorCode;
		  }
		}
		
		/// <summary>
		/// A description of the Error.
		/// </summary>
		public String Description {
		  get {
		    // May be null, which is the default of _Description.
		    return _Description;
		  }
		}
	
	    internal String Charset = null;
        /// <summary>
        /// Both values are read-only to the handler and are set by the component before the event
        /// is raised.
        /// </summary>
        internal int _ErrorCode = 0;
        internal String _Description = null;
       
	    public CbdiskErrorEventArgs() : base() {
	    }
	}
#endregion

#region GetDiskSize Event.
	/// <summary>
	/// GetDiskSize event is fired when the drive's <i>Size</i> is required.
	/// </summary>
	public class CbdiskGetDiskSizeEventArgs : EventArgs {
		/// <summary>
		/// The total size, in bytes, of the drive's storage area. Must be set by the event handler.
		/// </summary>
		public long Size {
		  get {
		    return _Size;
		  }
		  // Must be set by the handler, otherwise the size stays 0.
		  set {
		    _Size = value;
		  }
		}
		
		/// <summary>
		/// A result code; can be set by the event handler.
		/// </summary>
		public int ResultCode {
		  get {
		    return _ResultCode;
		  }
		  set {
		    _ResultCode = value;
		  }
		}

	    internal String Charset = null;
        internal long _Size = 0;
        internal int _ResultCode = 0;
        
	    public CbdiskGetDiskSizeEventArgs() : base() {
	    }
	}
#endregion
}
