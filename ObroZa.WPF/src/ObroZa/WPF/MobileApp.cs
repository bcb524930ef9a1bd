namespace ObroZa.WPF
{
    /// <summary>
    /// The app-wide settings that the WPF pages read.
    /// </summary>
    public class MobileApp
    {
        public static MobileApp Instance { get; } = new MobileApp();

        public MobileAppSettings Settings { get; } = new MobileAppSettings();
    }

    public class MobileAppSettings
    {
        /// <summary>
        /// The watermark a PDF page shows from its load until the device's own is drawn.
        /// </summary>
        public string DemoWatermark { get; set; }
    }
}
