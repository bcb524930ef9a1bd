/*
 * Holds the license checks and the event-argument types that carry data to .NET event handlers.
 * CheckLicense runs LicenseManager and, on any exception, shows a message and may open a web page;
 * CheckCtrlLicense hands the raw results to its caller instead. Event-args fields are internal and
 * filled by library code, and only output values such as OutSize and ResultCode have setters. The
 * compress, decompress, encrypt, decrypt and error args each have a bounded pool that recycles
 * instances under a lock.
 */
using System;
using CbVaultBinding;

namespace callback.CBFSVault {
	#region CBVault
	[System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.Runtime.InteropServices.ComVisible(false)]
	public class CBFSVault {
		#region License

		/// <summary>
		/// A null plat throws inside the try and is then handled like a failed license check.
		/// </summary>
		public static void CheckLicense (String plat) {
			int vercode = 0;
			string licUserCompany = null;
			try {
				CbVaultBinding.LicenseManager.u = plat.Equals("nugetcore");
				// Any exception from these calls counts as a missing license; vercode keeps
				// whatever value was assigned through the ref before the throw.
				CbVaultBinding.LicenseManager.r(0, null, ref vercode, ref licUserCompany, false);
			}
			catch(Exception) {
				// 65 is 'A', so vercode 0 shows code A and vercode 2 shows code C.
				char ecode = (char)(65 + vercode);
				string msg = "A valid license must be installed before using this product. Click OK below to visit our site and obtain trial keys. [Code {0}: NodeId: {1}]";
				// LicenseManager.c is given the message, a title and OKCancel buttons; only a
				// result of OK goes on to open the page.
				if((CbVaultBinding.MessageResult)CbVaultBinding.LicenseManager.c(string.Format(msg, ecode, CbVaultBinding.MachineInfo.GetNodeId()), "CBFS Vault 2022 .NET Edition", CbVaultBinding.MessageButtons.OKCancel) == CbVaultBinding.MessageResult.OK) {
					String url = "http://lic.vendor.example/lic/?prod=CTNHA";
					// The query carries plat when non-empty, the code letter, a build number, the
					// node id and licUserCompany, which adds nothing to the string if it is still
					// null.
					if (!String.IsNullOrEmpty(plat)) url += "&a=" + plat;
					url += "&code=" + ecode + "&bld=8551" + "&nodeid=" + CbVaultBinding.MachineInfo.GetNodeId() + "&sno=" + licUserCompany;
					System.Diagnostics.Process.Start(url);
				}
			}
		}

		/// <summary>
		/// The outputs are reset and nodeId is filled before LicenseManager.r runs, so nodeId is
		/// set even if that call throws; exceptions reach the caller rather than being caught here.
		/// </summary>
		public static void CheckCtrlLicense (int ctlid, ref int verCode, ref string origEntry, ref string nodeId) {
			verCode = 0;
			origEntry = null;
			nodeId = CbVaultBinding.MachineInfo.GetNodeId();
			CbVaultBinding.LicenseManager.r(ctlid, null, ref verCode, ref origEntry, false);
		}
		#endregion
    }
	#endregion

	#region CbvaultDataCompressEventArgs

	/// <summary>
	/// InData, InSize, OutData and CompressionLevel are read-only to handlers; OutSize and
	/// ResultCode are the only values a handler can set back.
	/// </summary>
	public class CbvaultDataCompressEventArgs : EventArgs {
		internal string Charset = null;
		internal IntPtr _InData = IntPtr.Zero;
		internal int _InSize = 0;
		internal IntPtr _OutData = IntPtr.Zero;
		internal int _OutSize = 0;
		internal int _CompressionLevel = 0;
		internal int _ResultCode = 0;

		public IntPtr InData {
			get { 
				return _InData;
			}
		}

		public int InSize {
			get { 
				return _InSize;
			}
		}

		public IntPtr OutData {
			get { 
				return _OutData;
			}
		}

		public int OutSize {
			get { 
				return _OutSize;
			}
			set { 
				_OutSize = value;
			}
		}

		public int CompressionLevel {
			get { 
				return _CompressionLevel;
			}
		}

		public int ResultCode {
			get { 
				return _ResultCode;
			}
			set { 
				_ResultCode = value;
			}
		}
	}

	/// <summary>
	/// Acts as a stack: Take pops the most recently returned instance or creates a new one, and
	/// Return drops the instance once the pool is full. Reused instances keep their old field
	/// values, so whoever reuses one must overwrite every field.
	/// </summary>
	internal sealed class CbvaultDataCompressEventArgsPool {
		private System.Collections.ArrayList items;
		private int maxPoolItems = 4;

		public CbvaultDataCompressEventArgsPool() {
			// The cap is twice the processor count, e.g. 16 on 8 processors; the initializer of 4
			// is always replaced here.
			maxPoolItems = Environment.ProcessorCount * 2;
			items = new System.Collections.ArrayList(maxPoolItems);
		}

		public CbvaultDataCompressEventArgs Take() {
			lock (items) {
				if (items.Count > 0) {
					CbvaultDataCompressEventArgs temp = (CbvaultDataCompressEventArgs)items[items.Count - 1];
					items.RemoveAt(items.Count - 1);
					return temp;
				} else 
					return new CbvaultDataCompressEventArgs();
			}
		}

		public void Return(CbvaultDataCompressEventArgs obj) {
			lock (items) {
				if (items.Count < maxPoolItems)
					items.Add(obj);
			}
		}
	}

	#endregion
	
	#region CbvaultDataDecompressEventArgs

	/// <summary>
	/// Same shape as the compress args but without a compression level; OutSize and ResultCode
	/// remain the writable outputs.
	/// </summary>
	public class CbvaultDataDecompressEventArgs : EventArgs {
		internal string Charset = null;
		internal IntPtr _InData = IntPtr.Zero;
		internal int _InSize = 0;
		internal IntPtr _OutData = IntPtr.Zero;
		internal int _OutSize = 0;
		internal int _ResultCode = 0;

		public IntPtr InData {
			get { 
				return _InData;
			}
		}

		public int InSize {
			get { 
				return _InSize;
			}
		}

		public IntPtr OutData {
			get { 
				return _OutData;
			}
		}

		public int OutSize {
			get { 
				return _OutSize;
			}
			set { 
				_OutSize = value;
			}
		}

		public int ResultCode {
			get { 
				return _ResultCode;
			}
			set { 
				_ResultCode = value;
			}
		}
	}

	/// <summary>
	/// Same stack-and-cap behavior as the compress pool.
	/// </summary>
	internal sealed class CbvaultDataDecompressEventArgsPool {
		private System.Collections.ArrayList items;
		private int maxPoolItems = 4;

		public CbvaultDataDecompressEventArgsPool() {
			maxPoolItems = Environment.ProcessorCount * 2;
			items = new System.Collections.ArrayList(maxPoolItems);
		}

		public CbvaultDataDecompressEventArgs Take() {
			lock (items) {
				if (items.Count > 0) {
					CbvaultDataDecompressEventArgs temp = (CbvaultDataDecompressEventArgs)items[items.Count - 1];
					items.RemoveAt(items.Count - 1);
					return temp;
				} else 
					return new CbvaultDataDecompressEventArgs();
			}
		}

		public void Return(CbvaultDataDecompressEventArgs obj) {
			lock (items) {
				if (items.Count < maxPoolItems)
					items.Add(obj);
			}
		}
	}

	#endregion
	
	#region CbvaultDataDecryptEventArgs

	/// <summary>
	/// Key, both salts and the data each come as a pointer and a size; ResultCode is the only value
	/// a handler can set, with no output size.
	/// </summary>
	public class CbvaultDataDecryptEventArgs : EventArgs {
		internal string Charset = null;
		internal IntPtr _Key = IntPtr.Zero;
		internal int _KeyLength = 0;
		internal IntPtr _Salt1 = IntPtr.Zero;
		internal int _Salt1Size = 0;
		internal IntPtr _Salt2 = IntPtr.Zero;
		internal int _Salt2Size = 0;
		internal IntPtr _Data = IntPtr.Zero;
		internal int _DataSize = 0;
		internal int _ResultCode = 0;

		public IntPtr Key {
			get { 
				return _Key;
			}
		}

		public int KeyLength {
			get { 
				return _KeyLength;
			}
		}

		public IntPtr Salt1 {
			get { 
				return _Salt1;
			}
		}

		public int Salt1Size {
			get { 
				return _Salt1Size;
			}
		}

		public IntPtr Salt2 {
			get { 
				return _Salt2;
			}
		}

		public int Salt2Size {
			get { 
				return _Salt2Size;
			}
		}

		public IntPtr Data {
			get { 
				return _Data;
			}
		}

		public int DataSize {
			get { 
				return _DataSize;
			}
		}

		public int ResultCode {
			get { 
				return _ResultCode;
			}
			set { 
				_ResultCode = value;
			}
		}
	}

	/// <summary>
	/// Same stack-and-cap behavior as the compress pool.
	/// </summary>
	internal sealed class CbvaultDataDecryptEventArgsPool {
		private System.Collections.ArrayList items;
		private int maxPoolItems = 4;

		public CbvaultDataDecryptEventArgsPool() {
			maxPoolItems = Environment.ProcessorCount * 2;
			items = new System.Collections.ArrayList(maxPoolItems);
		}

		public CbvaultDataDecryptEventArgs Take() {
			lock (items) {
				if (items.Count > 0) {
					CbvaultDataDecryptEventArgs temp = (CbvaultDataDecryptEventArgs)items[items.Count - 1];
					items.RemoveAt(items.Count - 1);
					return temp;
				} else 
					return new CbvaultDataDecryptEventArgs();
			}
		}

		public void Return(CbvaultDataDecryptEventArgs obj) {
			lock (items) {
				if (items.Count < maxPoolItems)
					items.Add(obj);
			}
		}
	}

	#endregion
	
	#region CbvaultDataEncryptEventArgs

	/// <summary>
	/// Same fields as the decrypt args; again only ResultCode is writable.
	/// </summary>
	public class CbvaultDataEncryptEventArgs : EventArgs {
		internal string Charset = null;
		internal IntPtr _Key = IntPtr.Zero;
		internal int _KeyLength = 0;
		internal IntPtr _Salt1 = IntPtr.Zero;
		internal int _Salt1Size = 0;
		internal IntPtr _Salt2 = IntPtr.Zero;
		internal int _Salt2Size = 0;
		internal IntPtr _Data = IntPtr.Zero;
		internal int _DataSize = 0;
		internal int _ResultCode = 0;

		public IntPtr Key {
			get { 
				return _Key;
			}
		}

		public int KeyLength {
			get { 
				return _KeyLength;
			}
		}

		public IntPtr Salt1 {
			get { 
				return _Salt1;
			}
		}

		public int Salt1Size {
			get { 
				return _Salt1Size;
			}
		}

		public IntPtr Salt2 {
			get { 
				return _Salt2;
			}
		}

		public int Salt2Size {
			get { 
				return _Salt2Size;
			}
		}

		public IntPtr Data {
			get { 
				return _Data;
			}
		}

		public int DataSize {
			get { 
				return _DataSize;
			}
		}

		public int ResultCode {
			get { 
				return _ResultCode;
			}
			set { 
				_ResultCode = value;
			}
		}
	}

	/// <summary>
	/// Same stack-and-cap behavior as the compress pool.
	/// </summary>
	internal sealed class CbvaultDataEncryptEventArgsPool {
		private System.Collections.ArrayList items;
		private int maxPoolItems = 4;

		public CbvaultDataEncryptEventArgsPool() {
			maxPoolItems = Environment.ProcessorCount * 2;
			items = new System.Collections.ArrayList(maxPoolItems);
		}

		public CbvaultDataEncryptEventArgs Take() {
			lock (items) {
				if (items.Count > 0) {
					CbvaultDataEncryptEventArgs temp = (CbvaultDataEncryptEventArgs)items[items.Count - 1];
					items.RemoveAt(items.Count - 1);
					return temp;
				} else 
					return new CbvaultDataEncryptEventArgs();
			}
		}

		public void Return(CbvaultDataEncryptEventArgs obj) {
			lock (items) {
				if (items.Count < maxPoolItems)
					items.Add(obj);
			}
		}
	}

	#endregion
	
	#region CbvaultErrorEventArgs

	/// <summary>
	/// Both values are read-only to handlers.
	/// </summary>
	public class CbvaultErrorEventArgs : EventArgs {
		internal string Charset = null;
    internal int _ErrorCode = 0;
    internal string _Description = null;

    public int ErrorCode {
			get { 
				return _ErrorCode;
			}
		}

		public string Description {
			get { 
				return _Description;
			}
		}
	}

	/// <summary>
	/// Same stack-and-cap behavior as the compress pool.
	/// </summary>
	internal sealed class CbvaultErrorEventArgsPool {
		private System.Collections.ArrayList items;
		internal static byte[] sharedBuffer;
		private int maxPoolItems = 4;

		public CbvaultErrorEventArgsPool() {
			maxPoolItems = Environment.ProcessorCount * 2;
			items = new System.Collections.ArrayList(maxPoolItems);
		}

		public CbvaultErrorEventArgs Take() {
			lock (items) {
				if (items.Count > 0) {
					CbvaultErrorEventArgs temp = (CbvaultErrorEventArgs)items[items.Count - 1];
					items.RemoveAt(items.Count - 1);
					return temp;
				} else 
					return new CbvaultErrorEventArgs();
			}
		}

		public void Return(CbvaultErrorEventArgs obj) {
			lock (items) {
				if (items.Count < maxPoolItems)
					items.Add(obj);
			}
		}
	}

	#endregion
	
	#region CbvaultFileAfterCopyEventArgs

	/// <summary>
	/// No pool exists for this type; ResultCode is the only writable value.
	/// </summary>
	public class CbvaultFileAfterCopyEventArgs : EventArgs {
		internal string Charset = null;
		internal string _SourcePath = null;
		internal string _DestinationPath = null;
		internal int _Attributes = 0;
		internal int _ResultCode = 0;

		public string SourcePath {
			get { 
				return _SourcePath;
			}
		}

		public string DestinationPath {
			get { 
				return _DestinationPath;
			}
		}

		public int Attributes {
			get { 
				return _Attributes;
			}
		}

		public int ResultCode {
			get { 
				return _ResultCode;
			}
			set { 
				_ResultCode = value;
			}
		}
	}
	#endregion
}
