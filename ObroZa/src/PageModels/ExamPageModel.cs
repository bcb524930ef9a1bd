/*
 * Lets a student upload, view, delete and complete the answer sheet for one theory exam attempt,
 * passed in through Init. PickAndUpload only picks a PDF, JPEG or PNG file. SubmitUpload then
 * checks connectivity, file size and the attempt's EStatus. It calls Upload, which posts the file
 * as multipart form data and stores the returned temporary name in Tempfile, and then sends that
 * name to the theory exam service as the StudentSheet. The commands all read activetheoryexam for
 * the attempt Id, ContentId, EStatus and activation Id, so Init has to have set it before any of
 * them runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Extensions;
using ObroZa.Models;
using ObroZa.Services;
using ObroZa.Services.Exam;
using ObroZa.Services.NewActivation;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using Serenity.Services;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class ExamPageModel : FreshMvvm.FreshBasePageModel
    {
        #region Private Members

        /// <summary>
        /// Taken from Barrel.Current in the constructor, only after the encryption key and
        /// application id have been set.
        /// </summary>
        private readonly MonkeyCache.IBarrel _barrel;
        private readonly ISettingsService _settingsService;        
        private readonly IProductActivationService _productActivationService;
        private readonly IProductService _productService;
        private readonly ITheoryExamService _theoryExamService;
        private ILocalDataService _localdataservice;
        private readonly IUploadService _uploadService;
        /// <summary>
        /// Backs IsRunning, which is true only while PickAndUpload is waiting for the platform
        /// picker.
        /// </summary>
        private bool _isrunning;
        private bool _selectedfile;
        /// <summary>
        /// Backs PickedFiles and holds the single file that the next upload sends.
        /// </summary>
        PickedFile pickedFile;
        /// <summary>
        /// Backs pickfiles; PickAndUpload keeps it free of entries with duplicate file paths.
        /// </summary>
        ObservableCollection<PickedFile> pickedfiles;
        /// <summary>
        /// Set true when picking starts, and set false after a successful upload, an oversize
        /// rejection or a redirect to viewing the stored sheet.
        /// </summary>
        private bool _IsActive;

        #endregion

        #region Properties

        /// <summary>
        /// Starts true and changes only when UploadupdateStatus reaches its success branch.
        /// </summary>
        private bool _iscompletevisible = true;

        public bool UploadComplete
        {
            get
            {
                return this._iscompletevisible;
            }
            set
            {
                // Each setter in this region returns early on an equal value, so bindings get no
                // redundant change notifications.
                if (this._iscompletevisible == value)
                    return;
                this._iscompletevisible = value;
                this.RaisePropertyChanged(nameof(UploadComplete));
            }
        }

        /// <summary>
        /// Holds one PickedFile; null means nothing is picked, and SubmitUpload reports that
        /// instead of uploading.
        /// </summary>
        public PickedFile PickedFiles
        {
            get { return pickedFile; }
            set
            {
                if (Object.Equals(pickedFile, value))
                    return;
                pickedFile = value;
                this.RaisePropertyChanged(nameof(PickedFiles));
            }
        }

        public bool SelectedFile
        {
            get
            {
                return _selectedfile;
            }
            set
            {
                if (_selectedfile == value)
                    return;
                _selectedfile = value;
                this.RaisePropertyChanged(nameof(SelectedFile));
            }
        }

        public bool IsRunning
        {
            get
            {
                return _isrunning;
            }
            set
            {
                if (_isrunning == value)
                    return;
                _isrunning = value;
                this.RaisePropertyChanged(nameof(IsRunning));
            }
        }

        public ObservableCollection<PickedFile> pickfiles
        {
            get { return pickedfiles; }
            set
            {
                if (Object.Equals(pickedfiles, value))
                    return;
                pickedfiles = value;
                this.RaisePropertyChanged(nameof(pickfiles));
                // Also notifies PickedFiles, so bindings on both properties refresh when
                // PickAndUpload swaps in the de-duplicated collection.
                this.RaisePropertyChanged(nameof(PickedFiles));
            }
        }

        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (_IsActive == value)
                    return;
                _IsActive = value;
                this.RaisePropertyChanged(nameof(IsActive));
            }
        }

        private ExamAttemptList _examAttemptList;

        public ExamAttemptList examAttemptList
        {
            get { return _examAttemptList; }
            set
            {
                if (Object.Equals(_examAttemptList, value))
                    return;
                _examAttemptList = value;
                this.RaisePropertyChanged(nameof(examAttemptList));
            }
        }

        private ActiveProductAndContent productAndContent;

        public ActiveProductAndContent activeProductAndContent
        {
            get { return productAndContent; }
            set
            {
                if (Object.Equals(productAndContent, value))
                    return;
                productAndContent = value;
                this.RaisePropertyChanged(nameof(activeProductAndContent));
            }
        }

        private ActiveTheoryExamDetais activetheoryexams;
        /// <summary>
        /// Assigned from Init's initData; every service call in this class takes its ids and status
        /// from here.
        /// </summary>
        public ActiveTheoryExamDetais activetheoryexam
        {
            get { return activetheoryexams; }
            set
            {
                if (Object.Equals(activetheoryexams, value))
                    return;
                activetheoryexams = value;
                this.RaisePropertyChanged(nameof(activeProductAndContent));
            }
        }

        private string _tempfile;
        /// <summary>
        /// The server-side temporary file name returned by Upload, later sent as StudentSheet in
        /// the update request.
        /// </summary>
        public string Tempfile
        {
            get
            {
                return _tempfile;
            }
            set
            {
                if (string.Equals(_tempfile, value, StringComparison.Ordinal))
                    return;
                _tempfile = value;
                this.RaisePropertyChanged(nameof(Tempfile));
            }
        }

        private List<Content> contentList;
        public List<Content> ContentList
        {
            get { return contentList; }
            set
            {
                if (Object.Equals(ContentList, value))
                    return;
                contentList = value;
                // Raising ShowPagerView alongside ContentList lets a property derived from the
                // list refresh with it.
                base.RaisePropertyChanged("ShowPagerView");
                this.RaisePropertyChanged(nameof(ContentList));
            }
        }

        private List<TheoryExams> theoryExams;
        public List<TheoryExams> TheoryExams
        {
            get { return theoryExams; }
            set
            {
                if (Object.Equals(TheoryExams, value))
                    return;
                theoryExams = value;
                base.RaisePropertyChanged("ShowPagerView");
                this.RaisePropertyChanged(nameof(TheoryExams));
            }
        }

        #endregion

        /// <summary>
        /// The MonkeyCache static settings are assigned before Barrel.Current is read, so the
        /// barrel is obtained with this key and application id. pickfiles is created here so that
        /// Clear and Add calls never meet a null collection.
        /// </summary>
        public ExamPageModel(ISettingsService settingsService,
            ILocalDataService localDataService, IProductActivationService productActivationService,
            IUploadService uploadService, ITheoryExamService theoryExamService, IProductService productService)
        {
            _settingsService = settingsService;

            _localdataservice = localDataService;
            MonkeyCache.LiteDB.Barrel.EncryptionKey = AppSettings.ApiKey;

            _productActivationService = productActivationService;

            _productService = productService;

            _theoryExamService = theoryExamService;

            _uploadService = uploadService;
           
            MonkeyCache.LiteDB.Barrel.ApplicationId = AppSettings.AppName;

            pickfiles = new ObservableCollection<PickedFile>();
            _barrel = MonkeyCache.LiteDB.Barrel.Current;

        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // A direct cast: initData of another type throws InvalidCastException, while null is
            // stored as is and only fails later when a command dereferences it.
            activetheoryexam = (ActiveTheoryExamDetais)initData;            
            IsRunning = false;            
        }

        #region Commands

        public Command UploadCommand
        {
            // Each read builds a new Command around SubmitUpload; the async lambda is not awaited
            // by Execute, so the caller returns before the upload ends.
            get { return new Command(async () => await SubmitUpload()); }
        }

        /// <summary>
        /// Returns the file length in bytes, or 0 when no file exists at the path, so a missing
        /// file passes the size check and fails later inside Upload's File.OpenRead.
        /// </summary>
        private long fileCheck(string filepath)
        {
            long length = 0;
            if (File.Exists(filepath))
            {
                FileInfo fi = new FileInfo(filepath);
                length = fi.Length;
            }
            return length;
        }

        /// <summary>
        /// Runs its checks in order: connectivity, then that a file is picked, then size, then
        /// EStatus. Only then does it upload the bytes and record the upload. Every alert returns
        /// to the page without throwing.
        /// </summary>
        private async Task SubmitUpload()
        {
            if (DependencyService.Get<IDeviceService>().HasInternetAccess() == false)
            {
                await CoreMethods.DisplayAlert("No Internet",
                    "Kindly Check your Internet Connection", "Ok");
                return;
            }
            
            if (PickedFiles == null)
            {
                await CoreMethods.DisplayAlert("File Not Selected", "Please select a file to upload", "Ok");
            }
            else
            {
                var filepath = PickedFiles.FilePath;
                long size = fileCheck(filepath);

                // The limit is 10 * 1024 * 1024 = 10,485,760 bytes; a file of exactly that size is
                // accepted, and one byte more clears the picked list.
                if (size > 10*1024*1024)
                {
                    await CoreMethods.DisplayAlert("10 MB Exceed", "Size of files should be less than or equal to 10MB",
                        "Ok");
                    pickfiles.Clear();
                    IsActive = false;
                }
                else
                {
                    try
                    {
                        // For EStatus 5, or 7 and above, no upload is sent: the stored sheet is
                        // downloaded and shown, and the picked list is cleared. For example,
                        // status 5 takes this branch, while status 4 falls through to the upload.
                        if (activetheoryexam.theoryexam.EStatus > 4 && activetheoryexam.theoryexam.EStatus != 6)
                        {
                            await RetriveUploadedFile();
                            pickfiles.Clear();
                            IsActive = false;
                            return;
                        }

                        // Status 6 refuses the upload but leaves the picked file and list in
                        // place.
                        if (activetheoryexam.theoryexam.EStatus == 6)
                        {
                            await CoreMethods.DisplayAlert("Upload Closed", "This paper can no longer be uploaded", "Ok");
                            return;
                        }

                        // Must finish before the update below, because it sets Tempfile, which
                        // becomes StudentSheet; if it throws, the catch shows the message and no
                        // update request is made.
                        await Upload();

                        // The attempt's current EStatus is sent back unchanged together with the
                        // new sheet name.
                        var updatefile = new UpdatefileUpload()
                        {
                            ActivationId = activetheoryexam.ActiveProduct.Id,
                            ContentId = activetheoryexam.theoryexam.ContentId,
                            EStatus = activetheoryexam.theoryexam.EStatus,
                            StudentSheet = Tempfile
                        };
                        var uploadfilestudent = await _theoryExamService.UpdateUploadedFile(_settingsService.AuthAccessToken, updatefile,
                            activetheoryexam.theoryexam.Id);

                        // A non-null EntityId counts as success; otherwise the service's
                        // Error.Details text is shown.
                        if (uploadfilestudent.EntityId != null)
                        {
                            await CoreMethods.DisplayAlert("Uploaded", "Your file is successfully uploaded", "Ok");
                            pickfiles.Clear();
                            IsActive = false;
                        }
                        else
                            await CoreMethods.DisplayAlert("Failed", uploadfilestudent.Error.Details, "ok");
                    }
                    catch (Exception rex)
                    {
                        // Covers failures from the file read, the HTTP post, JSON parsing and the
                        // service call alike, and shows only the exception message.
                        await CoreMethods.DisplayAlert("Failed", rex.Message, "Ok");
                    }
                }
            }
        }

        public Command UploadCompleteCommand
        {
            get { return new Command(async () => await UploadupdateStatus()); }
        }

        public Command CheckUploadedPaperCommand
        {
            get { return new Command(async () => await RetriveUploadedFile()); }
        }

        public Command DeleteUploadedFileCommand
        {
            get { return new Command(async () => await DeleteuploadedStudentsheet()); }
        }

        /// <summary>
        /// Asks the service for the attempt's StudentSheet URL, downloads that file to local
        /// storage and hands the local path to the platform PDF viewer. A null StudentSheet stops
        /// it before any download.
        /// </summary>
        private async Task RetriveUploadedFile()
        {
            if(DependencyService.Get<IDeviceService>().HasInternetAccess() == false)
            {
                await CoreMethods.DisplayAlert("No Internet",
                   "Kindly Check your Internet Connection to view the file", "Ok");
                return;
            }

            var filename =await _theoryExamService.RetriveUploadedFile(_settingsService.AuthAccessToken,
                activetheoryexam.theoryexam.Id);
            if(filename.StudentSheet==null)
            {
                await CoreMethods.DisplayAlert("File Not Found",
                    "Uploaded file is not found in server", "Ok");
                return;
            }

            var url = filename.StudentSheet;

            // A fixed file name under CommonApplicationData, so each retrieval overwrites the
            // previous download.
            var pdfpath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TheoryExamai.pdf");
            WebClient client = new WebClient();
            // The download is awaited until the whole file is written, so the viewer never opens
            // a partial file.
            await client.DownloadFileTaskAsync(new Uri(url), pdfpath);
            await Task.Delay(1000);

            DependencyService.Get<IPdfService>().OpenPdfViewer(pdfpath);
            pdfpath = null;
        }

        /// <summary>
        /// Resets the attempt by sending EStatus 1 with a null StudentSheet; success is judged by a
        /// non-null EntityId, as in SubmitUpload.
        /// </summary>
        private async Task DeleteuploadedStudentsheet()
        {
            if (DependencyService.Get<IDeviceService>().HasInternetAccess() == false)
            {
                await CoreMethods.DisplayAlert("No Internet",
                   "Kindly Check your Internet Connection to delete the file", "Ok");
                return;
            }

            var examination = new DeleteUploadedFile()
            {
                ActivationId = activetheoryexam.ActiveProduct.Id,              
                ContentId = activetheoryexam.theoryexam.ContentId,
                EStatus = 1,
                StudentSheet = null
            };

            var uploadfilestudent = await _theoryExamService.DeleteUploadedFile(_settingsService.AuthAccessToken,examination,
                activetheoryexam.theoryexam.Id);

            if (uploadfilestudent.EntityId != null)
                await CoreMethods.DisplayAlert("Deleted", "Uploaded file is successfully deleted", "Ok");
            else
                await CoreMethods.DisplayAlert("Failed", "Uploaded file could not be deleted", "Ok");
        }

        /// <summary>
        /// Sends status 4 for the attempt through ChangeStatus to mark the paper complete.
        /// </summary>
        private async Task UploadupdateStatus()
        {
            if (DependencyService.Get<IDeviceService>().HasInternetAccess() == false)
            {
                await CoreMethods.DisplayAlert("No Internet",
                    "Kindly Check your Internet Connection to complete the uploading of file", "Ok");
                return;
            }

            var update = new TheorypaperStatusUpdate()
            {
                ExamAttemptId = activetheoryexam.theoryexam.Id,
                Status = 4
            };
            var result = await _theoryExamService.ChangeStatus(_settingsService.AuthAccessToken, update);
            if (InitialData.Success)
            {
                // Setting this false notifies bindings on UploadComplete, and nothing in this
                // class sets it back to true.
                UploadComplete = false;
                await CoreMethods.DisplayAlert("Completed", "Your paper successfully completed.Thank you.",
                    "Ok");                        
            }
            else
            {
                await CoreMethods.DisplayAlert("Failed", "Please wait few minutes to complete this action", "Ok");                        
            }
        }            

        /// <summary>
        /// Reads the whole picked file into memory and posts it as a form part named "file" under
        /// its original file name, with the access token as a Bearer header. Then it parses the
        /// JSON reply into UploadFileResponse and stores TemporaryFile in Tempfile. Reading the
        /// whole file is bounded here only by SubmitUpload's 10 MB check.
        /// </summary>
        public async Task Upload()
        {
            string url = AppSettings.TheoryexaminationUploadingurl;
            using (var client = new HttpClient())
            {
                using (var content = new MultipartFormDataContent())
                {
                    using (var fileStream = File.OpenRead(PickedFiles.FilePath))
                    {
                        using (var mediaContent = new StreamContent(fileStream))
                        {
                            // The StreamContent exists only to turn the file stream into a byte
                            // array for the ByteArrayContent part.
                            var binary = await mediaContent.ReadAsByteArrayAsync();
                            using (var byteArrayContent = new ByteArrayContent(binary))
                            {
                                content.Add(byteArrayContent, "file",
                                    Path.GetFileName(PickedFiles.FilePath));
                                // Added to this method's own HttpClient, so the header applies
                                // only to this one request.
                                client.DefaultRequestHeaders.Add("Authorization",
                                    "Bearer " + _settingsService.AuthAccessToken);
                                byteArrayContent.Headers.ContentType =
                                    System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                                var response = await client.PostAsync(url, content);
                                // A refused upload stops here, so no attempt is recorded without
                                // its sheet.
                                response.EnsureSuccessStatusCode();
                                var result = await response.Content.ReadAsStringAsync();

                                // Parsing runs on the thread pool; a reply with a different shape
                                // leaves TemporaryFile null, and that null is what SubmitUpload
                                // then sends.
                                var picfileresult = await Task.Run(() => JsonConvert.DeserializeObject<ObroZa.Models.UploadFileResponse>(result));
                                Tempfile = picfileresult.TemporaryFile;
                            }

                        }
                    }
                }
            }
        }

        public Command PickFilesCommand
        {
            get { return new Command(async () => await PickAndUpload()); }
        }

        /// <summary>
        /// Copies the progress value and its text from the event onto the file currently held in
        /// PickedFiles.
        /// </summary>
        private void OnUploadProgress(object sender, UploadEventArgs e)
        {
            PickedFile file = PickedFiles;
            file.Progress = e.Progress;
            file.ProgressText = e.ProgressText;
        }

        public Command ClearCommand
        {
            get { return new Command(ClearPickedFiles); }
        }

        /// <summary>
        /// Only picks a file; the upload itself happens in SubmitUpload. The picker is called only
        /// on Android, iOS and WPF, and on any other platform the flags are simply toggled. A file
        /// whose type is not PDF, JPEG or PNG is ignored, and IsActive stays true.
        /// </summary>
        private async Task PickAndUpload()
        {
            // This local shadows the field, which changes only through the PickedFiles setter
            // below.
            PickedFile pickedFile;
            IsRunning = true;
            IsActive = true;
            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == Device.WPF)
            {
                pickedFile = await DependencyService.Get<IFilePickerService>().GetFileAsync();

                if (pickedFile.FileType == "application/pdf"
                    || pickedFile.FileType == "image/jpeg" || pickedFile.FileType == "image/png")
                {
                    if (string.IsNullOrWhiteSpace(pickedFile.FileType))
                        return;

                    this.PickedFiles = pickedFile;
                    pickfiles.Add(pickedFile);
                    SelectedFile = true;
                    // Picking the same path twice yields one entry: after Add the list holds two
                    // entries for that path, and DistinctBy keeps only the first. Assigning the
                    // new collection raises the change notifications.
                    pickfiles = new ObservableCollection<PickedFile>(pickfiles.ToList().DistinctBy(x => x.FilePath));
                }
            }

            // Cleared on every path that reaches the end, whether or not a file was accepted.
            IsRunning = false;
        }

        /// <summary>
        /// Empties the list and resets SelectedFile, but leaves PickedFiles and IsActive unchanged.
        /// </summary>
        private void ClearPickedFiles()
        {
            pickfiles.Clear();
            SelectedFile = false;
        }
        #endregion
    }
}
