// Plain stand-in for Syncfusion.Licensing (not served here): records nothing, checks nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) { }
    }
}
