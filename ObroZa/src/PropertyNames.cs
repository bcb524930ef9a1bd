namespace ObroZa
{
    /// <summary>
    /// Stand-in for the app's hidden table of property names, looked up by number. The table is
    /// not part of these files; nothing is decoded here and every id gives back an empty string.
    /// </summary>
    public static class PropertyNames
    {
        public static string Get(int id) => string.Empty;

        public static string hgd(int id) => string.Empty;
    }
}
