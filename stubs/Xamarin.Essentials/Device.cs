// Stand-in for Xamarin.Essentials (its served build has no implementation here): this machine's device, display, network and app build.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>Internet when a network interface other than loopback is up, Local when only loopback is.</summary>
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var up = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up).ToList();
                if (up.Any(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetIPProperties().UnicastAddresses.Count > 0))
                    return NetworkAccess.Internet;
                return up.Count > 0 ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }

    public enum DeviceType { Unknown, Physical, Virtual }

    public readonly struct DeviceIdiom
    {
        readonly string _name;

        DeviceIdiom(string name) => _name = name;

        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");

        public override string ToString() => _name;
    }

    public static class DeviceInfo
    {
        public static DeviceType DeviceType => DeviceType.Physical;

        public static DeviceIdiom Idiom => DeviceIdiom.Desktop;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo) => DisplayInfo = displayInfo;

        public DisplayInfo DisplayInfo { get; }
    }

    /// <summary>The host runs without a screen: the main display has no size and never changes.</summary>
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => default;

        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
    }

    public static class VersionTracking
    {
        /// <summary>The build number of the program that runs the app.</summary>
        public static string CurrentBuild => (Assembly.GetEntryAssembly()?.GetName().Version?.Build ?? 0).ToString();
    }

    public static class MainThread
    {
        public static bool IsMainThread => Platform.IsMainThread();

        public static void BeginInvokeOnMainThread(Action action) => Platform.BeginInvokeOnMainThread(action);
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    /// <summary>A desktop grants file access without asking.</summary>
    public static class Permissions
    {
        public abstract class BasePermission { }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }
}
