/*
 * Two handlers act on a Content item. One shows its URL in an alert and copies it to the
 * clipboard. The other asks for confirmation, deletes the downloaded file and resets the item's
 * download flags. Texts come from StringResources.hlm, and services come through
 * DependencyService.
 */
using System;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using ObroZa.Interfaces;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        async void CopyContentUrl(Content content)
        {
            // The URL is copied only when the key read for CurrentProduct equals this device's
            // key. Otherwise an alert is shown and the method stops.
            if (SerialKeyReader.Get(CurrentProduct) != DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>()))
            {
                await CoreMethods.DisplayAlert(
                      StringResources.hlm(1188),
                      StringResources.hlm(1162),
                      StringResources.hlm(1243));
                return;
            }
            if (content.ContentUrl != null)
            {
                await CoreMethods.DisplayAlert(
                     StringResources.hlm(1236),
                     string.Format(StringResources.hlm(1216), content.ContentUrl),
                     StringResources.hlm(1243));

                // The copy runs only after the awaited alert is dismissed.
                DependencyService.Get<IDeviceService>().CopyTextToClipboard(content.ContentUrl);
            }
        }

        protected async void DeleteDownloadedContent(Content content)
        {
            // Without a URL there is no file to delete, so no prompt is shown.
            if (content.ContentUrl == null)
            {
                return;
            }

            bool confirmed = await CoreMethods.DisplayAlert(
            StringResources.hlm(2997),
            StringResources.hlm(2985),
            StringResources.hlm(3063),
            StringResources.hlm(3056));

            if (confirmed)
            {
                content.Download_IsFileDownloadStarted = false;

                // The downloader is resolved lazily and kept on the content for later calls.
                if (content.Downloader == null)
                {
                    content.Downloader = DependencyService.Get<IDownloader>();
                }

                content.Downloader?.DeleteFile(content.ContentUrl, StringResources.hlm(3049), (int)content.Id);
                // The flags are cleared after DeleteFile returns, so the item reads as not
                // downloaded.
                content.Download_IsDownloadComplete = false;
                content.Download_IsFileDownloadStarted = false;
                content.Download_IsFileAvailable = false;
            }
        }
    }
}
