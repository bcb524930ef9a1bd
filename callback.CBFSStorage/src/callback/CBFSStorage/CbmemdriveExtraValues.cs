/*
 * Grants licenses for the Cbmemdrive component through the .NET license-provider mechanism. At
 * runtime a key saved in the license context is wrapped in a CbvaultLicense and copied onto the
 * component; otherwise the component's RuntimeLicense is saved into the context and a keyless
 * license returned.
 */
using System;
using System.Text;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using System.Reflection;
using CbfsMemDrive;

namespace callback.CBFSStorage {
#pragma warning disable 1591





internal sealed class CbmemdriveExtraValues : System.ComponentModel.LicenseProvider {

  // Methods
  public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions)
  {
    System.ComponentModel.License _license = null;
    string savedLicenseKey = null;
    Cbmemdrive _componentInstance;

    // Only a null context yields no license object.
    if (context == null)
      return null;

    if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
    {
      try {
        savedLicenseKey = context.GetSavedLicenseKey(type, (System.Reflection.Assembly) null);
      }
      catch (System.Security.SecurityException) {}
      finally {
        if (savedLicenseKey!= null) {
          // The key is encoded with the system default code page and gets a trailing null
          // character.
          _license = new CbvaultLicense(System.Text.Encoding.Default.GetBytes(savedLicenseKey+'\0'));
          // A non-Cbmemdrive instance throws InvalidCastException here.
          _componentInstance = (Cbmemdrive) instance;
          _componentInstance.RuntimeLicense = savedLicenseKey;
        }
      }

      if( _license != null )
        return _license;
    }

    if( _license == null )
    {
      _componentInstance = (Cbmemdrive) instance;
      savedLicenseKey = _componentInstance.RuntimeLicense;
      if (savedLicenseKey != null)
        context.SetSavedLicenseKey(type, savedLicenseKey);
    }
    
    // Reached in design mode or when no saved key was found.
    return new CbvaultLicense(null);
  }

}


#pragma warning restore 1591


}
