/*
 * Shows a theory exam report for one product and content item and lets the user open two PDFs for
 * it. FreshMvvm passes an ActiveProductAndContent to Init, which starts GetDataAsync without
 * awaiting it. GetDataAsync asks the exam service for the exam, checks each attempt's status and,
 * when allowed, fills Questions from the first attempt. The ModelAnswerPaper and SubmittedPaper
 * commands each download a file into local application data and hand the path to the platform PDF
 * viewer. The submitted-paper path reads TheoryExams, so it only finds a sheet after the data load
 * has assigned that property.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.PageModels;
using ObroZa.Services.Exam;
using ObroZa.Services.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace ObroZa.PageModels
{
    /// <summary>
    /// Bindable page model whose properties raise change notifications only when a new value
    /// differs, by object.Equals, from the stored one.
    /// </summary>
    public class ShowTheoryExamReportPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Supplies the access token that is sent with both exam service calls.
        /// </summary>
        private readonly ISettingsService settingsService;
        private readonly ITheoryExamService theoryExamService;


        private ActiveTheoryExamDetais _activeExamDetails;
        public ActiveTheoryExamDetais activeExamDetails
        {
            get { return _activeExamDetails; }
            set
            {
                if (object.Equals(_activeExamDetails, value)) return;
                _activeExamDetails = value;
                RaisePropertyChanged(nameof(activeExamDetails));
            }
        }

        private ActiveProductAndContent _activeProductAndContent;
        /// <summary>
        /// Set by Init and read by the data load and the model answer command; the data load also
        /// sets IsExamCompleted on its ActiveContent.
        /// </summary>
        public ActiveProductAndContent activeProductAndContent
        {
            get { return _activeProductAndContent; }
            set
            {
                if (object.Equals(_activeProductAndContent, value)) return;
                _activeProductAndContent = value;
                RaisePropertyChanged(nameof(activeProductAndContent));
            }
        }

        private TExams _theoryExams;
        /// <summary>
        /// Holds the AddExamResponse result; its first attempt supplies both the question list and
        /// the student sheet URL.
        /// </summary>
        public TExams TheoryExams
        {
            get { return _theoryExams; }
            set
            {
                if (object.Equals(_theoryExams, value)) return;
                _theoryExams = value;
                RaisePropertyChanged(nameof(TheoryExams));
            }
        }

        private List<TExams> _theoryExamsList;
        /// <summary>
        /// Filled from GetTheoryExam using the same content and product ids as the request.
        /// </summary>
        public List<TExams> TheoryExamsList
        {
            get { return _theoryExamsList; }
            set
            {
                if (object.Equals(TheoryExamsList, value)) return;
                _theoryExamsList = value;
                RaisePropertyChanged(nameof(TheoryExamsList));
            }
        }

        private List<ExamAttemptQuestion> _questions;
        /// <summary>
        /// Taken from the first attempt, with each item's Index renumbered from 1 during the load.
        /// </summary>
        public List<ExamAttemptQuestion> Questions
        {
            get { return _questions; }
            set
            {
                if (object.Equals(Questions, value)) return;
                _questions = value;
                RaisePropertyChanged(nameof(Questions));
            }
        }
        private List<TheoryExams> _theoryExams1;
        public List<TheoryExams> TheoryExams1
        {
            get { return _theoryExams1; }
            set
            {
                if (object.Equals(TheoryExams1, value)) return;
                _theoryExams1 = value;
                base.RaisePropertyChanged("TheoryExams1");
                RaisePropertyChanged(nameof(TheoryExams1));
            }
        }



        /// <summary>
        /// Only stores the two services; no data is requested until Init runs.
        /// </summary>
        public ShowTheoryExamReportPageModel(ISettingsService settingsService, ITheoryExamService theoryExamService)
        {
            this.settingsService = settingsService;
            this.theoryExamService = theoryExamService;
        }

        /// <summary>
        /// With null initData nothing loads and base.Init is not called; any other type than
        /// ActiveProductAndContent makes the cast throw.
        /// </summary>
        public override void Init(object initData)
        {

            if (initData != null)
            {
                base.Init(initData);
                activeProductAndContent = (ActiveProductAndContent)initData;
                // The call is not awaited, so Init returns before any data or alert arrives.
                GetDataAsync(activeProductAndContent);
            }

        }
        /// <summary>
        /// Loads the exam and decides what the report shows; every outcome ends in either a filled
        /// Questions list or an alert.
        /// </summary>
        private async void GetDataAsync(ActiveProductAndContent activeProductAndContent)
        {
            // The connection check comes before any service call, and the method stops after the
            // alert.
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(ResourceLanguage.TitleAskSubmitExam, ResourceLanguage.MsgAskSubmitExam, ResourceLanguage.BtnOk);
                return;
            }

            try
            {

                // Only ActivationId and ContentId carry values; every other field is sent as null,
                // zero or false.
                var gotoExamModel = new GotoexamRequest()
                {
                    ActivationId = (int)activeProductAndContent.ActiveProduct.Id,
                    ContentId = (int)activeProductAndContent.ActiveContent.Id,
                    CourseName = null,
                    DurationRemain = 0,
                    EndDate = null,
                    ExamAttemptId = 0,
                    ExamAttemptSectionId = 0,
                    ExamCode = null,
                    ExamSectionId = 0,
                    Instruction = null,
                    IsSectionTimeFinished = false,
                    MarksObtained = 0,
                    NextExamSectionId = 0,
                    ProductName = null,
                    SectionInstruction = null,
                    StartDate = null,
                    StudentDisplayName = null,
                    TenantName = null,
                    TotalMarks = 0,
                    TimeRemainInMins = 0,
                    TimeTaken = 0,
                    TotalTime = 0,
                };

                // Assigning TheoryExams here is what later lets the submitted-paper command find
                // the first attempt's sheet.
                TExams result = await theoryExamService.AddExamResponse(gotoExamModel, settingsService.AuthAccessToken);
                TheoryExams = result;
                // Note the argument order: token, then content id, then product id.
                TheoryExamsList = await theoryExamService.GetTheoryExam(settingsService.AuthAccessToken, (int)activeProductAndContent.ActiveContent.Id, (int)activeProductAndContent.ActiveProduct.Id);

                // Walks every attempt and stops at the first one that is neither CANCELLED nor
                // EXPIRED. Any such attempt ends the method before the questions are listed, so
                // questions appear only when every attempt is CANCELLED. A null ExamAttempt throws
                // here and the exception is reported to the user below.
                foreach (var item in TheoryExams.ExamAttempts)
                {
                    // EStatus is cast to the ExamState enum before each comparison.
                    if ((ExamAttempt.ExamState)item.EStatus == ExamAttempt.ExamState.CANCELLED)
                    {

                        if ((ExamAttempt.ExamState)item.EStatus == ExamAttempt.ExamState.CANCELLED)
                        {
                            // The flag lives on the shared ActiveContent object and nothing in
                            // this method clears it. With an empty attempt list the loop does
                            // nothing, so the outcome below depends on whatever value the flag
                            // already had.
                            activeProductAndContent.ActiveContent.IsExamCompleted = true;
                        }
                    }
                    else if ((ExamAttempt.ExamState)item.EStatus == ExamAttempt.ExamState.EXPIRED)
                    {
                        // Returning here leaves Questions unchanged from any earlier value.
                        await CoreMethods.DisplayAlert(ResourceLanguage.AlertExamExpired, ResourceLanguage.subjectYouExamCompleted, ResourceLanguage.BtnOk);

                        return;

                    }
                    else
                    {
                        await CoreMethods.DisplayAlert(ResourceLanguage.AlertExam, ResourceLanguage.AnswerPaperSubmited, ResourceLanguage.BtnOk);
                        return;

                    }
                }
                // The flag is false only when no attempt set it and it was not already true, for
                // example with an empty attempt list.
                if (activeProductAndContent.ActiveContent.IsExamCompleted)
                {
                    // The questions always come from the first attempt, whatever its status. An
                    // empty attempt list throws here and is reported by the catch below.
                    Questions = TheoryExams.ExamAttempts[0].ExamAttemptQuestions;
                    // Three questions get Index values 1, 2 and 3, in list order.
                    for (int i = 0; i < Questions.Count; i++)
                    {
                        Questions[i].Index = i + 1;
                    }
                    await Task.Delay(500);
                }
                else
                {
                    await CoreMethods.DisplayAlert(ResourceLanguage.titleyoucompletedexam, ResourceLanguage.msgstatusviewmodelanswerpaper, ResourceLanguage.BtnOk);
                    return;
                }

            }
            catch (Exception E)
            {
                // Covers failures from both service calls and from the indexing above, showing the
                // exception message after the Error text.
                await CoreMethods.DisplayAlert(ResourceLanguage.AlertExam, ResourceLanguage.Error + E.Message, ResourceLanguage.BtnOk);
            }


        }

        public Command ModelAnswerPaper
        {
            // Each read of the property builds a new Command that starts ModelAnswerPaperExamAsync
            // without awaiting it.
            get { return new Command(() => ModelAnswerPaperExamAsync()); }
        }

        /// <summary>
        /// Downloads the content's model answer file and opens it, or shows an alert when offline,
        /// when there is no URL, or when the download fails.
        /// </summary>
        private async void ModelAnswerPaperExamAsync()
        {


            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {

                await CoreMethods.DisplayAlert(ResourceLanguage.AlertNoConnectivityTitle, ResourceLanguage.AlertYouNeedAnActiveInternetConnectionToViewModelAnswerPaper, ResourceLanguage.BtnOk);

                return;

            }

            // This read is outside the try, so activeProductAndContent must already have been set
            // by Init.
            string fileUrl = activeProductAndContent.ActiveContent.ExamModelAnswerFile;

            if (!string.IsNullOrEmpty(fileUrl))
            {
                try
                {
                    WebClient c = new WebClient();
                    Uri uri = new Uri(fileUrl);
                    // LocalPath drops the query string, so a URL ending in /files/answer.pdf?v=2
                    // gives the file name answer.pdf.
                    string fileName = Path.GetFileName(uri.LocalPath);
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string localPath = Path.Combine(folder, fileName);
                    // The download is awaited, so the calling thread is not blocked while the file
                    // is written. An existing file with the same name is replaced.
                    await c.DownloadFileTaskAsync(uri, localPath);
                    // Runs only after the download has finished, so the viewer gets a complete
                    // file.
                    DependencyService.Get<IPdfService>().OpenPdfViewer(localPath);
                }
                catch (Exception e)
                {
                    // Also catches a malformed URL, because new Uri throws inside the try.
                    await CoreMethods.DisplayAlert(ResourceLanguage.TitleDownloadFailed, ResourceLanguage.Error + e.Message, ResourceLanguage.BtnOk);

                    return;
                }
            }
            else
            {
                // Reached when the content has a null or empty model answer URL.
                await CoreMethods.DisplayAlert(ResourceLanguage.ModelAnswerpaperDialogmessageTitle, ResourceLanguage.ModelAnswerpaperDialogmessageformessage, ResourceLanguage.BtnOk);
                return;
            }


        }
        public Command SubmittedPaper
        {
            get { return new Command(() => SubmittedPaperExamAsync()); }
        }

        /// <summary>
        /// Checks the connection, then awaits ShowExamSubmittedPaper, which makes the same check
        /// again.
        /// </summary>
        private async void SubmittedPaperExamAsync()
        {

            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {

                await CoreMethods.DisplayAlert(ResourceLanguage.AlertNoConnectivityTitle, ResourceLanguage.AlertYouNeedAnActiveInternetConnectionToViewSubmittedAnswerPaper, ResourceLanguage.BtnOk);

                return;

            }

            await ShowExamSubmittedPaper();

        }

        /// <summary>
        /// Downloads the first attempt's student sheet and opens it in the PDF viewer.
        /// </summary>
        private async Task ShowExamSubmittedPaper()
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(ResourceLanguage.AlertNoConnectivityTitle, ResourceLanguage.AlertYouNeedAnActiveInternetConnectionToViewSubmittedAnswerPaper, ResourceLanguage.BtnOk);
                return;
            }

            // Null-conditional access yields null when the data has not loaded, the load failed
            // before TheoryExams was set, or there are no attempts, and each of those cases leads
            // to the dialog below.
            ExamAttempt examAttempt = TheoryExams?.ExamAttempts?.FirstOrDefault();

            if (examAttempt?.StudentSheet != null)
            {
                string fileUrl = examAttempt.StudentSheet;
                // Uses a fixed file name, so each download overwrites the previous submitted
                // paper.
                string localPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SubmittedPaper.pdf");

                try
                {
                    WebClient c = new WebClient();
                    // The URI is built inside the try, so a malformed URL also ends in the
                    // download-failed alert.
                    await c.DownloadFileTaskAsync(new Uri(fileUrl), localPath);
                    DependencyService.Get<IPdfService>().OpenPdfViewer(localPath);
                }
                catch (Exception)
                {
                    // Unlike the model answer path, this alert shows a fixed message and drops the
                    // exception details.
                    await CoreMethods.DisplayAlert(ResourceLanguage.TitleDownloadFailed, ResourceLanguage.MsgDownloadFailed, ResourceLanguage.BtnOk);
                }
            }
            else
            {
                await CoreMethods.DisplayAlert(ResourceLanguage.SubmittedPaperDialogmessageTitle, ResourceLanguage.SubmittedPaperDialogmessageformessage, ResourceLanguage.BtnOk);
            }
        }

    }
}
