using System.Management;

namespace ObroZa.WPF.Services
{
    /// <summary>
    /// The machine's processor and first disk drive, which the device id begins with.
    /// </summary>
    public class CpuHdd
    {
        /// <summary>
        /// The processor's id and the first disk drive's serial number, joined by a dash.
        /// </summary>
        public string Id => $"{First("win32_processor", "processorID")}-{First("win32_diskdrive", "SerialNumber")}";

        static string First(string className, string property)
        {
            foreach (ManagementObject mo in new ManagementClass(className).GetInstances())
                return mo.Properties[property].Value?.ToString().Trim() ?? string.Empty;
            return string.Empty;
        }
    }
}
