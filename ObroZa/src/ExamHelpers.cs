using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroZa
{
    /// <summary>
    /// Texts of the theory paper screen's alerts.
    /// </summary>
    public static class Constant
    {
        public const string NoNetworkErrorTitleAlert = "No internet", NoNetworkErrorMsgAlert = "Kindly check your internet connection.",
            Oops = "Oops!";
    }

    /// <summary>
    /// Texts of the theory exam report's alerts, as the app's resource tables name them.
    /// </summary>
    public static class ResourceLanguage
    {
        public const string BtnOk = "OK", Error = "Error: ",
            TitleAskSubmitExam = "No internet", MsgAskSubmitExam = "The exam report needs an internet connection.",
            AlertExamExpired = "Exam expired", subjectYouExamCompleted = "The time of this exam is over.",
            AlertExam = "Exam", AnswerPaperSubmited = "Your answer paper is submitted; the report follows once it is checked.",
            titleyoucompletedexam = "Exam not completed", msgstatusviewmodelanswerpaper = "The model answer paper is shown once the exam is completed.",
            AlertNoConnectivityTitle = "No internet",
            AlertYouNeedAnActiveInternetConnectionToViewModelAnswerPaper = "You need an active internet connection to view the model answer paper.",
            AlertYouNeedAnActiveInternetConnectionToViewSubmittedAnswerPaper = "You need an active internet connection to view the submitted answer paper.",
            TitleDownloadFailed = "Download failed", MsgDownloadFailed = "The paper could not be downloaded.",
            ModelAnswerpaperDialogmessageTitle = "Model answer paper", ModelAnswerpaperDialogmessageformessage = "This exam has no model answer paper.",
            SubmittedPaperDialogmessageTitle = "Submitted paper", SubmittedPaperDialogmessageformessage = "No answer paper is submitted for this exam.";
    }

    public static partial class AppSettings
    {
        /// <summary>
        /// Where an answer sheet is posted (multipart, field "file"); the reply names the temporary file that the
        /// exam attempt is then updated with.
        /// </summary>
        public static string TheoryexaminationUploadingurl => GlobalSetting.BaseUrl + "File/TemporaryUpload";
    }
}

namespace ObroZa.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The first element of each key, in the order of the source.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            return source.Where(e => seen.Add(key(e)));
        }
    }
}
