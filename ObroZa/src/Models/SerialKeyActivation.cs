/*
 * Bundles a user id, a serial key, a numeric channel, and system and device descriptors into one
 * object.
 */
namespace ObroZa.Models
{ public class SerialKeyActivation { public int UserId { get; set; }
      public string SerialKey { get; set; } public int Channel { get; set; }
        public string SysInfo { get; set; } public string DeviceType { get; set; }
          public string DeviceKey { get; set; } } }
