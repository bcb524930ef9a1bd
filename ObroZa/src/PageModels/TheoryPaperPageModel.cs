/*
 * Drives a theory-exam paper screen. Init receives the selected product and content, registers an
 * exam attempt through the theory exam service and loads the related exam list. Commands then
 * download question, model answer or submitted papers and open them as PDFs, copy their URLs, open
 * the report, or move to the exam page for uploading. Shared state lives in
 * activeProductAndContent and TheoryExams, and the view's boolean flags are recomputed from those
 * two and notified from their setters. Commands that read TheoryExams expect LoadData to have
 * filled it first, and most commands check internet access before doing anything.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Models;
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
    /// A FreshMvvm page model whose bindable properties notify the view only when a value really
    /// changes.
    /// </summary>
    public class TheoryPaperPageModel : FreshBasePageModel
    {
        private ActiveProductAndContent _activeProductAndContent;

        /// <summary>
        /// Besides its own change, the setter notifies IsModelAnswerPaperFile and
        /// IsExamQuestionPaperFile, because both read ActiveContent. Without that, bound visibility
        /// would keep the values from the previous content. Assigning an equal value (by
        /// Object.Equals) raises nothing.
        /// </summary>
        public ActiveProductAndContent activeProductAndContent
        {
            get { return _activeProductAndContent; }
            set 
            {
                if (Object.Equals(_activeProductAndContent, value))
                {
                    return;
                }
                _activeProductAndContent = value;
                RaisePropertyChanged(nameof(activeProductAndContent));
                RaisePropertyChanged(nameof(IsModelAnswerPaperFile));
                RaisePropertyChanged(nameof(IsExamQuestionPaperFile));
            }
        }

        private ExamAttemptList _examAttemptList;

        public ExamAttemptList examAttemptList
        {
            get { return _examAttemptList; }
            set 
            {
                if (Object.Equals(_examAttemptList, value))
                {
                    return;
                }
                _examAttemptList = value;
                RaisePropertyChanged(nameof(examAttemptList));
            }
        }

        public bool IsModelAnswerPaperFile
        {
            get
            {
                // True only for a non-null, non-empty model answer URL. Reading this before Init
                // has set activeProductAndContent throws, because the chain has no null checks.
                if (!string.IsNullOrEmpty(activeProductAndContent.ActiveContent.ExamModelAnswerFile) == true)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsExamQuestionPaperFile
        {
            get
            {
                // Same rule as IsModelAnswerPaperFile, applied to the question paper URL.
                if (!string.IsNullOrEmpty(activeProductAndContent.ActiveContent.ExamQuestionPaperFile) == true)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsSubmittedPaperFile
        {
            get
            {
                var examAttempt1 = TheoryExams;
                // The null-conditionals turn a null TheoryExams or a null first attempt into a
                // null URL. So before LoadData finishes, this flag reads false.
                var SubmittedUrl = examAttempt1?.ExamAttempts[0]?.StudentSheet;

                if (!string.IsNullOrEmpty(SubmittedUrl) == true)
                { return true; }
                return false;
            }
        }

        public bool IsUploadPaper
        {
            get
            {
                var examAttempt1 = TheoryExams;
                var SubmittedUrl = examAttempt1?.ExamAttempts[0]?.StudentSheet;
                
                // The inverse of IsSubmittedPaperFile. It is true while the first attempt has no
                // student sheet URL, including before TheoryExams is loaded, so uploading stays
                // offered until a sheet is recorded.
                if (string.IsNullOrEmpty(SubmittedUrl) == true)
                { return true; }
                else
                {
                    return false;
                }
            }
        }

        int _Examstatus;

        public int Examstatus
        {
            get { return _Examstatus; }
            set 
            {
                if (_Examstatus==value)
                {
                    return;
                }
                _Examstatus = value;
                RaisePropertyChanged(nameof(Examstatus));  
            }
        }
        double _TotalMarksObtained;

        public double TotalMarksObtained
        {
            get { return _TotalMarksObtained; }
            set 
            {
                if (_TotalMarksObtained==value)
                {
                    return;
                }
                _TotalMarksObtained = value;
                RaisePropertyChanged(nameof(TotalMarksObtained));    
            }
        }
        string _pathforFile;

        public string pathforFile
        {
            get { return _pathforFile; }
            set 
            {
                // string.Equals compares ordinally, so only a change of text raises a
                // notification; null to null counts as equal.
                if (string.Equals(_pathforFile, value))
                {
                    return;
                }
                _pathforFile = value;
                RaisePropertyChanged(nameof(pathforFile));  
            }
        }

       
        TExams _TheoryExams;

        public TExams TheoryExams
        {
            get { return _TheoryExams; }
            set 
            {
                if (Object.Equals(_TheoryExams, value))
                {
                    return;
                }
                // Both submission flags are derived from TheoryExams' first attempt, so they are
                // re-notified here whenever a new exam object is assigned.
                _TheoryExams = value;
                RaisePropertyChanged(nameof(TheoryExams));
                RaisePropertyChanged(nameof(IsSubmittedPaperFile));
                RaisePropertyChanged(nameof(IsUploadPaper));
            }
        }

        List<TExams> _TheoryExamsList;

        public List<TExams> TheoryExamsList
        {
            get { return _TheoryExamsList; }
            set 
            {
                if (Object.Equals(TheoryExamsList, value))
                {
                    return;
                }
                _TheoryExamsList = value;
                RaisePropertyChanged(nameof(TheoryExamsList));   
            }
        }

        List<ExamAttemptQuestion> _Questions;

        public List<ExamAttemptQuestion> Questions
        {
            get { return _Questions; }
            set 
            {
                if (Object.Equals(Questions, value))
                {
                    return;
                }
                _Questions = value;
                RaisePropertyChanged(nameof(Questions));  
            }
        }

        List<TheoryExams> _TheoryExams1;

        public List<TheoryExams> TheoryExams1
        {
            get { return _TheoryExams1; }
            set 
            {
                if (Object.Equals(TheoryExams1, value))
                {
                    return;
                }
                _TheoryExams1 = value;
                base.RaisePropertyChanged("TheoryExam");
                RaisePropertyChanged(nameof(TheoryExams1));
            }
        }
        readonly ISettingsService settingsService;
        readonly ITheoryExamService theoryExamService;
        /// <summary>
        /// The services are kept for LoadData, LoadPaper and the submitted-paper copy command.
        /// settingsService supplies the access token for every service call.
        /// </summary>
        public TheoryPaperPageModel(ISettingsService settingsService, ITheoryExamService theoryExamService)
        {
            this.settingsService = settingsService;
            this.theoryExamService = theoryExamService;
        }

        public override void Init(object initData)
        {
              
            // A null initData skips base.Init and all loading, leaving activeProductAndContent
            // null. Any other object is cast directly, so a different type throws
            // InvalidCastException.
            if (initData != null)
            {
                base.Init(initData);
                activeProductAndContent = (ActiveProductAndContent)initData;
                // LoadData is async void, so Init returns before the service calls finish, and
                // TheoryExams fills in later through its setter.
                LoadData(activeProductAndContent);
            }
        }

        /// <summary>
        /// The expression-bodied property builds a new Command each time it is read. Downloads the
        /// question paper and hands the local copy to the platform PDF viewer.
        /// </summary>
        public Command QuestionPaper => new Command(async () =>
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(Constant.NoNetworkErrorTitleAlert, Constant.NoNetworkErrorMsgAlert, "OK");
                return;
            }

            // The URL comes straight from the active content. A null or empty value shows an alert
            // and skips the download.
            var downloadUrl = activeProductAndContent.ActiveContent.ExamQuestionPaperFile;
            if (string.IsNullOrEmpty(downloadUrl))
            {
                await CoreMethods.DisplayAlert(Constant.Oops, "Question Paper Not Found", "OK");
                return;
            }

            try
            {
                // The download is awaited, so the calling thread is not blocked while the file
                // is written.
                WebClient client = new WebClient();
                // A relative or malformed URL makes the Uri constructor throw. The catch below
                // reports that with the exception message.
                Uri uri = new Uri(downloadUrl);
                // The file name is the last segment of the URL path: a path ending in
                // /papers/q1.pdf gives q1.pdf, saved directly in LocalApplicationData. A later
                // download with the same name overwrites it.
                string fileName = Path.GetFileName(uri.LocalPath);
                string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string filePath = Path.Combine(folderpath, fileName);
                await client.DownloadFileTaskAsync(uri, filePath);
                DependencyService.Get<IPdfService>().OpenPdfViewer(filePath);
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Oops!", "Unable to open the question paper. " + ex.Message, "OK");
            }
        });

        public Command CopyQuestionPaperDownloadUrlCommand => new Command(async () =>
        {
            // With no URL the tap does nothing, and no alert is shown.
            if (!string.IsNullOrEmpty(activeProductAndContent.ActiveContent.ExamQuestionPaperFile))
            {
                DependencyService.Get<IDeviceService>().CopyTextToClipboard(activeProductAndContent.ActiveContent.ExamQuestionPaperFile);
                await CoreMethods.DisplayAlert("Download Url", string.Format("Download url {0} is copied to clipboard", activeProductAndContent.ActiveContent.ExamQuestionPaperFile), "OK");
            }
        });

        public Command ModelAnswerPaper => new Command(async () =>
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(Constant.NoNetworkErrorTitleAlert, Constant.NoNetworkErrorMsgAlert, "OK");
                return;
            }

            // Same download-and-open flow as QuestionPaper, using the model answer URL. Both
            // papers share one folder, so equal file names overwrite each other.
            var downloadUrl = activeProductAndContent.ActiveContent.ExamModelAnswerFile;
            if (string.IsNullOrEmpty(downloadUrl))
            {
                await CoreMethods.DisplayAlert("Oops!", "Question Paper Not Found Please Try Again", "OK");
                return;
            }

            try
            {
                WebClient client = new WebClient();
                Uri uri = new Uri(downloadUrl);
                string fileName = Path.GetFileName(uri.LocalPath);
                string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string filePath = Path.Combine(folderpath, fileName);
                await client.DownloadFileTaskAsync(uri, filePath);
                DependencyService.Get<IPdfService>().OpenPdfViewer(filePath);
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Oops!", "Unable to open the model answer paper. " + ex.Message, "OK");
            }
        });

        public Command CopyModelAnswerPaperDownloadUrlCommand => new Command(async () =>
        {
            // Copies the model answer URL and confirms it in an alert. An empty URL leaves the
            // clipboard untouched.
            if (!string.IsNullOrEmpty(activeProductAndContent.ActiveContent.ExamModelAnswerFile))
            {
                DependencyService.Get<IDeviceService>().CopyTextToClipboard(activeProductAndContent.ActiveContent.ExamModelAnswerFile);
                await CoreMethods.DisplayAlert("Download Url", string.Format("Download url {0} is copied to clipboard", activeProductAndContent.ActiveContent.ExamModelAnswerFile), "OK");
            }
        }
        );


        public Command Cancel => new Command(async () =>
        {
            // Pops this page with the same modal and animate flags used when the other pages are
            // pushed here.
            await CoreMethods.PopPageModel(true, true);
        });

        public Command Report => new Command(async () =>
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(Constant.NoNetworkErrorTitleAlert, Constant.NoNetworkErrorMsgAlert, "OK");
                return;
            }

            // FirstOrDefault yields null for an empty attempt list, which leads to the not-found
            // alert. A null TheoryExams, as before LoadData completes, throws instead.
            var examList= TheoryExams.ExamAttempts.FirstOrDefault();
            if (examList == null)
            {
                await CoreMethods.DisplayAlert("Oops!", "Report Not Found Please Try Again", "OK");
                return;
            }
            // The report page receives the whole product and content pair, not the attempt found
            // above. That attempt only gates navigation.
            await CoreMethods.PushPageModel<ShowTheoryExamReportPageModel>(activeProductAndContent, true, true);
        }); 

        public Command UploadPaperCommand => new Command(async() =>
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(Constant.NoNetworkErrorTitleAlert, Constant.NoNetworkErrorMsgAlert, "OK");
                return;
            }

            try
            {
                // Only the first attempt returned by the service is considered for upload.
                var examList = TheoryExams.ExamAttempts.FirstOrDefault();

                // A null StudentSheet is taken to mean nothing has been submitted. Any non-null
                // value, even an empty string, shows the already-submitted alert.
                if (examList.StudentSheet == null)
                {
                       // The content, the product and the first attempt are bundled as
                       // ExamPageModel's init data, so the exam page knows which attempt it is
                       // working on.
                       var data = new Models.ActiveTheoryExamDetais
                        {
                            ActiveContent = activeProductAndContent.ActiveContent,
                            ActiveProduct = activeProductAndContent.ActiveProduct,
                              theoryexam = examList
                        };


                        await CoreMethods.PushPageModel<ExamPageModel>(data, true, true);
                    
                }
                else
                {
                    await CoreMethods.DisplayAlert("Oops!", "Exam Already Submitted.", "OK");
                    return;
                }
            }
            catch(Exception ex)
            {

            }
        });

        public Command SubmittedPaper => new Command(async () =>
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(Constant.NoNetworkErrorTitleAlert, Constant.NoNetworkErrorMsgAlert, "OK");
                return;
            }

            // LoadPaper repeats the connectivity check itself, so it also works when called from
            // elsewhere.
            await LoadPaper();
        });

        public Command CopySubmittedPaperDownloadUrlCommand => new Command(async () =>
        {
            var examAttempt = TheoryExams.ExamAttempts.FirstOrDefault();
            // The uploaded file is fetched from the service on every tap instead of reading the
            // cached StudentSheet; a null attempt throws here.
            var uploadedFile = await theoryExamService.RetriveUploadedFile(settingsService.AuthAccessToken, examAttempt.Id);
            // When the service reports no sheet, the tap ends silently without an alert.
            if (uploadedFile.StudentSheet != null)
            {
                DependencyService.Get<IDeviceService>().CopyTextToClipboard(uploadedFile.StudentSheet);
                await CoreMethods.DisplayAlert("Download Url", string.Format("Download url {0} is copied to clipboard", uploadedFile.StudentSheet), "OK");
            }
        });

        /// <summary>
        /// Registers or resumes an exam attempt for the active content, then loads the theory exams
        /// for the same content and activation.
        /// </summary>
        async void LoadData(ActiveProductAndContent activeProductAndContent)
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(Constant.NoNetworkErrorTitleAlert, Constant.NoNetworkErrorMsgAlert, "OK");
                return;
            }

            try
            {
                // Only ActivationId and ContentId carry data; every other field of the request is
                // zero, false or null.
                GotoexamRequest addexamResponse = new GotoexamRequest()
                {
                    ActivationId = activeProductAndContent.ActiveProduct.Id,
                    ContentId = activeProductAndContent.ActiveContent.Id.Value,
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
                    TotalTime = 0
                };

                // TheoryExams is set first, which re-notifies the submission flags. If this call
                // throws, GetTheoryExam is never reached.
                TheoryExams = await theoryExamService.AddExamResponse(addexamResponse, settingsService.AuthAccessToken);
                TheoryExamsList = await theoryExamService.GetTheoryExam(settingsService.AuthAccessToken,activeProductAndContent.ActiveContent.Id.Value,activeProductAndContent.ActiveProduct.Id);
               
            }
            catch { }
        }

        /// <summary>
        /// Fetches the current student sheet URL for the first attempt, downloads the file into its
        /// own subfolder and opens it in the PDF viewer.
        /// </summary>
        async Task LoadPaper()
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert(Constant.NoNetworkErrorTitleAlert, Constant.NoNetworkErrorMsgAlert, "OK");
                return;
            }

            // An empty attempt list yields null here, and reading examAttempt.Id then throws out
            // of this method.
            var examAttempt = TheoryExams.ExamAttempts.FirstOrDefault();
            var uploadedFile = await theoryExamService.RetriveUploadedFile(settingsService.AuthAccessToken, examAttempt.Id);
            var submittedUrl = uploadedFile.StudentSheet;
            // Only a null URL stops here. Any other string goes on to the Uri constructor below.
            if (submittedUrl == null)
            {
                await CoreMethods.DisplayAlert("Oops!", "Download url is not available", "OK");
                return;
            }
            WebClient client = new WebClient();

            // The paper is saved in this folder under the file name taken from the URL.
            string folderpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SubmittedPapers");
            // The name is taken from the URL path, so resubmitting a file with the same name
            // replaces the earlier local copy.
            string fileName = Path.GetFileName(new Uri(submittedUrl).LocalPath);
            string filePath = Path.Combine(folderpath, fileName);
            try
            {
                // CreateDirectory does nothing when the folder already exists. It has to run first
                // because the download does not create missing folders.
                Directory.CreateDirectory(folderpath);
                await client.DownloadFileTaskAsync(new Uri(submittedUrl), filePath);
                DependencyService.Get<IPdfService>().OpenPdfViewer(filePath);
            }
            catch (Exception e)
            {
                // Download failures and viewer failures both end in this single alert, and the
                // exception detail is not shown.
                await CoreMethods.DisplayAlert("Oops", "Submitted Paper Not Found", "Ok");
            }
        }
    }
}
