/*
 * Responds to a tap on a content item of the current product by running a chain of access checks
 * and, when they pass, handing a local file path and the content to OnListSelected. It rejects
 * exam content and products whose tenant differs from the signed-in tenant, then stores the user,
 * product and content in the shared playMembers field. On iOS and macOS it also checks the
 * product's channel tags. After awaiting GetActivityDetails it picks the platform's cache folder,
 * with Android, UWP and Apple each having their own branch. Any early exit shows an alert, and
 * most of them also clear IsValidate.
 */
using FreshMvvm;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Pages;
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Formatting = Newtonsoft.Json.Formatting;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        private async void HandleTapCommand(Content content)
        {
            // Exam content is turned away with a login-required alert before any tenant or
            // platform check runs.
            if (content.IsExamContent)
            {
                await CoreMethods.DisplayAlert(Languageresource.Notification,Languageresource.LoginRequired,Languageresource.cancel);
            }
            else if (CurrentProduct.TenantId != settingsService.TenantId)
            {
                await CoreMethods.DisplayAlert(Languageresource.AccessProhibtied, Languageresource.AccessProhibtied_two, Languageresource.cancel);
            }
            else
            {
                // The user snapshot is copied from settingsService at tap time, so later changes
                // to the settings do not alter this PlayMembers instance.
                var _user = new UserDefinition
                {
                    UserId = settingsService.UserId,
                    DisplayName = settingsService.DisplayName,
                    Email = settingsService.Email,
                    MobilePhoneNumber = settingsService.MobilePhoneNumber,
                    TenantId = settingsService.TenantId
                };
                // playMembers is assigned before the channel checks, so it keeps this content and
                // product even when a check below returns early.
                playMembers = new PlayMembers() { content = content, product = CurrentProduct, userDefinition = _user };
                string tags = CurrentProduct.ForeignProductCode;
                // ForeignProductCode holds comma-separated channel tags, and Contains compares
                // whole entries exactly. For example, "android,ios" lets iOS through, while
                // "android, ios" does not, because the second entry keeps its leading space.
                string[] _channelStr = tags.Split(',');
                string deviceType = Device.RuntimePlatform;
                // Only iOS and macOS are gated by tags, and "all" admits both. Android and UWP
                // skip this check entirely.
                if (deviceType == Device.iOS)
                {
                    if (!_channelStr.Contains("ios") && !_channelStr.Contains("all"))
                    {
                        await CoreMethods.DisplayAlert(Languageresource.AccessProhibtied, Languageresource.SystemUsageRestrictionnotice, Languageresource.cancel);
                        return;
                    }
                }
                else if (deviceType == Device.macOS)
                {
                    if (!_channelStr.Contains("mac") && !_channelStr.Contains("all"))
                    {
                        await CoreMethods.DisplayAlert(Languageresource.AccessProhibtied, Languageresource.SystemUsageRestrictionnotice, Languageresource.cancel);
                        return;
                    }
                }

                string filePath = "";
                // GetActivityDetails is awaited before the platform branches, so it runs even when
                // a branch below returns early. Its result alone decides whether OnListSelected is
                // called at the end.
                var activityDetail = await GetActivityDetails(content);
                bool islogout = activityDetail;
                // On Android, content with a DownloadFilePath is stopped with a reminder alert.
                // Otherwise filePath keeps the empty string set above rather than null.
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (content.DownloadFilePath != null)
                    {
                        await CoreMethods.DisplayAlert(Languageresource.remindertitle, Languageresource.fileyoucanopen, Languageresource.cancel);
                        IsValidate = false;
                        return;
                    }
                    else
                    {
                        if (content.DownloadFilePath != null)
                        {
                            string cachePath = "Obrozadata";
                            // The cached copy is looked up by the file name of DownloadFilePath
                            // inside the Obrozadata folder under the app cache directory.
                            string strPath = Path.Combine(FileSystem.CacheDirectory, cachePath, Path.GetFileName(content.DownloadFilePath));
                            if (File.Exists(strPath))
                            {
                                FileInfo info = new FileInfo(strPath);
                                // The tolerance here is ±5,000,000 bytes around the size on disk.
                                // For example, a 20,000,000-byte cached file accepts a FileSize
                                // from 15,000,000 to 25,000,000.
                                long largeSize = info.Length + 5000000;
                                long smallSize = info.Length - 5000000;
                                if (content.FileSize <= largeSize && content.FileSize >= smallSize)
                                {
                                    filePath = strPath;
                                }
                                else
                                {
                                    // A size outside the tolerance deletes the cached file and
                                    // asks the user to download it again, which stops the tap.
                                    info.Delete();
                                    await CoreMethods.DisplayAlert(Languageresource.prompt, Languageresource.refetchdata, Languageresource.downloadagain);
                                    IsValidate = false;
                                    return;
                                }
                            }
                        }
                    }
                }
                else if (Device.RuntimePlatform == Device.UWP)
                {
                    // UWP follows the same pattern as Android but looks for the cache folder under
                    // MyDocuments, not the app cache.
                    if (content.DownloadFilePath != null)
                    {
                        await CoreMethods.DisplayAlert(Languageresource.remindertitle, Languageresource.fileyoucanopen, Languageresource.cancel);
                        IsValidate = false;
                        return;
                    }
                    else
                    {
                        if (content.DownloadFilePath != null)
                        {
                            string folderinfo = string.Empty;
                            string f = "Obrozadata";
                            string combine = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), f);
                            folderinfo = Path.Combine(combine, Path.GetFileName(content.DownloadFilePath));
                            if (File.Exists(folderinfo))
                            {
                                FileInfo info = new FileInfo(folderinfo);
                                // The bounds are ±10,000,000 bytes despite the variable names. For
                                // example, a 30,000,000-byte file accepts a FileSize from
                                // 20,000,000 to 40,000,000.
                                long largeSize = info.Length - 10000000;
                                long smallSize = info.Length + 10000000;
                                if (content.FileSize >= largeSize && content.FileSize <= smallSize)
                                {
                                    filePath = folderinfo;
                                }
                                else
                                {
                                    info.Delete();
                                    await CoreMethods.DisplayAlert(Languageresource.prompt, Languageresource.refetchdata, Languageresource.downloadagain);
                                    IsValidate = false;
                                    return;
                                }
                            }
                            else
                            {
                                // When no cached copy is found, a null path is passed on to
                                // OnListSelected.
                                filePath = null;
                            }
                        }
                        else
                        {
                            filePath = null;
                        }
                    }
                }
                else if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.macOS)
                {
                    // The iOS and macOS branch uses the app cache directory with the same
                    // ±10,000,000-byte window as UWP.
                    if (content.DownloadFilePath != null)
                    {
                        await CoreMethods.DisplayAlert(Languageresource.remindertitle, Languageresource.fileyoucanopen, Languageresource.cancel);
                        IsValidate = false;
                        return;
                    }
                    else
                    {
                        if (content.DownloadFilePath != null)
                        {
                            string strPath = string.Empty;
                            string f = "Obrozadata";
                            string combine = Path.Combine(FileSystem.CacheDirectory, f);
                            strPath = Path.Combine(combine, Path.GetFileName(content.DownloadFilePath));
                            if (File.Exists(strPath))
                            {
                                FileInfo info = new FileInfo(strPath);
                                // largeSize is the lower bound and smallSize the upper bound,
                                // which matches how the condition below uses them.
                                long largeSize = info.Length - 10000000;
                                long smallSize = info.Length + 10000000;
                                if (content.FileSize >= largeSize && content.FileSize <= smallSize)
                                {
                                    filePath = strPath;
                                }
                                else
                                {
                                    info.Delete();
                                    await CoreMethods.DisplayAlert(Languageresource.prompt, Languageresource.refetchdata, Languageresource.downloadagain);
                                    IsValidate = false;
                                    return;
                                }
                            }
                            else
                            {
                                filePath = null;
                            }
                        }
                        else
                        {
                            filePath = null;
                        }
                    }
                }

                // OnListSelected receives whichever path the platform branch resolved: a cached
                // file, null, or the empty string on Android.
                if (islogout)
                {
                    OnListSelected(filePath, content);
                }
            }
        }
    }
}
