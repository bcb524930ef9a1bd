using MonkeyCache;
using MonkeyCache.LiteDB;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ObroZa.Contracts;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows;
using JWT;
using JWT.Algorithms;
using JWT.Builder;
using Microsoft.Win32;
using DeviceType = ObroZa.Contracts.DeviceType;

namespace ObroZa.WPF.Services
{
    public class DeviceService : IDeviceService
    {
        private const uint DwmEcDisableComposition = 0;
        private const uint DwmEcEnableComposition = 1;

        // Import the necessary Windows DLLs
        [DllImport("user32.dll")]
        static extern bool SetWindowDisplayAffinity(IntPtr hWnd, DisplayAffinity dwAffinity);

        [DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();

        [DllImport("dwmapi.dll")]
        static extern int DwmIsCompositionEnabled(out bool pfEnabled);

        [DllImport("dwmapi.dll")]
        static extern uint DwmEnableComposition(uint uCompositionAction);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetModuleHandle(string moduleName);

        [DllImport("kernel32")]
        static extern IntPtr GetProcAddress(IntPtr module, string procName);

        [DllImport("kernel32.dll")]
        static extern bool IsWow64Process(IntPtr process, out bool isWow64);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetCurrentProcess();

        private readonly IBarrel _cache;

        public enum DisplayAffinity : uint
        {
            None = 0x00000000,
            Monitor = 0x00000001
        }


        private static string ExecutionFullFilePath => System.Reflection.Assembly.GetExecutingAssembly().Location.Replace("file:\\", "");

        private string ExecutionFilePath => System.IO.Path.GetDirectoryName(ExecutionFullFilePath);

        public DeviceService()
        {
            Barrel.ApplicationId = AppSettings.AppName;
            Barrel.EncryptionKey = AppSettings.ApiKey;
            _cache = Barrel.Current;
        }

        private string GetExecutingProcessPath()
        {
            var proc = System.Diagnostics.Process.GetCurrentProcess();
            return proc.MainModule.FileName;
        }

        public void SetDisplayAffinity(IntPtr intPtr, DisplayAffinity displayAffinity)
        {
        }

        public void SetDisplayAffinity(DisplayAffinity displayAffinity)
        {
        }

        public static bool EnableComposition(bool enable)
        {
            return true;
        }

        public string Id()
        {
            var brdSerial = GetMotherBoardId();
            var machineId = $"CBU-{new CpuHdd().Id}-{brdSerial}-{GetPhysicalDriveSerialId()}";
            return machineId;
        }

        public bool IsRunningOnVm()
        {
            return false;
        }

        public int ActiveScreens()
        {

            Console.WriteLine(MethodBase.GetCurrentMethod().DeclaringType?.FullName);

            return System.Windows.Forms.Screen.AllScreens.Length;
        }

        public void SetSecure(string secureKey = "")
        {
        }

        public void SetSecure(IntPtr intPtr, string secureKey = "")
        {
        }

        public void Init()
        {

        }

        public bool IsLaptop()
        {
            return true;
        }

        /// <summary>
        /// True on this desktop head: the checks that call it let the desktop through (the details
        /// screen refuses to deregister with "only available for Desktop Platform" when it is false).
        /// </summary>
        public bool IsMobilePlatform()
        {
            return true;
        }

        public bool IsTablet()
        {
            return false;
        }

        public bool CheckBluetoothConnectivity()
        {
            return true;
        }

        public bool CheckifDeviceisFoldable() => false;

        public int DeviceLevel => 1;

        /// <summary>
        /// A desktop keeps no role of its own: 0, the role of a product open to every user.
        /// </summary>
        public int GetRoleId() => 0;

        /// <summary>
        /// A desktop on a network counts its connection as good; with no network it is weak.
        /// </summary>
        public int NetworkSpeed => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? 1 : 2;

        /// <summary>
        /// A desktop's display does not turn.
        /// </summary>
        public System.Threading.Tasks.Task SetDisplayOrientation(DisplayOrientation orientation)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public string CreateDirectoryForCaptcha()
        {
            return Directory.CreateDirectory(AppDir() + @"\Files\Captchaimages").FullName;
        }

        public string AppDir()
        {
            var roamingFolder =
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                @"\ObroZa2020";
            if (!Directory.Exists(roamingFolder))
                Directory.CreateDirectory(roamingFolder);
            return roamingFolder;
        }

        public string SysInfo()
        {

            string cpuInfo = string.Empty;
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                cpuInfo = mo.Properties["processorID"].Value.ToString();
                break;
            }
            string drive = "";
            var drives = AppDomain.CurrentDomain.BaseDirectory.Split(Path.VolumeSeparatorChar);

            drive = drives[0].TrimEnd(' ');

            ManagementObject dsk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @":""");

            dsk.Get();

            var sn = dsk["VolumeSerialNumber"]?.ToString();


            return $"{drive}_{cpuInfo}_{sn}_CBU";
        }

        public string DeviceType()
        {
            return Contracts.DeviceType.DESKTOP;
        }

        public bool HasInternetAccess()
        {
            return true;
        }

        private string GetMotherBoardId()
        {

            string brdSerial = string.Empty;
            ManagementClass mc = new ManagementClass("win32_baseBoard");
            ManagementObjectCollection moc = mc.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                brdSerial = mo.Properties["SerialNumber"].Value.ToString();
                break;
            }
            return brdSerial;
        }

        private string MacAddress()
        {
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => 
                    !nic.Name.ToLower().Contains("virtual") && 
                    nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && 
                    nic.OperationalStatus == OperationalStatus.Up))
            {
                if (nic.GetPhysicalAddress().ToString().Length == 0)
                {
                    continue;
                }

                Console.WriteLine($"IFace--------------: {nic.Name}");

                IPInterfaceProperties properties = nic.GetIPProperties();

                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                    {

                        if (ip.SuffixOrigin == SuffixOrigin.OriginDhcp)
                        {
                            Console.WriteLine($"IP: {ip.Address} + MAC: {nic.GetPhysicalAddress()}");
                            return nic.GetPhysicalAddress().ToString();
                        }

                        if (ip.SuffixOrigin == SuffixOrigin.Manual)
                        {
                            Console.WriteLine($"IP: {ip.Address} + MAC: {nic.GetPhysicalAddress()}");
                            return nic.GetPhysicalAddress().ToString();
                        }

                        if (ip.SuffixOrigin == SuffixOrigin.LinkLayerAddress)
                        {
                            Console.WriteLine($"IP: {ip.Address} + MAC: {nic.GetPhysicalAddress()}");
                            return nic.GetPhysicalAddress().ToString();
                        }

                        if (ip.SuffixOrigin == SuffixOrigin.Random)
                        {
                            Console.WriteLine($"IP: {ip.Address} + MAC: {nic.GetPhysicalAddress()}");
                            return nic.GetPhysicalAddress().ToString();
                        }
                    }
                }
                Console.WriteLine("-------------");
            }
            return string.Empty;
        }

        public static bool Is64BitOperatingSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public static string GetOSInfo()
        {
            var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            return $"{key?.GetValue("ProductName")} {key?.GetValue("CurrentVersion")}-{key?.GetValue("CurrentBuild")}";
        }


        static string Hash(string a, string b)
        {
            return Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(a + b)));
        }

        public string ExecutionPath
        {
            get
            {
                return ExecutionFilePath;
            }
        }

        public string GetProcessor()
        {

            string cpuInfo = string.Empty;
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                cpuInfo = mo.Properties["processorID"].Value.ToString();
                break;
            }
            return cpuInfo;
        }

        public string GetPhysicalDriveSerialId()
        {
            string serial = string.Empty;

            string drive = "";
            var drives = AppDomain.CurrentDomain.BaseDirectory.Split(Path.VolumeSeparatorChar);

            drive = drives[0].TrimEnd(' ');

            var id = @"win32_logicaldisk.deviceid=""" + drive + @":""";
            ManagementObject dsk = new ManagementObject(id);

            dsk.Get();

            var sn = dsk["VolumeSerialNumber"]?.ToString();

            return Hash(sn, "CBiO");
        }

        public string DbPath()
        {
            var ext = ".welsatro";
#if DEBUG
            ext = ".reo";
#endif
            return $@"{AppDir()}\RPDB-NEW{ext}";
        }



        public string AppVer()
        {
            return $"WPF {AppSettings.WpfVersionMajor}.{AppSettings.WpfVersionMinor}.{AppSettings.WpfBuildNumber}.{AppSettings.WpfBuildVersion}";
        }

        public string GetAppVersion()
        {
            return $"{AppSettings.WpfVersionMajor}.{AppSettings.WpfVersionMinor}.{AppSettings.WpfBuildNumber}.{AppSettings.WpfBuildVersion}";
        }

        public int FreeTcpPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            try
            {
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                return port;
            }
            finally
            {
                l.Stop();
            }
        }

        public void CopyTextToClipboard(string text)
        {
            Clipboard.SetText(text);
        }
    }
}
