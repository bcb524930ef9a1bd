namespace ObroZa.WPF.Utility
{
    /// <summary>
    /// The shop addresses the WPF shop page routes by, as it compares them: lower case, the last path segment cut.
    /// They are the account host's addresses that the forgot-password page routes to the same screens.
    /// </summary>
    public static class ConstantStrings
    {
        public const string LOGIN = "https://account.shop.example/account";
        public const string SHOPLOGIN = "https://account.shop.example/connect";
        public const string REGISTER = "https://account.shop.example/obroza";
        public const string COMMERCE = "https://account.shop.example";
        public const string PRODUCT = "https://account.shop.example/shop";
        public const string SHOPPRODUCT = "https://account.shop.example/shop/wishlist";
    }
}
