/*
 * Keeps process-wide state in static members: the app name, strings with no initializer, media
 * extension lists and a chunk size. It also holds in-memory module and content collections keyed
 * by string, plus local streaming details and session flags. The properties are plain get/set
 * wrappers over private fields with no checks, so each one holds whatever was last assigned. Until
 * then each reads its type default: null, false or 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ObroZa.Models;

namespace ObroZa
{
    public static partial class AppSettings
    {
        public static string AppName = "ObroZa";
        /// <summary>
        /// These strings have no initializer, so each reads null until some code assigns it.
        /// </summary>
        public static string ApiKey;
        public static string ApiUrl;
        public static string PosterImageUrl;
        public static string BackdropImageUrl;
        public static string YouTubeUrl;
        public static string DialogMessage;
        public static string MoviesMessage;
        public static string ShowsMessage;
        public static string ImagesMessage;

        private static bool _isSafeAreaEnabled;
        public static bool IsSafeAreaEnabled { get => _isSafeAreaEnabled; set => _isSafeAreaEnabled = value; }

        private static double _safeAreaHeight;
        public static double SafeAreaHeight { get => _safeAreaHeight; set => _safeAreaHeight = value; }

        private static bool _loggedIn;
        public static bool LoggedIn { get => _loggedIn; set => _loggedIn = value; }

        /// <summary>
        /// Entries keep the leading dot, the form Path.GetExtension returns, and all are lower
        /// case; .pdf also appears in the encrypted list below.
        /// </summary>
        public static string[] AllowedMediaExtensions = { ".mp4", ".m4v", ".m4a", ".aac", ".mp3", ".mov", ".pdf", ".ts" };
        /// <summary>
        /// Takes GlobalSetting's const WelsatroExtension, so this array holds that extension's text
        /// from the first use of AppSettings.
        /// </summary>
        public static string[] AllowedEncryptedMediaExtensions = { ".pdf", ".doc", GlobalSetting.WelsatroExtension };
        public static string[] AllowedMediaExtensionsForMac = { ".mkv", ".txt", ".m2ts" };
        public static string RuntimeLicense =
        @"<LicenseKey>YOUR_LICENSE_KEY</LicenseKey> 
    <LicenseCode>YOUR_LICENSE_CODE</LicenseCode>";
        /// <summary>
        /// 1048576 bytes is 1024 × 1024, one mebibyte. For example, a 5,000,000-byte file cut into
        /// pieces of this size would give four full chunks and a last one of 805,696 bytes.
        /// </summary>
        public static int ChunkSize = 1048576;
        /// <summary>
        /// Shared by the whole app and not cleared anywhere in this class. Dictionary has no
        /// locking of its own, so writes from several threads need outside synchronisation.
        /// ObservableCollection raises change events that bound views can follow.
        /// </summary>
        public static Dictionary<string, ObservableCollection<Module>> ModuleList = new Dictionary<string, ObservableCollection<Module>>();
        public static Dictionary<string, ObservableCollection <Content>> ContentList = new Dictionary<string, ObservableCollection<Content>>();
        private static string _riosFilePath;
        private static int _localPort;
        private static string _localUrl;
        private static string _m3u8File;
        private static string _m3u8ClientId;
        private static string _m3u8ClientSecret;
        private static string _keyFile;
        private static string _keyClientId;
        private static string _keyClientSecret;
        private static bool _isContentOpened;
        private static bool _recentLoginDetected;
        private static bool _chatV1Opened;
        private static bool _chatV2Opened;
        private static string _lastPath;

        /// <summary>
        /// LocalPort reads 0 and the other settings null or false until assigned.
        /// </summary>
        public static string RiosFilePath { get => _riosFilePath; set => _riosFilePath = value; }
        public static int LocalPort { get => _localPort; set => _localPort = value; }
        public static string LocalUrl { get => _localUrl; set => _localUrl = value; }
        public static string M3u8File { get => _m3u8File; set => _m3u8File = value; }
        public static string M3u8ClientId { get => _m3u8ClientId; set => _m3u8ClientId = value; }
        public static string M3u8ClientSecret { get => _m3u8ClientSecret; set => _m3u8ClientSecret = value; }
        public static string KeyFile { get => _keyFile; set => _keyFile = value; }
        public static string KeyClientId { get => _keyClientId; set => _keyClientId = value; }
        public static string KeyClientSecret { get => _keyClientSecret; set => _keyClientSecret = value; }
        public static bool IsContentOpened { get => _isContentOpened; set => _isContentOpened = value; }
        public static bool RecentLoginDetected { get => _recentLoginDetected; set => _recentLoginDetected = value; }
        public static bool ChatV1Opened { get => _chatV1Opened; set => _chatV1Opened = value; }
        public static bool ChatV2Opened { get => _chatV2Opened; set => _chatV2Opened = value; }
        public static string LastPath { get => _lastPath; set => _lastPath = value; }
    }
}
