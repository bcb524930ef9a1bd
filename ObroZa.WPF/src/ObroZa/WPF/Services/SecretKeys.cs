// Stand-in for the app's hidden keys (the vault's runtime licence and its processing keys): hidden code. The keys
// are not in these files; nothing is decoded and no key is written here: each gives back an empty string.
namespace ObroZa.Encryption
{
    public static class SecretKeys
    {
        public static string Cbfsvalult => string.Empty;

        public static string Key_73 => string.Empty;

        public static string Key_public => string.Empty;
    }
}
