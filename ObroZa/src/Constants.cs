namespace ObroZa
{
    /// <summary>
    /// Names of the messages that page models send each other.
    /// </summary>
    public static class Constants
    {
        public const string LoginComplete = nameof(LoginComplete);

        /// <summary>The storage keys file, served beside the app's API.</summary>
        public const string S3KeysJson = "s3keys.json";
        public static string S3KeysUrl => GlobalSetting.BaseUrl + S3KeysJson;

        /// <summary>The MCQ exam's web page, on the app's server; its query names the centre, user, exam and attempt.</summary>
        public static string MCQWEB_LOCAL_HOST => GlobalSetting.BaseUrl + "MCQExam/Exam.html";
    }
}

namespace ObroZa
{
    /// <summary>
    /// Translations of the server's messages by locale. No translation table is part of these
    /// files, so a message comes back as it was sent.
    /// </summary>
    public class ResourceContainer
    {
        public string GetString(string key, string locale) => key;
    }
}

namespace ObroZa
{
    /// <summary>
    /// Texts of the activation screen's alerts.
    /// </summary>
    public static class Labels
    {
        public const string OkButton = "OK";
        public const string SerialKey = "Serial key";
        public const string ErrorMessage = "The serial key cannot be activated: {0}";
        public const string Message2 = "it is not valid for this account.";
        public const string SerialkeyErrorTitle = "Serial key in use";
        public const string SerialkeyErrorDescription = "The serial key is already used by another user.";
        public const string SerialkeyFailMsgTitle = "Activation failed";
        public const string SerialKeyActiveLimitTitle = "Activated";
        public const string SerialKeyActiveLimitMsg = "Activation {0} is ready on this device.";
        public const string ActivationLimitRecordNotFound = "Activation limit record not found";
        public const string ActiveLimitMessagingCenterKey = nameof(ActiveLimitMessagingCenterKey);
        public const string AutoLogoutTitle = "Signed out";
        public const string AutoLogoutMsg = "Your shop account could not be found. Please sign in again.";
        public const string AutoLoginMsg = "Your shop account could not be signed in. Please sign in again.";
        public const string ES30 = "Error";
        public const string ES31 = "The serial key could not be activated. Please try again later.";
    }

    /// <summary>
    /// App-wide state kept beside InitialData.
    /// </summary>
    public class Settings
    {
        public static Settings Current { get; } = new Settings();

        public bool IsLogin { get; set; }
    }
}
