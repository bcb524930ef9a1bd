using System;

namespace ObroZa.Contracts
{
    /// <summary>
    /// Platform checks used to decide whether protected playback may go ahead.
    /// </summary>
    public interface IDeviceService
    {
        string Id();

        /// <summary>
        /// The overload that takes a handle applies protection to one window. The other overload
        /// has no window argument.
        /// </summary>
        void SetSecure(string secureKey = "");

        void SetSecure(IntPtr intPtr, string secureKey = "");

        bool IsRunningOnVm();

        int ActiveScreens();

        bool IsLaptop();

        string AppDir();

        /// <summary>
        /// The folder the captcha images are drawn into, made if missing.
        /// </summary>
        string CreateDirectoryForCaptcha();

        string DbPath();

        string SysInfo();

        string DeviceType();

        bool HasInternetAccess();

        string AppVer();

        /// <summary>
        /// The app's version as a dotted number, compared with the latest version the server lists.
        /// </summary>
        string GetAppVersion();

        /// <summary>
        /// Returns a port that was free when checked. Another process may claim it before it is
        /// bound.
        /// </summary>
        int FreeTcpPort();

        void CopyTextToClipboard(string text);

        bool IsMobilePlatform();

        bool IsTablet();

        /// <summary>
        /// False when the device's Bluetooth state does not allow protected content to open.
        /// </summary>
        bool CheckBluetoothConnectivity();

        /// <summary>
        /// True on a foldable device, where downloads are not supported.
        /// </summary>
        bool CheckifDeviceisFoldable();

        /// <summary>
        /// Above 1, the device may open only products that are marked for offline use.
        /// </summary>
        int DeviceLevel { get; }

        /// <summary>
        /// The connection's quality: above 1, too weak for a live stream.
        /// </summary>
        int NetworkSpeed { get; }

        /// <summary>
        /// The role of this device's user, which a product's activities must be open to.
        /// </summary>
        int GetRoleId();

        /// <summary>
        /// Turns the display to the orientation given, where the device can turn.
        /// </summary>
        System.Threading.Tasks.Task SetDisplayOrientation(DisplayOrientation orientation);
    }

    public enum DisplayOrientation
    {
        Portrait,
        Landscape
    }
}
