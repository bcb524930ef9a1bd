/*
 * Gates and starts the download of one content item for the current product, shows an alert with a
 * content item's details, and navigates back. CheckPermissionAndReadVideo runs its checks in a
 * fixed order: device key, URL present, restriction list, foldable device, then platform and
 * storage permissions. It stops with an alert at the first check that fails. When all checks pass,
 * it attaches this page model's progress and completion handlers to the downloader and starts the
 * download. ShowContentDetails builds one text block from the item's fields, and HandleBackPress
 * pushes LocalPageModel.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Helpers;
using ObroZa.Interfaces;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Returns void, so callers cannot await it; each failed check ends the method right after
        /// its alert.
        /// </summary>
        public async void CheckPermissionAndReadVideo(Content content)
        {
            // The serial key stored for CurrentProduct must equal the key derived from this
            // device; this runs before the URL check, so an unregistered device never reaches any
            // other check.
            if (SerialKeyReader.Get(CurrentProduct) != DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>()))
            {
                await CoreMethods.DisplayAlert("Unregistered device", "This product is not registered for this device.", "OK");
                return;
            }
            if (content.ContentUrl != null)
            {
                // Exceptions thrown by the checks or the download start are caught below and
                // dropped, with no alert.
                try
                {
                    // Only when RestrictionType equals 2 is the item looked up in SerialKeyItems;
                    // other values skip this list.
                    if (CurrentProduct.RestrictionType == 2)
                    {
                        string[] pinnedBooks = CurrentProduct.SerialKeyItems;
                        // The id is matched as its string form, so for example id 42 passes only
                        // if SerialKeyItems holds "42".
                        if (!pinnedBooks.Contains(content.Id.Value.ToString()))
                        {
                            await CoreMethods.DisplayAlert("Unlock Access", "Access to this book has been restricted by your account administrator.", "OK");
                            return;
                        }
                    }
                    if (DependencyService.Get<IDeviceService>().CheckifDeviceisFoldable())
                    {
                        await CoreMethods.DisplayAlert("Unsupported device", "This device is not compatible in this version.", "OK");
                        return;
                    }
                    // Any of these five platform strings takes the storage-permission path.
                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == DalvedorConstants.Android ||
                        Device.RuntimePlatform == DalvedorConstants.smasungGalaxyTabSNote || Device.RuntimePlatform == DalvedorConstants.Lenovo)
                    {
                        // Read and write permissions are each requested only if not already
                        // granted; the download goes ahead only if both end up granted, and
                        // otherwise the method ends without an alert.
                        var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                        if (status != PermissionStatus.Granted)
                        {
                            var results = await Permissions.RequestAsync<Permissions.StorageRead>();
                            status = results;
                        }
                        var statusWrite = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                        if (statusWrite != PermissionStatus.Granted)
                        {
                            var results = await Permissions.RequestAsync<Permissions.StorageWrite>();
                            statusWrite = results;
                        }
                        if (status == PermissionStatus.Granted && statusWrite == PermissionStatus.Granted)
                        {
                            // A content marked as deleted is not downloaded; the else branch says so.
                            content.IsFileDownloadStarted = !content.Isdeleted;
                            if (!content.Isdeleted)
                            {
                                #region File Download Code 
                                // The handlers are attached before DownloadFile is called, so
                                // progress and completion go to OnDownloadProgress and
                                // DownloadEvent_DownloadCompleted; the file goes to the ARDownload
                                // location, keyed by the content id.
                                content.Downloader = DependencyService.Get<IDownloader>();
                                content.Downloader.OnFileDownloadProgressChanged += OnDownloadProgress;
                                content.Downloader.OnFileDownloaded += DownloadEvent_DownloadCompleted;
                                content.Downloader.DownloadFile(content.ContentUrl, DalvedorConstants.ARDownload, (Int32)content.Id);
                                content.IsFileDownloadStarted = true;
                                #endregion
                            }
                            else
                            {
                                await CoreMethods.DisplayAlert("Sorry!", "This file has been deleted pl contact Admin.", "OK");
                            }
                        }
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        // Unlike the Android branch, iOS asks for no storage permission.
                        if (!content.Isdeleted)
                        {
                            #region File Download Code 
                            // Same download steps as the permission branch above.
                            content.Downloader = DependencyService.Get<IDownloader>();
                            content.Downloader.OnFileDownloadProgressChanged += OnDownloadProgress;
                            content.Downloader.OnFileDownloaded += DownloadEvent_DownloadCompleted;
                            content.Downloader.DownloadFile(content.ContentUrl, DalvedorConstants.ARDownload, (Int32)content.Id);
                            content.IsFileDownloadStarted = true;
                            #endregion
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert("Sorry!", "This file has been deleted pl contact Admin.", "OK");
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                // A null URL is reported to the user as a deleted file.
                await CoreMethods.DisplayAlert("Sorry!", "This file has been deleted.", "OK");
            }
        }

        /// <summary>
        /// Shows the details of the content, including its duration.
        /// </summary>
        /// <param name="content">Content.</param>
        public async void ShowContentDetails(Content content)
        {
            string hoursText = "h";
            string minutesText = "m";
            string secondsText = "s";
            TimeSpan duration = TimeSpan.FromSeconds((double)content.DurationInSeconds);
            // Uses the Hours component, not TotalHours, so days are dropped: 3725 s gives "1h 2m
            // 5s", while 90000 s gives "1h 0m 0s". Also stores the text in TotalDurationinHHMMSS.
            TotalDurationinHHMMSS = string.Format("{0}{1} {2}{3} {4}{5}", duration.Hours, hoursText, duration.Minutes, minutesText, duration.Seconds, secondsText);
            // The Rating format string carries its own trailing newline, so Size starts on the
            // next line.
            string details = string.Concat(new string[]
            {
                "Title: ", content.Title,
                "\nAuthor: ", content.Author,
                "\n", string.Format("Price: {0}", content.Price),
                "\nDuration: ", TotalDurationinHHMMSS,
                "\n", string.Format("Rating: {0}\n", content.Rating),
                string.Format("Size: {0}", content.Size),
                "\nURL: ", content.ContentUrl
            });
            // The item's title is the alert heading, and the built block is its message.
            await CoreMethods.DisplayAlert(content.Title, details, "Close");
        }

        /// <summary>
        /// Handles the back prees.
        /// </summary>
        private async void HandleBackPress()
        {
            // Pushes LocalPageModel with no init data, shown modally and animated.
            await CoreMethods.PushPageModel<LocalPageModel>(null, true, true);
        }
    }
}
