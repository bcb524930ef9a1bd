/*
 * Collects a serial key with system, device and public IP details, plus an authorization flag.
 */
namespace ObroZa.Models
{ public class SerialkeyDeregister { public string SerialKey { get; set; }
      public string SysInfo { get; set; } public string DeviceType { get; set; }
        public string DeviceKey { get; set; } public string PublicIpAddress { get; set; }
          /// <summary>
          /// Left unset, `IsAuthorized` is false.
          /// </summary>
          public bool IsAuthorized { get; set; } } }
