/*
 * A license provider for Cbvault and a property editor for its About entry. At runtime the
 * provider reads a saved key, builds a license from it and copies it into the instance's
 * RuntimeLicense. Otherwise it saves the instance's key into the context.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
namespace callback.CBFSStorage
{
	internal sealed class CbvaultExtraValues : LicenseProvider
	{
		public override License GetLicense (LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			CbfsMemDrive.CbvaultLicense a = null;
			String s;
			if(context == null) {
				return null;
			}
			if(context.UsageMode == LicenseUsageMode.Runtime) {
				s = null;
				try {
					// A SecurityException is ignored, so the key is then treated as absent.
					s = context.GetSavedLicenseKey(type, null);
				} catch(SecurityException) {
				}

				if(s != null) {
					// The key gets a trailing null character before it is encoded.
					a = new CbfsMemDrive.CbvaultLicense(Encoding.Default.GetBytes(s + '\0'));
					Cbvault c = (Cbvault)instance;
					c.RuntimeLicense = s;
				}

				if(a != null) return a;
			}

			// Reached at design time, or at runtime when no key was saved.
			if(a == null) {
				s = null;
				Cbvault c = (Cbvault)instance;
				s = c.RuntimeLicense;
				if(s != null) context.SetSavedLicenseKey(type, s);
			}

			// The license returned here carries null bytes.
			return new CbfsMemDrive.CbvaultLicense(null);
		}
	}


	[System.Runtime.InteropServices.ComVisible(false)]
	public class AboutCbvaultTypeEditor : CbfsMemDrive.AboutUrlEditor
	{
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			return OpenAboutPage(1, context, provider, value);
		}
	}

} // namespace callback.CBFSStorage
