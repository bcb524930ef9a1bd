namespace ObroZa.Models
{
    /// <summary>
    /// Unblocks an activation and registers it again on this device.
    /// </summary>
    public class UnablockAndRegisterSerialKey
    {
        public int ActivationId { get; set; }
        public string DeviceKey { get; set; }
        public string SysInfo { get; set; }
        public int Channel { get; set; }
        public int DeviceType { get; set; }
    }

    public class UnablockAndRegisterSerialKeyResponce
    {
        public bool SerialUsed { get; set; }

        public bool IsSerialUsed() => SerialUsed;
    }
}
