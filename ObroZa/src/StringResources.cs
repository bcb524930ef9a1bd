namespace ObroZa
{
    /// <summary>
    /// Stand-in for the app's hidden string table: the code looks its texts up by number and the
    /// table is not part of these files. Nothing is decoded here; every id gives back an empty string.
    /// </summary>
    public static class StringResources
    {
        public static string GetString(int id) => string.Empty;

        public static string Get(int id) => string.Empty;

        public static string hlm(int id) => string.Empty;
    }
}
