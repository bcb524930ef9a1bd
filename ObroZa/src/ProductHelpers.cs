using ObroZa.Models;
using Xamarin.Forms;

namespace ObroZa
{
    /// <summary>
    /// Texts of the product screen's alerts, as the app's resource tables name them.
    /// </summary>
    public static class Languageresource
    {
        public const string Notification = "Notification", LoginRequired = "Please sign in to open this content.", cancel = "Cancel",
            AccessProhibtied = "Access denied", AccessProhibtied_two = "This product belongs to another account.",
            SystemUsageRestrictionnotice = "This content cannot be opened on this system.",
            remindertitle = "Reminder", fileyoucanopen = "Open the downloaded file from the download list.",
            prompt = "Download again", refetchdata = "The downloaded file is incomplete and was removed.", downloadagain = "OK";
    }

    public static class MagicStrings
    {
        public const string ActiveProductInActiveTitle = "Product inactive", ActiveProductInActiveMessage = "This product is no longer active.",
            ProductCompleteTitle = "Other device", ProductFullyCompletedMessage = "This product is registered on another device.",
            InformationText = "Information", PortalContentMessage = "The result is shown once the exam is completed.", OkText = "OK";
    }

    public static class Languages
    {
        public const string Home = "Home";
    }

    public static partial class AppResources
    {
        public const string NetworkErrorTitle = "Not available", NetworkError = "This product cannot be used on this device now.",
            ExamAlreadyAttempted = "Exam already attempted", MultipleExamAttempted = "An attempt of this exam is still open.";
    }

    /// <summary>
    /// Where a content's download goes and the platform names that download it through the platform's downloader.
    /// </summary>
    public static class DalvedorConstants
    {
        /// <summary>The folder under the downloader's root (WPF: the user's documents folder) that the activity check reads a download from.</summary>
        public const string ARDownload = "data";

        public const string Android = Device.Android, smasungGalaxyTabSNote = "SamsungGalaxyTabSNote", Lenovo = "Lenovo";
    }

    /// <summary>
    /// The player page last pushed for a content, kept on App so that it can be pushed again.
    /// </summary>
    public class RePushVideoPlayerPageModel
    {
        public string PushPageModelString { get; set; }
        public Content PushItem { get; set; }
    }

    public partial class App
    {
        public static RePushVideoPlayerPageModel rePushVideoPlayerPageModel;

        /// <summary>
        /// The key that the storage fields of Product/Retrieve are decrypted with; the platform sets it.
        /// </summary>
        public static string S3Key { get; set; }
    }
}
