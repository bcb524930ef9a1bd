/*
 * Adds to the product page model a set of Xamarin.Forms commands that take a Content item and
 * route it to navigation, exam, download, copy and delete handlers. It also adds a
 * download-progress handler that updates the matching list item, a short-lived presigned S3 URL
 * builder, and async wrappers that fetch exam attempts and products. The commands are built fresh
 * on each property read, so they hold no state of their own.
 */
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
        /// <summary>
        /// Opens the content detail page with the current product and the tapped item, which must
        /// be a Content because of the cast; the true argument asks FreshMvvm to push the page
        /// modally.
        /// </summary>
        private async void ItemClickedCommandImpl(object obj)
        {
            try
            {
                await (CoreMethods.PushPageModel<ContentInfoPageModel>(new ActiveProductAndContent { ActiveProduct = CurrentProduct, ActiveContent = (Content)obj }, true));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        #region=================UPDATE examattempt---->FOR MCQ EXAM

        /// <summary>
        /// Each read of this property creates a new Command whose parameter must be a Content.
        /// </summary>
        public Command PlayMcqExamCommand
        {
            get
            {
                return new Command<Content>(EnrollToCourse);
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
            // The returned task is discarded, so the command returns at once while the redirect
            // runs on.
            get { return new Command<Content>(c => _ = ActivityContentServeyorRedirect(c)); }
        }

        #region=====FILE DOWNLOAD
        /// <summary>
        /// Progress events are matched to a list entry by both Download_Id and runtime type name,
        /// so a module and a content item with the same id are kept apart.
        /// </summary>
        private void OnDownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            if (ModulesAndContents == null)
                return;

            ModulesAndContents
                    .FirstOrDefault(a => a.Download_Id == e.ID && a.GetType().Name == e.Type)
                    .Download_DownloadPercentage = e.DownloadPercentage;

            // The bar needs a 0–1 fraction, so a reported 45 percent becomes 0.45.
            ModulesAndContents
                    .FirstOrDefault(a => a.Download_Id == e.ID && a.GetType().Name == e.Type)
                    .Download_DownloadBarPercentage = e.DownloadPercentage / 100d;
        }
        #endregion

        public Command CopyDownloadUrlCommand
        {
            get { return new Command<Content>(CopyContentUrl); }
        }

        public Command DownloadFileCommand
        {
            get { return new Command<Content>(CheckPermissionAndReadVideo); }
        }

        public Command DeleteFileCommand
        {
            get { return new Command<Content>(DeleteDownloadedContent); }
        }

        public Command CancelFileCommand
        {
            // Does nothing when no downloader is attached; otherwise cancels by the content id as
            // an int.
            get { return new Command<Content>(c => c.Downloader?.CancelAsync((int)c.Id)); }
        }

        #region ---UPDATE Progress

        /// <summary>
        /// CoursePercentage is scaled by 100 before sending, so 0.37 is reported as 37 for the
        /// current product.
        /// </summary>
        private async Task UpdateContent(Content content, string api_url, DateTime asof)
        {
            try
            {
                await productService.UpdateCoursePercetage(settingsService.AuthAccessToken, content.CoursePercentage * 100, CurrentProduct.Id);
            }
            catch (Exception SupportEx)
            {
                throw SupportEx;
            }
        }

        #endregion

        #region----Generate Url for AWS  s3 to create the signed Urls

        /// <summary>
        /// The signed URL is valid for 60 seconds from creation; any exception is logged and an
        /// empty string is returned.
        /// </summary>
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

        /// <summary>
        /// Forwards to the static HomePageModel.Confkey, so both page models share one value.
        /// </summary>
        public static string Confkey()
        {
            return HomePageModel.Confkey();
        }

        async Task<ExamAttemptList> FetchExamAttemptsAsync(GotoexamRequest gotoexamreq, string accept = "", bool forceRefresh = false)
        {
            // Forwards only the request to GetAttemptResponse.
            return await GetAttemptResponse(gotoexamreq);
        }

        async Task<ProductRetrive> RetrieveProductAsync(string ccr, bool forceRefresh = true)
        {
            return await ProductResponse(ccr);
        }

        /// <summary>
        /// Errors are shown in an alert and reported as false, so callers never see an exception
        /// from here.
        /// </summary>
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
                // Content.Id is nullable, and reading Value on a null id throws, which lands in
                // the catch below.
                GotoexamRequest gotoexamreq = new GotoexamRequest();
                gotoexamreq.ActivationId = CurrentProduct.Id;
                gotoexamreq.ContentId = content.Id.Value;

                var examList = await FetchExamAttemptsAsync(gotoexamreq, forceRefresh: true);


                // True means only that the attempt fetch finished without throwing; the attempts
                // returned do not change the result.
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
