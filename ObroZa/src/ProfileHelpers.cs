using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObroZa.Helpers;
using ObroZa.Services.Settings;

namespace ObroZa
{
    /// <summary>
    /// The UI texts of the profile and offline tabs, as a resource file would hold them.
    /// </summary>
    public static partial class AppResources
    {
        public const string General_Warning = "Warning";
        public const string Dashboard_Warning_Login = "Signing out is not available on this device.";
        public const string General_Ok = "OK";
        public const string General_Confirm_Exit_Title = "Sign out";
        public const string General_Confirm_Exit_Description = "Do you want to sign out?";
        public const string Button_Logout = "Sign out";
        public const string Button_Cancel = "Cancel";
        public const string Dialog_Title_Retry = "Retry";
        public const string Need_to_logged_in = "You need to be signed in.";
        public const string Dialog_Button_Ok = "OK";
        public const string Saved = "Saved";
        public const string Settings_Saved = "Your settings have been saved.";
        public const string Warning_Title = "Warning";
        public const string WarningNetworkText = "An internet connection is needed to open this file.";
        public const string ButtonCancel = "Cancel";
        public const string WarningBluetoothText = "Protected content cannot be opened with the current Bluetooth state.";
        public const string WarningScreenIsToSmall = "This screen size is not supported.";
        public const string ErrorDialogTitle = "Error";
        public const string ErrorDialogFileTypeNotSupported = "This file type is not supported.";
        public const string NewActivationPageTitle = "Activation";
        public const string WarningRequiredActivationOfTenat = "The product {0} of the file {1} needs to be activated first.";
        public const string WarningDeviceNotAllowedTitle = "Device not allowed";
        public const string WarningDeviceNotAllowedText = "This product cannot be opened on this device.";
        public const string WarningContentMissingTitle = "Content {0} not found";
        public const string WarningRequiredProductlicenseMissing = "The licence for this content is missing.";
        public const string WarningNotAllowedProduct = "The content {0} is not part of this product.";
        public const string WarningEncryptionDoesNotCatchRequirements = "The product {0} expired on {1}.";
        public const string WarningActivationMissingTitle = "Activation missing";
        public const string WarningActivationMissingText = "This product has not been activated on a device.";
        public const string ChangedProduct_Login_Title = "Other device";
        public const string changedproduct_login_information = "The product {0} is activated on another device.";
        public const string WarningDeviceTypeNotAllowedTitle = "Device type not allowed";
        public const string WarningDeviceTypeNotAllowedText = "This product cannot be opened on this type of device.";
    }

    public static partial class AppSettings
    {
        /// <summary>The file in a protected container whose comments describe the container's content (ContentInfo).</summary>
        public static string WelsatroAudioDigestId = "digest";

        /// <summary>
        /// The query string that names the signed-in user and tenant; null when no user is signed in.
        /// </summary>
        public static string CustomQueryString(ISettingsService settings) =>
            settings.UserId == 0 ? null : $"?UserId={settings.UserId}&TenantId={settings.TenantId}";
    }
}

namespace ObroZa.Models
{
    public partial class Product
    {
        /// <summary>Where the product's content list is downloaded from.</summary>
        public string ContentsUrl { get; set; }

        /// <summary>Whether the product may be opened on devices whose level is above 1.</summary>
        public bool IsOffline { get; set; }

        /// <summary>2: only the product codes in SerialKeyItems may be opened.</summary>
        public int RestrictionType { get; set; }
    }
}

namespace ObroZa.Helpers
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The <see cref="EnumValueDataAttribute"/> of each member of <typeparamref name="T"/> that has one, in
        /// declaration order, each with its member as <see cref="EnumValueDataAttribute.DataValue"/>.
        /// </summary>
        public static IEnumerable<EnumValueDataAttribute> ConvertEnumToList<T>() where T : Enum =>
            typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(field => (field, data: field.GetCustomAttribute<EnumValueDataAttribute>()))
                .Where(v => v.data != null)
                .Select(v => { v.data.DataValue = v.field.GetValue(null); return v.data; });
    }
}
