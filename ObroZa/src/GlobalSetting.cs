/*
 * Holds the mutable server base address that AppConstants reads, plus fixed extension and
 * file-name constants.
 */
namespace ObroZa
{
    public class GlobalSetting
    {
        private static string _baseurl = "http://203.0.113.10:8080/";
        public static string BaseUrl { get => _baseurl; set => _baseurl = value; }
        public const string WelsatroExtension = ".lorviza";
        public const string ProductJson = "Product.json";

        /// <summary>
        /// Same as AppSettings.AllowedMediaExtensions with .xml and .json added.
        /// </summary>
        public static string[] AllowedMediaExtensions = { ".mp4", ".m4v", ".m4a", ".aac", ".mp3", ".mov", ".pdf", ".ts", ".xml", ".json" };
    }
}
