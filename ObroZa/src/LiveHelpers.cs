using System;
using System.Security.Cryptography;
using System.Text;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Services.Settings;
using Xamarin.Forms;

namespace ObroZa
{
    /// <summary>
    /// Readers that the live players, the tag and the query screens take their product, settings and checks through.
    /// </summary>
    public static class ProductMapper
    {
        public static Product hqc(PlayMembers playMembers) => playMembers.product;

        public static Product ToProduct(PlayMembers playMembers) => playMembers.product;
    }

    public static class ProductRetriveMapper
    {
        public static ProductRetrive ToProductRetrive(PlayMembers playMembers) => playMembers.productRetrive;
    }

    public static class PlayMemberConverter
    {
        public static Product GetProduct(PlayMembers playMembers) => playMembers.product;

        public static ProductRetrive GetProductRetrive(PlayMembers playMembers) => playMembers.productRetrive;
    }

    public static class ProductNameReader
    {
        public static string hqq(Product product) => product.Name;

        public static string GetProductName(Product product) => product.Name;
    }

    public static class MobileNumberReader
    {
        public static string GetMobileNumber(Product product) => product.UserMobilePhoneNumber;
    }

    public static class TenantIdMapper
    {
        public static int? GetTenantId(Product product) => product.TenantId;

        public static int? Get(Product product) => product.TenantId;
    }

    public static class IdExtractor
    {
        public static int? GetId(Product product) => product.ProductId;

        public static int? Get(Product product) => product.ProductId;
    }

    public static class OfflineChecker
    {
        public static bool IsOffline(Product product) => product.IsOffline;
    }

    /// <summary>
    /// The live server's address and the secret its signed addresses are made with, as Product/Retrieve sends them (encrypted).
    /// </summary>
    public static class ProductDataMapper
    {
        public static string GetProductData(ProductRetrive productRetrive) => productRetrive.ConfSettingsEncServerAddress;
    }

    public static class AccessKeyMapper
    {
        public static string GetAccessKeyData(ProductRetrive productRetrive) => productRetrive.ConfSettingsEncHashSecretKey;
    }

    public static class DisplayNameReader
    {
        public static string GetDisplayName(ISettingsService settings) => settings.DisplayName;
    }

    public static class EmailReader
    {
        public static string GetEmail(ISettingsService settings) => settings.Email;
    }

    public static class DeviceTierResolver
    {
        public static int Resolve(IDeviceService device) => device.DeviceLevel;
    }

    /// <summary>
    /// The chat needs the internet.
    /// </summary>
    public static class ChatAvailability
    {
        public static bool IsUnavailable() => !Extensions.NetworkExtension.CheckNetworkAccess();
    }

    public static class ChatAvailabilityV2
    {
        public static bool IsUnavailable() => !Extensions.NetworkExtension.CheckNetworkAccess();
    }

    /// <summary>
    /// Texts of the conference player's alerts.
    /// </summary>
    public static class TranslateExtension
    {
        public const string StaticContent_signInRequiredTitle = "Sign in required";
        public const string StaticContent_signInRequiredMessage = "This live class has no stream for you yet. Sign in again to watch it.";
    }

    public static class MenuConstants
    {
        public const string OK = "OK";
    }

    /// <summary>
    /// Paths of the live stream server's REST API (broadcast status, play token, stream qualities).
    /// </summary>
    public static class ApiConstants
    {
        public const string AmscpApi = "/rest";
        public const string ScheduleASMPlayerLink = "/rest/v2/broadcasts/";
        public const string PlayerToken = "/token?roomId=";
        public const string Expiry = "&expireDate=";
        public const string Audio = "&type=play";
        public const string ManifestUrl = "/stream-info";
        public const string DefaltName = "default";
    }
}

namespace ObroZa.Extensions
{
    public static class NetworkExtension
    {
        public static bool CheckNetworkAccess() => NetworkChecks.IsConnected();
    }
}

namespace ObroZa.Utilities
{
    /// <summary>
    /// What the DASH player reads from its play members and the checks it makes before it plays or opens the chat.
    /// </summary>
    public static class MemberUtility
    {
        public static ProductRetrive GetProductFull(PlayMembers playMembers) => playMembers.productRetrive;

        /// <summary>
        /// Above 1, only products marked for offline use may play.
        /// </summary>
        public static int CheckForVulnerableServices(IDeviceService device) => device.DeviceLevel;

        /// <summary>
        /// True on a virtual machine.
        /// </summary>
        public static bool CheckForVulnerableEnvironments() => DependencyService.Get<IDeviceService>().IsRunningOnVm();

        public static bool CheckForVulnerableEnvironmentsA() => CheckForVulnerableEnvironments();

        /// <summary>
        /// The key that the live server settings of Product/Retrieve are decrypted with. It is not in these files, as
        /// the HLS player's (MyToken) is not: the empty key, which AES refuses.
        /// </summary>
        public static string GetProductFullByCatalog(ProductRetrive productRetrive) => string.Empty;
    }

    /// <summary>
    /// A signed-policy address: the policy (when the address expires) and its HMAC-SHA1 signature, both base64url,
    /// added to the resource address as query values.
    /// </summary>
    public class signed_policy_url_generator
    {
        readonly string url, secretKey, policyQueryKey, signatureQueryKey;

        public signed_policy_url_generator(string url, string secretKey, string policyQueryKey, string signatureQueryKey)
        {
            this.url = url;
            this.secretKey = secretKey;
            this.policyQueryKey = policyQueryKey;
            this.signatureQueryKey = signatureQueryKey;
        }

        /// <param name="expires">Unix time in milliseconds after which the address is refused.</param>
        public string generate(long expires)
        {
            var policy = Base64Url(Encoding.UTF8.GetBytes("{\"url_expire\":" + expires + "}"));
            var withPolicy = $"{url}{(url.Contains("?") ? "&" : "?")}{policyQueryKey}={policy}";
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(secretKey)))
                return $"{withPolicy}&{signatureQueryKey}={Base64Url(hmac.ComputeHash(Encoding.UTF8.GetBytes(withPolicy)))}";
        }

        static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
