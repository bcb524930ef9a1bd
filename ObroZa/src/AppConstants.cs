/*
 * Gathers the app's fixed strings: relative paths in Controller/Action form, the local database
 * path, two web pages and alert texts. No base address is stored here; each one is read from
 * GlobalSetting.BaseUrl. Apart from the computed properties, every member is a public static field
 * that is neither const nor readonly. Any code may therefore reassign one at run time, and all
 * later readers see the new value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;

namespace ObroZa
{
    public class AppConstants
    {
        /// <summary>
        /// Every base address is GlobalSetting.BaseUrl, read at each call, so one setting points
        /// all services at their server.
        /// </summary>
        public static string BaseUrl => GlobalSetting.BaseUrl;
        /// <summary>
        /// Another alias of the same setting, like AppURL_Production below. Despite that name, both
        /// return whatever GlobalSetting.BaseUrl holds at the moment of the read, so reassigning
        /// the setting changes them too.
        /// </summary>
        public static string BaseApiUrl => GlobalSetting.BaseUrl;
        public static string AppURL_Production => GlobalSetting.BaseUrl;
        /// <summary>
        /// A nested static class whose lower-case baseUrl is yet another alias of
        /// GlobalSetting.BaseUrl, read at each access.
        /// </summary>
        public static class Constant
        {
            public static string baseUrl => GlobalSetting.BaseUrl;
        }

        /// <summary>
        /// The LiteDB file of the product service's module and content cache, in the app-data folder.
        /// </summary>
        public static string DatabasePath => Path.Combine(FileSystem.AppDataDirectory, "obroza.db");
        /// <summary>
        /// These paths carry no leading slash, while the default base address ends with one.
        /// Joining the two by plain concatenation therefore leaves exactly one slash between them.
        /// </summary>
        public static string GetSerialKeyDetailsV2 = "ActivationDetail/GetSerialKeyDetailsV2";
        /// <summary>
        /// Same text as OKMessage and InitialData.ErrorOk, but each is a separate field, so
        /// changing one leaves the others as they are.
        /// </summary>
        public static string Ok = "OK";

        public static string Account_GetUserData_Url = "User/GetUser";

        public static string Account_Register_Url = "Client/Clientregister";

        public static string Account_GenerateToken_Url = "Client/ClientToken";

        public static string Account_ForgotPassword_Url = "User/ForgotPassword";

        public static string Acount_ChangePassword_Url = "User/ChangePassword";

        public static string Account_ValidateEmail_Url = "Client/ValidateClientEmail";

        public static string Account_ValidateMobile_Url = "Client/ValidateClientMobileNo";

        public static string Account_RegisterSerialKey_Url = "ActivationDetail/RegisterSerialKey";

        public static string Account_DeRegisterSerialKey_Url = "ActivationDetail/DeregisterSerialKey";

        public static string Account_VersionDetails_Url = "Version/List";

        public static string Account_VerificationCode_Url = "HomeData/GetCityCountryList";

        public static string Product_ActivationList_Url = "Product/ActivationList";

        public static string Product_Retrieve_Url = "Product/Retrieve";

        public static string ExamAttempt_List_Url = "ExamAttempt/List";

        public static string ExamAttempt_Update_Url = "ExamAttempt/Update";

        public static string ExamAttempt_Retrieve_Url = "ExamAttempt/Retrieve";

        public static string ExamAttempt_ChangeStatus_Url = "ExamAttempt/ChangeStatusAndQuestionNo";

        public static string TheoryExam_Url = "TheoryExam/List";

        public static string S3_Url = "Content/Service";

        public static string S3_List_Url = "Content/List";

        public static string Activation_DetailList_Url = "ActivationDetail/List";

        public static string Activation_List_Url = "Activation/List";

        public static string Activationlog_Create_Url = "Activationlog/Create";

        public static string Activationlog_Retrieve_Url = "Activationlog/Retrieve";

        public static string Analytics_AnalyticsDataByActivationId = "Analytics/ActivationDetail";

        public static string AnalyticsLog_Url = "Analytics/AnalyticsLogGenerate";
        public static string AnalyticsDetails_Url = "Analytics/AnalyticsDetailsGenerate";

        public static string Content_PublisherStreamStatus_Url = "Content/PublisherStreamStatus";

        public static string Content_PlayToken_Url = "Content/GetPlayToken";

        public static string ContentQuery_Url = "Content/ContentQuery";

        public static string ContentTags_Create_Url = "ContentTag/Create";

        public static string ContentTags_List_Url = "ContentTag/List";

        public static string ConfUserLog_Url = "ConfUserLog/Create";

        public static string ConfUserLog_Update_Url = "ConfUserLog/Update";

        /// <summary>
        /// Holds its own name as text rather than a Controller/Action path like its neighbours.
        /// </summary>
        public static string file_m3u8_Url = "file_m3u8_Url";

        public static string UpdateCourseCompletionPercentage = "Content/UpdateCourseCompletionPercentage";

        public static string WithinDeviceCreateCall1 = "WithinDevices/CreateCall1";
        public static string WithinDevicesList = "WithinDevices/List";
        public static string WithinDeviceUpdateCall1 = "WithinDevices/UpdateCall1";

        public static string GetStudentUnblockData = "HomeData/GetStudentUnblockData";
        public static string UnablockAndRegisterSerialKey = "HomeData/UnablockAndRegisterSerialKey";
        public static string ActivateCouponCode = "ActivateCouponCode/Activate";
        public static string ActivateCouponCodeRetrieve = "ActivateCouponCode/Retrieve";

        /// <summary>
        /// The privacy policy and the terms that the shop's register page links to; the terms address
        /// takes the index as its page.
        /// </summary>
        public static string OpenLorviza_Privacy = "https://www.company.example/privacy-policy/";
        /// <summary>
        /// A composite format string: string.Format with OpenLorviza_Terms_Index puts "terms" in
        /// place of {0}, giving the page path terms under that site.
        /// </summary>
        public static string OpenLorviza_Terms = "https://www.app.example/{0}";
        public static string OpenLorviza_Terms_Index = "terms";

        /// <summary>
        /// Texts of the live players' alerts.
        /// </summary>
        public static string Alert = "Alert";
        public static string OKMessage = "OK";
        public static string ScreenRecording = "Screen recording";
        public static string ScreenRecordingIsNotAllowed = "The live class cannot be played while the screen may be recorded.";
        public static string TransmissionMessage = "The live class is not being broadcast now.";
    }
}
