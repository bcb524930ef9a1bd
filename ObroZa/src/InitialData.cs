/*
 * Carries the current session's and playback's state in public static fields shared by the whole
 * app. These cover the serial key, stream addresses and tokens, content and product ids,
 * timestamps, flags and two player messages. Nothing here guards access, so every value is
 * whatever the last writer stored.
 */
using System;
using ObroZa.Models;

namespace ObroZa
{
    public class InitialData
    {
        /// <summary>
        /// Some strings start empty, while userlog, JsonPath, DisplayName and others start null, so
        /// readers must allow for both.
        /// </summary>
        public static string SERIALKEY = "";
        public static bool ISLOCAL;
        public static string AMSURL = "";
        public static string AMSURL1 = "";
        public static string StreamId = "";
        public static string Token = "";
        public static string Token1 = "";
        public static string ContentName = "";
        /// <summary>
        /// speedratio starts at 1, not the double default of 0.
        /// </summary>
        public static double speedratio = 1;
        public static string ProductName = "";
        public static int ID;
        public static bool IsHLS;
        public static bool IsVoD = false;
        public static int timestamp;
        public static string userlog;
        public static string JsonPath;
        public static string DisplayName;
        public static Uri VideoSource;
        public static int ContentId;
        public static int ProductId;
        public static string DeviceDetailsJson;
        public static bool IsForMeet = false;
        public static long ExpiryDate;
        public static bool IsRefresh;
        public static int ContentKey;
        public static bool IsNewActivation;
        public static bool IsLogin;
        public static string activation_key = "";
        public static string device_key = "";
        public static string product_key = "";
        public static string LastTimeStamp;
        public static bool IsLastTimeStamp = false;
        public static bool IsFirstPlay = false;
        public static long initialWatchTime = 0;
        /// <summary>
        /// An unassigned DateTime reads DateTime.MinValue, so FirstTimeStamp compares earlier than
        /// any real time until it is set.
        /// </summary>
        public static DateTime FirstTimeStamp;
        public static string TagTimeStamp1;
        public static string TagTimeStamp;
        public static int ChatStyle;
        public static bool ChatForPublisher = false;
        public static int ModuleId;

        public static bool IsModuleAvailable = false;
        public static bool IsDashPlay = false;
        public static bool IsSignUrl = false;
        public static string SignUrl;
        public static int ProductIdforLive;
        public static int ExamAttemptCount;
        /// <summary>
        /// InitHls stays null until assigned, so no member may be read from it before then.
        /// </summary>
        public static M3U8PlayDetails InitHls;

        public static bool Success = false;

        /// <summary>
        /// True while a playback step is under way; the live players open no chat meanwhile.
        /// </summary>
        public static bool IsBusy;
        public static string ErrorPlayer = "The live class could not be played.";
        public static string ErrorOk = "OK";
    }
}
