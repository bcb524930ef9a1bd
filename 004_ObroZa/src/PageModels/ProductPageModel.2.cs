using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Linq;
using Amazon.S3;
using Amazon.S3.Model;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Interfaces;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshMvvm.FreshBasePageModel
    {
        private async void ItemClickedCommandImpl(object obj)
        {
            try
            {
                await (CoreMethods.PushPageModel<ContentDetailsPageModel>((Content)obj));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        async Task RunOperationAsync(object obj)
        {
            try
            {
                IsBusy = true;
                var Content = (Content)obj;

                // Blocks on the secure storage read instead of awaiting it.
                if (SecureStorage.GetAsync("loggedin").Result == "true")
                {
                    // Fills in the content's timeout fields before the player page opens, so the
                    // player sees them.
                    var o = await GetActivityDetails(Content);

                    await CoreMethods.PushPageModel<RenvaNexxVideo>(Content);
                }
                else
                {
                    await CoreMethods.DisplayAlert("Sorry", "Please login to play content", "Ok");
                    await CoreMethods.PushPageModel<LoginPageModel>();
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Sorry", ex.Message, "Ok");
                IsBusy = true;
            }
        }

        #region=================UPDATE examattempt---->FOR MCQ EXAM

        public Command PlayMcqExamCommand
        {
            get
            {
                return new Command<Content>(CheckContentAsync);
            }
        }
        #endregion

        #region=================VIEW EXamResult

        public Command ShowExamResult
        {
            get
            {
                return new Command<Content>(LoadContentAsync);
            }
        }
        #endregion

        public Command PlayContentCommand1
        {
            get { return new Command<Content>(SyncContentAsync); }
        }

        #region=====FILE DOWNLOAD
        private void OnDownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            if (ModulesAndContents == null)
                return;

            // Matching uses both ID and Type, because different types may share an ID.
            ModulesAndContents
                    .FirstOrDefault(a => a.ID == e.ID && a.Type == e.Type)
                    .Download_DownloadPercentage = e.DownloadPercentage;

            ModulesAndContents
                    .FirstOrDefault(a => a.ID == e.ID && a.Type == e.Type)
                    .Download_DownloadBarPercentage = e.DownloadPercentage / 100d;
        }
        #endregion

        public Command CopyDownloadUrlCommand
        {
            get { return new Command<Content>(SyncContentStatusAsync); }
        }

        public Command DownloadFileCommand
        {
            get { return new Command<Content>(SaveContentAsync); }
        }

        public Command DeleteFileCommand
        {
            get { return new Command<Content>(TrackContentAsync); }
        }

        public Command CancelFileCommand
        {
            get { return new Command<Content>(CancelDownload); }
        }

        #region ---UPDATE Progress

        private async Task UpdateContent(Content content, string api_url, DateTime asof)
        {
            try
            {
                await ProductRepository.UpdateProgress(new ProgressParam
                {
                    DEVICE_ID = content.DEVICE_ID,
                    asof = String.Format("{0}", asof.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")),
                    IS_COMPLETE = (content.CONT_TYPE == "Rioxvideo") ? content.Is_Complete.ToString() : null,
                    last_percent_update = (content.CONT_TYPE != "Rioxvideo") ? content.Is_Complete.ToString() : null,
                    PERCENT_COMPLETE = content.Percent_Complete.ToString(),
                    POSITION = content.LAST_OPEN_START_TIME.ToString(),
                    SESSION_TIME = (Int32.Parse((((TimeSpan)DateTime.UtcNow.ToUniversalTime().Subtract(content.LAST_OPEN_START_TIME)).TotalSeconds.ToString().Split('.').First())) - content.LAST_SESSION_TIME).ToString(),
                    TRACKING_JSON = new TrackingJson
                    {
                        TokenAuth = ((User)Application.Current.Properties["LoggedUser"]).TokenAuth
                    }
                }, api_url);
            }
            catch (Exception SupportEx)
            {
                throw SupportEx;
            }
        }

        #endregion

        #region----Generate Url for AWS  s3 to create the signed Urls

        public string GenerateUrl(string bucketsName, string m3u8file)
        {
            string firstKeyName = bucketsName;
            string secondKeyName = m3u8file;
            string urls = "";

            try
            {
                GetPreSignedUrlRequest request1 = new GetPreSignedUrlRequest
                {
                    BucketName = firstKeyName,
                    Key = secondKeyName,
                    Expires = DateTime.UtcNow.AddSeconds(60),
                };
                urls = amazonS3Client.GetPreSignedURL(request1);
            }
            catch (AmazonS3Exception e)
            {
                Console.WriteLine("Error encountered on server. Message:'{0}' when writing an object", e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Unknown encountered on server. Message:'{0}' when writing an object", e.Message);
            }
            return urls;
        }
        #endregion

        public static string Confkey()
        {
            return RestApi.Confkey();
        }

        async Task<ExamAttemptList> FetchExamAttemptsAsync(GotoexamRequest gotoexamreq, string accept = "", bool forceRefresh = false)
        {
            return await ProductRepository.GetAttempt(gotoexamreq);
        }

        async Task<ProductRetrive> RetrieveProductAsync(string ccr, bool forceRefresh = true)
        {
            return await ProductRepository.GetSingleProduct(ccr);
        }

        async Task<bool> IsContentDownloadedAsync(Content content)
        {
            try
            {
                var res = await GetActivityDetails(content);
                return res;
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Sorry", ex.Message.ToString(), "Ok");
                return false;
            }
        }

        #region-----getting  Activity Details from API

        public async Task<bool> GetActivityDetails(Content content)
        {
            try
            {
                GotoexamRequest gotoexamreq = new GotoexamRequest();
                gotoexamreq.Type = "queryForUserAccessToProduct";
                // Needs the logged-in User in application properties; without it the cast or
                // lookup throws and the alert path is taken.
                gotoexamreq.app_user_id = ((User)Application.Current.Properties["LoggedUser"]).casper_id;
                gotoexamreq.course_key = content.CONT_LVL_OF_CNT;
                gotoexamreq.CONT_ID = content.CONT_ID;
                gotoexamreq.CONT_TYPE = content.CONT_TYPE;

                var examList = await FetchExamAttemptsAsync(gotoexamreq, forceRefresh: true);

                // Each field takes the first entry matching both CONT_ID and CONT_TYPE; with no
                // match, each gets its type's default value.
                content.main_timeout = (from s in examList where s.CONT_ID == content.CONT_ID && s.CONT_TYPE == content.CONT_TYPE select s.main_timeout).FirstOrDefault();
                content.network_timeout = (from s in examList where s.CONT_ID == content.CONT_ID && s.CONT_TYPE == content.CONT_TYPE select s.network_timeout).FirstOrDefault();
                // Initial_progress_timeout is filled from reload_timeout3, while progress_timeout
                // comes from reload_timeout.
                content.Initial_progress_timeout = (from s in examList where s.CONT_ID == content.CONT_ID && s.CONT_TYPE == content.CONT_TYPE select s.reload_timeout3).FirstOrDefault();
                content.progress_timeout = (from s in examList where s.CONT_ID == content.CONT_ID && s.CONT_TYPE == content.CONT_TYPE select s.reload_timeout).FirstOrDefault();
                content.timeout = (from s in examList where s.CONT_ID ==content.CONT_ID && s.CONT_TYPE == content.CONT_TYPE select s.timeout).FirstOrDefault();

                return true;
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Sorry", ex.Message.ToString(), "Ok");
                return false;
            }
        }
        #endregion

    }
}
