/*
 * Connects component-model licensing to Cbvault. At run time, a saved key is copied into the
 * instance's RuntimeLicense and returned. Otherwise, the instance's key is saved to the context
 * and an empty blob is returned.
 */
using System;
using System.ComponentModel;
using System.Text;
using CbVaultBinding;
namespace callback.CBFSVault{
internal sealed class CbvaultExtraValues : LicenseProvider{
 public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions){
 LicenseBlob license = null;
 if (context == null) return null;
 if (context.UsageMode == LicenseUsageMode.Runtime){
 string keystr = null;
 try{
 keystr = context.GetSavedLicenseKey(type, null);
 }
 catch(System.Security.SecurityException){ }
 if (keystr != null){
 license = new LicenseBlob(Encoding.Default.GetBytes(keystr + "\0"));
 Cbvault c = (Cbvault)instance;
 c.RuntimeLicense = keystr;
 }
 
 if (license != null) return license;
 }
 
 if (license == null){
 string outkeystr = null;
 Cbvault c = (Cbvault)instance;
 outkeystr = c.RuntimeLicense;
 if (outkeystr != null) context.SetSavedLicenseKey(type, outkeystr);
 }
 
 return new LicenseBlob((byte[])null);
 }
  
 }
}
