using ObroZa.Services.Settings;

namespace ObroZa
{
    /// <summary>
    /// The guid that the shop's addresses carry: the signed-in shop customer's, empty when nobody
    /// is signed in.
    /// </summary>
    public static class GuidProvider
    {
        public static string Get(ISettingsService settingsService) => settingsService.NopCustomerGuid.ToString();
    }
}
