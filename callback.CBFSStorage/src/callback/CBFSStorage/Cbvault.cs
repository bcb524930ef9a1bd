using System;
using System.ComponentModel;
using CbfsMemDrive;

namespace callback.CBFSStorage
{
	/// <summary>
	/// The Cbvault component over the native CBVault object, with the members its callers use.
	/// Property ids are those of the 2020 vault: 15 ReadOnly, 21 VaultFile, 2011 the runtime licence.
	/// </summary>
	[LicenseProvider(typeof(CbvaultExtraValues))]
	public class Cbvault : Component
	{
		private CbVault obj;
		private License lob;

		public Cbvault()
		{
			obj = new CbVault(null, null, null);
			this.lob = LicenseManager.Validate(typeof(Cbvault), this);
		}

		public string RuntimeLicense
		{
			get { return obj.GetPassword() ?? ""; }
			set { Call(() => { obj.SetPassword(value); return 0; }); }
		}

		/// <summary>
		/// The vault's file.
		/// </summary>
		public string StorageFile
		{
			get { return obj.GetTitle(); }
			set { Call(() => { obj.SetTitle(value); return 0; }); }
		}

		/// <summary>
		/// The password that the file calls hand on.
		/// </summary>
		public string SimpleProcessingKey { get; set; }

		public void Open(bool readOnly)
		{
			Call(() => { obj.SetIsHidden(readOnly); obj.OpenVault(Constants.CBFSSTORAGE_OM_OPEN_EXISTING); return 0; });
		}

		public void Close() { Call(() => { obj.CloseVault(false); return 0; }); }
		public void ForceClose() { Call(() => { obj.CloseVault(true); return 0; }); }
		public bool FileExists(string fileName) { return Call(() => obj.FileExists(fileName)); }
		public void DeleteFile(string fileName) { Call(() => { obj.DeleteFile(fileName); return 0; }); }
		public CBFSStorageStream OpenFile(string fileName) { return new CBFSStorageStream(Call(() => obj.OpenFile(fileName, SimpleProcessingKey))); }
		public CBFSStorageStream OpenFileEx(string fileName) { return new CBFSStorageStream(Call(() => obj.OpenFileEx(fileName, SimpleProcessingKey))); }
		public CBFSStorageStream CreateFileEx(string fileName) { return new CBFSStorageStream(Call(() => obj.CreateFileEx(fileName, SimpleProcessingKey))); }
		public string GetStorageComments(int index) { return Call(() => obj.GetStorageComments(index)); }
		public void SetStorageComments(int index, string comments) { Call(() => { obj.SetStorageComments(index, comments); return 0; }); }
		public string GetFileComments(string fileName) { return Call(() => obj.GetFileComments(fileName)); }

		private static T Call<T>(Func<T> f)
		{
			try { return f(); }
			catch (CbfsException ex) { throw new CBFSStorageCbvaultException(ex); }
		}

		protected override void Dispose(bool disposing)
		{
			if (lob != null)
			{
				lob.Dispose();
				lob = null;
			}
			if (obj != null)
				obj.Dispose();
			base.Dispose(disposing);
		}
	}
}
