namespace ObroZa
{
    /// <summary>
    /// Stand-in for the app's hidden table of property names: the code raises change notifications
    /// by number and the table is not part of these files. Nothing is decoded here; every id gives
    /// back an empty string.
    /// </summary>
    public static class PropertyNames
    {
        public static string Get(int id) => string.Empty;
    }
}
