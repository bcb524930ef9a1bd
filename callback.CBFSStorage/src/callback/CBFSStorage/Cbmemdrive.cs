using System.ComponentModel;
using CbfsMemDrive;

namespace callback.CBFSStorage
{
	/// <summary>
	/// The Cbmemdrive component over the native CBMemDrive object, with the member its licence
	/// provider uses: the runtime licence, property 2011.
	/// </summary>
	[LicenseProvider(typeof(CbmemdriveExtraValues))]
	public class Cbmemdrive : Component
	{
		private MemDrive obj;
		private License lob;

		public Cbmemdrive()
		{
			obj = new MemDrive(null, null, null);
			this.lob = LicenseManager.Validate(typeof(Cbmemdrive), this);
		}

		public string RuntimeLicense
		{
			get { return obj.GetCharsetName() ?? ""; }
			set
			{
				try { obj.SetCharsetName(value); }
				catch (CbfsException ex) { throw new CBFSStorageException(ex); }
			}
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
