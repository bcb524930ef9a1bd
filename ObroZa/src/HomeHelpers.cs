using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.PageModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa
{
    /// <summary>
    /// Small lookups that the home screen's page model reads its products, devices and settings
    /// through.
    /// </summary>
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }

    public enum ProductType
    {
        IPRVPN,
        Both,
        SoftwareCode,
        PromoCode
    }

    public static class DeviceChecks
    {
        /// <summary>
        /// A device may run protected content unless it is a virtual machine.
        /// </summary>
        public static bool Check(IDeviceService device) => !device.IsRunningOnVm();

        public static bool hme(IDeviceService device) => Check(device);

        public static bool IsSyncAllowed(IDeviceService device) => device.HasInternetAccess();

        public static bool IsOnline(IDeviceService device) => device.HasInternetAccess();
    }

    public static class DeviceChecks2
    {
        public static bool Check(IDeviceService device) => device.IsLaptop();

        /// <summary>
        /// True on a tablet, the idiom the players log.
        /// </summary>
        public static bool Get(IDeviceService device) => device.IsTablet();
    }

    public static class NetworkChecks
    {
        public static bool IsConnected() => DependencyService.Get<IDeviceService>().HasInternetAccess();
    }

    public static class PlatformManualHtmlPreview
    {
        /// <summary>
        /// True when the device is offline.
        /// </summary>
        public static bool InternetOrOffline() => !NetworkChecks.IsConnected();
    }

    public static class UtilityService
    {
        /// <summary>
        /// A platform device service is there when the app runs as an installed app.
        /// </summary>
        public static bool IsApp(IDeviceService device) => device != null;

        public static bool IsWeb(IDeviceService device) => device == null;
    }

    public static class SystemInfoProvider
    {
        public static string GetDeviceInfo(IDeviceService device) => device.SysInfo();
    }

    public static class UserIdProvider
    {
        public static int Get(Services.Settings.ISettingsService settings) => settings.UserId;
    }

    public static class LoginStateSetter
    {
        public static void SetLoginState(bool isLogin) => InitialData.IsLogin = isLogin;
    }

    public static class ModuleCollectionNames
    {
        /// <summary>
        /// The product service's cache collection of a product's modules (ProductService.SetModules), which the
        /// product screen reads.
        /// </summary>
        public static string Get(int productId) => "modules" + productId;
    }

    public static class ContentCollectionNames
    {
        public static string Get(int productId) => GetCollectionName(productId);

        /// <summary>
        /// The product service's cache collection of a product's contents.
        /// </summary>
        public static string GetCollectionName(int productId) => "contents" + productId;
    }

    public static class ProductQueries
    {
        /// <summary>
        /// The products are filtered by this device's key.
        /// </summary>
        public static string GetProductFilter(HomePageModel pageModel) => InitialData.device_key;
    }

    public static class ProductFilters
    {
        public static string hwy(HomePageModel pageModel) => pageModel.SearchedText ?? "";
    }

    /// <summary>
    /// Readers of a product's activation: its id, status, device slots and limits.
    /// </summary>
    public static class ActivationIdResolver
    {
        public static int GetActivationId(Product product) => product.Id;

        public static int hoi(Product product) => product.Id;

        public static int Get(Product product) => product.Id;
    }

    public static class ActivationStatusProvider
    {
        public static int Get(Product product) => product.SerialKeyEStatus;
    }

    public static class ActivationCounter
    {
        public static int Get(Product product) => product.SerialKeySwitchCount;
    }

    public static class ActivationLimitProvider
    {
        public static int Get(Product product) => product.SerialKeySwitichingDevice;
    }

    public static class ProductLevelReader
    {
        public static int Get(Product product) => product.SerialKeyWithinDeviceCount;
    }

    public static class SerialKeyReader
    {
        /// <summary>
        /// The key of the device the product's serial key is registered on.
        /// </summary>
        public static string Get(Product product) => product.DeviceKey;
    }

    public static class SyncIntervals
    {
        public static int GetShowingDaysContentLeft(Product product) => product.UpdateFrequencyInDays;
    }

    public static class SerialKeyProvider
    {
        public static string hpw(Product product) => product.SerialKeySerial;
    }

    public static class ProductDurationReader
    {
        public static int hye(Product product) => product.ValidityInDays;
    }

    public static class ProductCodeReader
    {
        public static int hyg(Product product) => product.ProductCode;
    }

    public static class ProductNameReader2
    {
        public static string hxy(Product product) => product.Name;
    }

    public static class ProductNameProvider2
    {
        public static string hyc(Product product) => product.ProductTitle;
    }

    public static class ProductNoteChecker
    {
        public static string hya(Product product) => product.ProductSupportInfo;
    }

    public static class VersionChecker
    {
        /// <summary>
        /// 1 when the version entry carries a version for this platform.
        /// </summary>
        public static int hzc(GetAppVersion version) => string.IsNullOrEmpty(version.CurrentVersion) ? 0 : 1;
    }

    public static class DeviceKeyReader
    {
        public static string Get(WithinDevice device) => device.Device1Key;
    }

    public static class Device1KeyReader
    {
        public static string Get(WithinDevice device) => device.Device1Key;
    }

    public static class Device2KeyReader
    {
        public static object Get(WithinDevice device) => device.Device2Key;
    }

    public static class Device3KeyReader
    {
        public static object Get(WithinDevice device) => device.Device3Key;
    }

    public static class Device4KeyReader
    {
        public static object Get(WithinDevice device) => device.Device4Key;
    }

    public static class ActivationIdReader
    {
        public static int Get(WithinDevice device) => device.ActivationId;
    }

    public static class UserIdReader
    {
        public static int Get(WithinDevice device) => device.UserId;
    }

    public static class SerialKeyIdReader
    {
        public static int Get(WithinDevice device) => device.SerialKeyId;
    }

    public static class WithinDeviceIdReader
    {
        public static int Get(WithinDevice device) => device.Id;
    }

    public static class Device1InUseReader
    {
        public static bool Get(WithinDevice device) => device.IsDevice1InUse;
    }

    public static class Device2InUseReader
    {
        public static bool Get(WithinDevice device) => device.IsDevice2InUse;
    }

    public static class Device3InUseReader
    {
        public static bool Get(WithinDevice device) => device.IsDevice3InUse;
    }

    public static class Device4InUseReader
    {
        public static bool Get(WithinDevice device) => device.IsDevice4InUse;
    }

    public static class Device5InUseReader
    {
        public static bool Get(WithinDevice device) => device.IsDevice5InUse;
    }

    /// <summary>
    /// Product readers that the purchase and registration checks use.
    /// </summary>
    public static class Helper
    {
        public static string GetIndividualizedDeviceKey(Product product) => product.DeviceKey;

        public static bool IsProductPaid(Product product) => !product.IsExpired;

        public static int GetStateProduct(Product product) => product.SerialKeyEStatus;

        public static string GetLicenseKey(Product product) => product.SerialKeySerial;

        public static string GetNameProduct(Product product) => product.Name;
    }

    public static class SharedFunctionalities
    {
        /// <summary>
        /// The name with the characters a folder name may not hold removed.
        /// </summary>
        public static string ValidName(string name) =>
            new string((name ?? "").Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());

        public static string GetDeviceDownloadPath() => DependencyService.Get<IDeviceService>().AppDir();

        public static Task JoinMeeting(string joinUrl) => Browser.OpenAsync(joinUrl);
    }

    public class UserEventLog
    {
        public string ContentType { get; set; }
        public int? ContentId { get; set; }
        public string ContentName { get; set; }
        public string Event { get; set; }
    }

    /// <summary>
    /// The user's event log. No route of the app's API takes these events, so they are written to
    /// the debug output.
    /// </summary>
    public static class Log
    {
        public const string JOIN_MEETING = nameof(JOIN_MEETING);

        public static Task recordUser(UserEventLog log)
        {
            System.Diagnostics.Debug.WriteLine($"{log.Event} {log.ContentType} {log.ContentId} {log.ContentName}");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Texts of the home screen's alerts, as the app's resource tables name them.
    /// </summary>
    public static partial class AppResources
    {
        public const string Warning = "Warning", CheckConnectionWifi = "Please check your connection.", OK = "OK", Ok = "OK",
            Sorry = "Sorry", NotPaid = "This product is not paid yet.", NeedActivation = "This product needs to be activated on this device.",
            Error = "Error", Informacion = "Information", MaxDevices = "The product is active on the most devices it allows.";
    }

    public static class Strings
    {
        public const string no_internet_access = "No internet access.", error_view_content = "The content could not be opened.", ok = "OK",
            register_success_title = "Registered", register_success = "The product is registered on this device.",
            error_register_title = "Not registered", error_register = "The product could not be registered on this device.",
            Login = "Sign in", InvalidOTP = "The code is not valid.", TryAgain = "Try again";
    }

    public static class SafetyAlert
    {
        public const string Title = "Check the date", Description = "The date on this device is earlier than the last update. Set the correct date and time.";
    }
}

namespace ObroZa.Resx
{
    public static class Resources
    {
        public const string AppName = "ObroZa", ObroZa = "ObroZa", OK = "OK", PaddlePurchase = "Buy", Flow = "Purchase",
            FlowPurchase = "Complete the purchase in the shop.", MessageErrorTitle = "Error";
    }
}
