namespace ObroZa
{
    /// <summary>
    /// Settings that only the WPF head reads and writes.
    /// </summary>
    public static partial class AppSettings
    {
        /// <summary>
        /// The WPF head's version, in the four parts of its assembly version.
        /// </summary>
        public static int WpfVersionMajor = 1;
        public static int WpfVersionMinor = 0;
        public static int WpfBuildNumber = 0;
        public static int WpfBuildVersion = 0;

        /// <summary>
        /// The shop's address, and the account server's sign-in address that the shop pages hand to the login
        /// screen; both on the account host that the WPF shop pages route by.
        /// </summary>
        public static string ShopUrl = "https://account.shop.example/shop";
        public const string signinDelegateUrl = "https://account.shop.example/account/login";

        /// <summary>
        /// Set when the shop page is loaded from the app's own content.
        /// </summary>
        public static bool IsUniqueID { get; set; }

        /// <summary>
        /// Resume playback where it was left, PlayedUntilMinutes into the video; PlaylistDurationHHmmss is the
        /// length of what is playing, recorded as watched when it ends.
        /// </summary>
        public static bool PlayedUntilEnabled { get; set; }
        public static double PlayedUntilMinutes { get; set; }
        public static string PlaylistDurationHHmmss { get; set; }
    }
}
