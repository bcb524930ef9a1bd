namespace ObroZa.WPF
{
    /// <summary>
    /// State of the WPF head's content windows.
    /// </summary>
    public static class WelsatroUtils
    {
        /// <summary>
        /// A content window closed while the app stays open: no content counts as open any more.
        /// </summary>
        public static void Reset(bool contentClosed)
        {
            if (contentClosed)
                AppSettings.IsContentOpened = false;
        }
    }
}
