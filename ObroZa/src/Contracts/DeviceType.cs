namespace ObroZa.Contracts
{
    /// <summary>
    /// The kinds IDeviceService.DeviceType() answers with.
    /// </summary>
    public static class DeviceType
    {
        public const string DESKTOP = "DESKTOP";
    }
}
