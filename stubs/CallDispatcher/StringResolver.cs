// Stand-in for the code protector's string table behind StringResolver.ads(id): hidden code. The table is not in
// these files; nothing is decoded and nothing readable comes back: every id gives an empty string.
public static class StringResolver
{
    public static string ads(int id) => string.Empty;
}
