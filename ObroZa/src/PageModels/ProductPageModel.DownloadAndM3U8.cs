/*
 * Reacts to the end of a file download by updating the matching module or content entry's download
 * flags, and starts encrypted video playback. For playback it fetches the current product,
 * decrypts its stored S3 settings, and builds an S3 client in the amazonS3Client field before the
 * signing calls run. It then makes signed URLs for the key file and the playlist, and opens a
 * player page chosen by platform. Download outcomes are matched to entries in ModulesAndContents
 * by Download_Id against the event's FileId.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using Xamarin.Forms;
using FreshMvvm;
using JWT;
using LiteDB;
using MonkeyCache.LiteDB;
using Newtonsoft.Json;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services;
using ClientConfig = Amazon.Runtime.ClientConfig;
using Linq = System.Linq.Expressions;
using ObroZa.Interfaces;
using Syncfusion.SfPdfViewer.XForms;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Handles three outcomes in order: saved, cancelled, or any other result, which counts as
        /// a failure. In the saved and cancelled branches nothing happens when no entry has a
        /// matching Download_Id.
        /// </summary>
        private async void DownloadEvent_DownloadCompleted(object downloader, DownloadEventArgs e)
        {
            if (e.FileSaved)
            {
                if (this.ModulesAndContents.Any(x => x.Download_Id == e.FileId) == true)
                {
                    this.ModulesAndContents.FirstOrDefault(x => x.Download_Id == e.FileId).Download_IsFileDownloadStarted = false;
                    this.ModulesAndContents.FirstOrDefault(x => x.Download_Id == e.FileId).Download_IsDownloadComplete = true;
                    this.ModulesAndContents.FirstOrDefault(x => x.Download_Id == e.FileId).Download_IsFileAvailable = true;
                    // The saved path is read from the sender, which must be castable to
                    // IDownloader.
                    this.ModulesAndContents.FirstOrDefault(x => x.Download_Id == e.FileId).Download_downloadedFilePath = ((IDownloader)downloader).FilePath;
                }
            }
            else if (e.IsCancelled)
            {
                if (this.ModulesAndContents.Any(x => x.Download_Id == e.FileId) == true)
                {
                    // An exception from setting the flags or from the first alert is shown to the
                    // user as a second alert rather than propagated.
                    try
                    {
                        this.ModulesAndContents.FirstOrDefault(x => x.Download_Id == e.FileId).Download_IsFileDownloadStarted = false;
                        this.ModulesAndContents.FirstOrDefault(x => x.Download_Id == e.FileId).Download_IsDownloadComplete = false;

                        await CoreMethods.DisplayAlert("Download Failed", "Download Cancelled!", "OK");
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Download Error", ex.Message, "OK");
                    }
                }
            }
            else
            {
                // Unlike the branches above, this branch shows the alert even when no entry
                // matches the FileId.
                var downloadData = this.ModulesAndContents.FirstOrDefault(x => x.Download_Id == e.FileId);
                if (downloadData != null)
                {
                    downloadData.Download_IsFileDownloadStarted = false;
                    downloadData.Download_IsDownloadComplete = false;
                }

                await CoreMethods.DisplayAlert("Download Failed", "Something went wrong. Please check with system administrator.", "OK");
            }
        }

        /// <summary>
        /// The key argument is an encrypted IV, m3u8 is the playlist URL and fileKey is the object
        /// to sign for the key file. Both are passed to the player through M3U8PlayDetails.
        /// </summary>
        private async Task M3U8OnClick(string key, string m3u8, string fileKey, Content content)
        {
            IS3Config s3Config = new TenantS3Config();

            var product = CurrentProduct;
            var ProducttRetrive = await RetrieveProductAsync(product.Id.ToString(), DependencyService.Get<ObroZa.Contracts.IDeviceService>().HasInternetAccess());
            // All four encrypted S3 settings must be present, or the method shows an alert and
            // returns before building any client or URL.
            if (string.IsNullOrEmpty(ProducttRetrive.SignedUrlVODEncAccessKey) || string.IsNullOrEmpty(ProducttRetrive.SignedUrlVODEncSecretKey) || string.IsNullOrEmpty(ProducttRetrive.SignedUrlVODEncEndpointUrl)
                || string.IsNullOrEmpty(ProducttRetrive.SignedUrlVODEncBucketName))
            {
                await CoreMethods.DisplayAlert("Failed", "S3 Access configuration is invalid! Please contact your vendor to check the details.", "OK");
                return;
            }

            #region S3 Credentials

            s3Config.AccessKey = this.bcCrypt.AESDecryption(ProducttRetrive.SignedUrlVODEncAccessKey, App.S3Key, false);
            s3Config.AccessSecret = this.bcCrypt.AESDecryption(ProducttRetrive.SignedUrlVODEncSecretKey, App.S3Key, false);
            s3Config.BucketName = this.bcCrypt.AESDecryption(ProducttRetrive.SignedUrlVODEncBucketName, App.S3Key, false);
            s3Config.Endpoint = this.bcCrypt.AESDecryption(ProducttRetrive.SignedUrlVODEncEndpointUrl, App.S3Key, false);
            // The IV comes from the key argument, decrypted with the same App.S3Key as the S3
            // settings.
            var iv = this.bcCrypt.AESDecryption(key, App.S3Key, false);

            var amazonConfig = new AmazonS3Config
            {
                ServiceURL = s3Config.Endpoint
            };
            // The field is assigned here so the client exists before GenerateUrlAsync and
            // GenerateUrl run below.
            this.amazonS3Client = new AmazonS3Client(s3Config.AccessKey, s3Config.AccessSecret, amazonConfig);
            #endregion

            #region FileKeyUrl
            string m3u8Path = m3u8;
            if (m3u8Path != null && m3u8Path.Contains("s3.amazonaws.com"))
            {
                var url = m3u8Path.Split(new[] { "://" }, StringSplitOptions.None);
                m3u8Path = url[1];
            }
            string presignedkey;

            presignedkey = await GenerateUrlAsync(fileKey);
            string m3u8Url = string.Empty; ;
            // A null playlist URL is handed on unchanged, as any other URL off S3.
            if (m3u8 != null && m3u8.Contains("s3.amazonaws.com"))
                m3u8Url = this.GenerateUrl(s3Config.BucketName, m3u8Path);
            else
                m3u8Url = m3u8;
            #endregion

            var playModel = new M3U8PlayDetails
            { activeProduct = product, activeContent = content, productRetrive = ProducttRetrive, signedFileKeyUrl = presignedkey, signedM3U8Url = m3u8Url, IV =iv};
            // iOS opens the VLC-based player; Android, Web, UWP and macOS open
            // M3U8PlayVideoPageModel. Any other platform pushes no page. Both pushes are modal
            // without animation.
            if (Device.RuntimePlatform == "iOS")
            {
                await CoreMethods.PushPageModel<PlatformPlayVoDByVlcPlayerPageModel>(playModel, true, false);
            }
            else if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "Web" || Device.RuntimePlatform == "UWP" || Device.RuntimePlatform == "macOS")
            { await CoreMethods.PushPageModel<M3U8PlayVideoPageModel>(playModel, true, false); }
        }
    }
}
