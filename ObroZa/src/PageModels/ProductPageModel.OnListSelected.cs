/*
 * Opens a tapped content item in a viewer, and records a time or count on a content item.
 * OnListSelected stores the file path on SelectedContent and playMembers, then stops unless the
 * extension matches one value. It then branches on the lowered MIME type and
 * Device.RuntimePlatform to push a video, PDF or browser page model, with playMembers as its data.
 * TimeUpdateStudent sets one field of the content, chosen by the grade text, and upserts the item
 * into the local LiteDB database.
 */
using Newtonsoft.Json;
using ObroZa.Models;
using System;
using System.Net.Http;
using FreshMvvm;
using System.Threading.Tasks;
using ObroZa.Contracts;
using Xamarin.Forms;
using ObroZa.Helpers;
using ObroZa.Pages;
using LiteDB;
using Xamarin.Essentials;
 
namespace ObroZa.PageModels
{
    public partial class ProductPageModel: FreshBasePageModel
    {
        async void OnListSelected(string filePath, Content content)
        {
            // A null or empty path means there is no file to open, so the user sees an alert and
            // no state changes.
            if (string.IsNullOrEmpty(filePath))
            {
               
                await CoreMethods.DisplayAlert("Content is Not Available Please Download File", "", "OK");
                return;
            }
            // The path is stored on SelectedContent and the play members handed to the viewer before
            // the extension check, so it is updated even when no viewer opens.
            var extension = System.IO.Path.GetExtension(filePath).ToLower();
            SelectedContent = content;
            SelectedContent.downloadedFilePath = filePath;
            playMembers.filePath = filePath;
            // GetExtension keeps the leading dot, so the compared value is dotted text in lower
            // case; every other extension ends here.
            if (extension != StringResources.hlm(4483))
                return;

            // The MIME type is lowered before the comparisons, and a type that matches no branch
            // opens nothing.
            var contentType = content.MimeType.ToLower();
            if (contentType == StringResources.hlm(4599) || contentType == StringResources.hlm(4594))
            {
                string platform = Device.RuntimePlatform;
                if (platform == StringResources.hlm(4579))
                {
                    // Only player type 0 or 1 opens a player; any other value opens nothing on this
                    // platform.
                    if (settingsService.PlayerType == 0)
                        await CoreMethods.PushPageModel<PlatformRenvaNexxVideoByNativePlayerPageModel>(playMembers, true, false);
                    else if (settingsService.PlayerType == 1)
                        await CoreMethods.PushPageModel<PlatformRenvaNexxVideoByVlcPlayerPageModel>(playMembers, true, false);
                }
                else if (platform == StringResources.hlm(4575))
                    await CoreMethods.PushPageModel<VideoPageModel>(playMembers);
                else if (platform == StringResources.hlm(4550) || platform == StringResources.hlm(4546))
                    await CoreMethods.PushPageModel<MP4PlayVideoPageModel>(playMembers, true, false);
            }
            else if (contentType == StringResources.hlm(4585))
            {
                string platform = Device.RuntimePlatform;
                // On this platform the PDF opens through the platform service, with its product,
                // rather than page navigation.
                if (platform == StringResources.hlm(4579))
                    DependencyService.Get<IPdfService>().OpenPdfViewer(SelectedContent.downloadedFilePath, CurrentProduct);
                else if (platform == StringResources.hlm(4575) || platform == StringResources.hlm(4571) || platform == StringResources.hlm(4550))
                    await CoreMethods.PushPageModel<ViewPdfPageModel>(playMembers, true, false);
            }
            else if (contentType == StringResources.hlm(4580))
            {
                await CoreMethods.PushPageModel<BrowserPageModel>(playMembers, true);
                
            }  
        }

        /// <summary>
        /// The grade text picks the field: "Final Exam" sets ExamPlayedDate, "Chapter Exam" sets
        /// ContentPlayedDate, and any other text goes to Examattempted.
        /// </summary>
        async Task TimeUpdateStudent(Content content, string grade, DateTime TimeCount)
        {

            string finalExam = string.Format("ID:{0}", content.Id);

            // A new repository is opened on AppConstants.DatabasePath on each call.
            var db = new LiteRepository(AppConstants.DatabasePath);
            if (grade == "Final Exam")
            {
                content.ExamPlayedDate = Convert.ToDateTime(TimeCount);
            }
            else if (grade == "Chapter Exam")
            {
                content.ContentPlayedDate = TimeCount;
            }
            else
            {
                content.Examattempted = Convert.ToInt32(TimeCount);
            }
            try
            {
                // The second argument names the LiteDB collection, taken from the sortKey field.
                // Any exception from the upsert is caught and dropped, so the method still
                // completes.
                db.Upsert<Content>(content, sortKey);
            }
            catch (Exception) { }
            await Task.Delay(10);
        }
    }
}
