using System;
using System.Security.Cryptography;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Permissions;
using CbfsMemDrive;
namespace callback.CBFSStorage
{
  /// <include file='Cbdrive.xml' path='docs/doc[@for="CbdriveExtraValues"]/*'/>
  internal sealed class CbdriveExtraValues : LicenseProvider
  {
    /// <summary>
    /// The GetLicense method is used to retrieve a license for a specific type.
    /// </summary>
    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) 
    {
      CbvaultLicense obj = null;
      // Without a context nothing can be read or saved, so no license is given.
      if (null == context)
      {
        return null;
      }
      // At runtime a saved key, when present, builds the license and is copied onto the instance;
      // without one, control falls through to the design-time path below.
      if (context.UsageMode == LicenseUsageMode.Runtime)
      {
        string savedLicenseKey = null;
        try
        {
          savedLicenseKey = context.GetSavedLicenseKey(type, null);
        }
        catch (System.Security.SecurityException) {} // No permission - not an issue in a single assembly
        if (savedLicenseKey != null)
        {
          // The key is passed as bytes with a trailing null terminator, encoded with the system
          // default code page.
          obj = new CbvaultLicense(System.Text.Encoding.Default.GetBytes(savedLicenseKey + "\0" ));
          Cbdrive cbdrivePt = (Cbdrive) instance;
          cbdrivePt.RuntimeLicense = savedLicenseKey;
        }
        if (obj != null)
        {
          return obj;
        }
      }
      // Design time, or runtime with no saved key: the key the component holds is stored in the
      // context so it can be embedded for later runtime use.
      if (obj == null)
      {
        string rl = null;
        Cbdrive cbdrivePt = (Cbdrive) instance;
        rl = cbdrivePt.RuntimeLicense;
        if (rl != null)
        {
          context.SetSavedLicenseKey(type, rl);
        }
      }
      // Reached whenever no saved key was found; the license carries no key data.
      return new CbvaultLicense(null);
    }
  }
  /// <include file='Cbdrive.xml' path='docs/doc[@for="AboutCbdriveTypeEditor"]/*' />
  [ComVisible(false)]
  public class AboutCbdriveTypeEditor : AboutUrlEditor
  {
    #region AboutCbdriveTypeEditor Members
    /// <summary>
    /// Edit property value using the UI Editor Dialog
    /// </summary>
	/// <include file='Cbdrive.xml' path='docs/doc[@for="AboutCbdriveTypeEditor.EditValue"]/*' />
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      return OpenAboutPage(2, context, provider, value);
    }
    #endregion
  }
}
