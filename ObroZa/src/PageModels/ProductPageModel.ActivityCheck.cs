/*
 * Decides whether the user may open a learning activity for the current product and, if so, finds
 * its downloaded file for the running platform. ActivityContentServeyorRedirect checks login, then
 * role, then the product's Allow list. It then awaits GetActivityDetails and looks for the
 * content's file in a per-platform data folder, comparing its size with content.FileSize. A failed
 * check shows an alert and returns false. A size mismatch also deletes the local file and sets
 * IsValidate to false. When GetActivityDetails returned true, the resolved path goes to
 * OnListSelected.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        public async Task<bool> ActivityContentServeyorRedirect(Content content)
        {
            // Login is checked before role, so a login-required product never reaches the device
            // role lookup. These two refusals return false without touching IsValidate.
            if (CurrentProduct.IsLoginRequired)
            {
                await this.CoreMethods.DisplayAlert("Login Required", "In order to access learning activity you must login as User.", "OK");
                return false;
            }
            else if (CurrentProduct.RoleId != Xamarin.Forms.DependencyService.Get<ObroZa.Contracts.IDeviceService>().GetRoleId())
            {
                await this.CoreMethods.DisplayAlert("Activity Access", "Your current role does not have access to the learning activity " + "", "OK");
                return false;
            }

            // The user definition is built from settings service values and stored with the
            // content and product in the playMembers field. This happens before the platform and
            // file checks, so the field is replaced even when access is later refused.
            UserDefinition userDefinition = new UserDefinition
            {
                UserId = settingsService.UserId,
                DisplayName = settingsService.DisplayName,
                Email = settingsService.Email,
                MobilePhoneNumber = settingsService.MobilePhoneNumber,
                TenantId = settingsService.TenantId,

            };
            // filename starts empty. It stays empty on Android when no cached file exists and on
            // platforms with no branch below, while WPF and UWP/Windows set it to null when the
            // file is missing.
            string filename = "";
            string[] contentAllow;
            string currentDevice = Device.RuntimePlatform;
            // Allow is a comma-separated list whose entries are compared exactly as split, and a
            // "*" entry admits every platform. A null Allow throws here.
            contentAllow = CurrentProduct.Allow.Split(',');
            playMembers = new PlayMembers
            {
                content = content,
                product = CurrentProduct,
                userDefinition = userDefinition
            };
            // Only UWP and "Windows" are filtered by the Allow list; Android, WPF and any other
            // platform continue without consulting it.
            switch (currentDevice)
            {
                case Device.UWP:
                    if (Array.IndexOf(contentAllow, "UWP") < 0 && Array.IndexOf(contentAllow, "*") < 0)
                    {
                        await this.CoreMethods.DisplayAlert("Sorry you cannot access", "This content does not allow access at this platform", "OK");
                        return false;
                    }
                    break;
                case "Windows":
                    if (Array.IndexOf(contentAllow, "Windows") < 0 && Array.IndexOf(contentAllow, "*") < 0)
                    {
                        await this.CoreMethods.DisplayAlert("Sorry you cannot access", "This content does not allow access at this platform", "OK");
                        return false;
                    }
                    break;
            }
            // GetActivityDetails runs only after every access check has passed. Its result decides
            // only whether OnListSelected is called at the end, not what this method returns.
            bool isActivityExpire = await GetActivityDetails(content);

            if (Device.RuntimePlatform == Device.Android)
            {
                if (content.ContentUrl == null)
                {
                    await this.CoreMethods.DisplayAlert("Download Required", "Please download the activity before opening it", "OK");
                    IsValidate = false;
                    return false;
                }
                // Android looks in a data folder under the app cache directory, using the last
                // segment of ContentUrl as the file name. If that file is absent, no alert is
                // shown and filename stays empty.
                string localPath = Path.Combine(FileSystem.CacheDirectory, "data", Path.GetFileName(content.ContentUrl));
                if (File.Exists(localPath))
                {
                    var file = new FileInfo(localPath);
                    // The tolerance is 5,000,000 bytes either way: for a 20,000,000-byte local
                    // file, a FileSize from 15,000,000 to 25,000,000 is accepted.
                    if (content.FileSize <= file.Length + 5000000 && content.FileSize >= file.Length - 5000000)
                    {
                        filename = localPath;
                    }
                    else
                    {
                        // The out-of-range file is deleted before the alert, so a later attempt
                        // does not find it again.
                        file.Delete();
                        await this.CoreMethods.DisplayAlert("Download Not Completed", "Please go to the Activity Page and download the activity again", "OK");
                        IsValidate = false;
                        return false;
                    }
                }
            }
            if (Device.RuntimePlatform == Device.WPF)
            {
                if (content.ContentUrl == null)
                {
                    await this.CoreMethods.DisplayAlert("Download Required", "Please download the activity before opening it", "OK");
                    IsValidate = false;
                    return false;
                }
                string root = string.Empty;
                // WPF uses a data folder under My Documents rather than the app cache.
                string directory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "data");
                root = Path.Combine(directory, Path.GetFileName(content.ContentUrl));
                if (File.Exists(root))
                {
                    var file = new FileInfo(root);
                    // The tolerance is 10,000,000 bytes: for a 20,000,000-byte file, a FileSize
                    // from 10,000,000 to 30,000,000 is accepted.
                    if (content.FileSize >= file.Length - 10000000 && content.FileSize <= file.Length + 10000000)
                    {
                        filename = root;
                    }
                    else
                    {
                        file.Delete();
                        await this.CoreMethods.DisplayAlert("Download Not Completed", "Please go to the Activity Page and download the activity again", "OK");
                        IsValidate = false;
                        return false;
                    }
                }
                else
                {
                    filename = null;
                }
            }
            // UWP and "Windows" share the cache-directory data path and the same 10,000,000-byte
            // tolerance.
            if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "Windows")
            {
                if (content.ContentUrl == null)
                {
                    await this.CoreMethods.DisplayAlert("Download Required", "Please download the activity before opening it", "OK");
                    IsValidate = false;
                    return false;
                }
                string cachePath = string.Empty;
                var file = Path.Combine(FileSystem.CacheDirectory, "data");
                cachePath = Path.Combine(file, Path.GetFileName(content.ContentUrl));
                if (File.Exists(cachePath))
                {
                    var fileInfo = new FileInfo(cachePath);
                    if (content.FileSize >= fileInfo.Length - 10000000 && content.FileSize <= fileInfo.Length + 10000000)
                    {
                        filename = cachePath;
                    }
                    else
                    {
                        fileInfo.Delete();
                        await this.CoreMethods.DisplayAlert("Download Not Completed", "Please go to the Activity Page and download the activity again", "OK");
                        IsValidate = false;
                        return false;
                    }
                }
                else
                {
                    filename = null;
                }
            }
            // OnListSelected may receive an empty or null filename when no local file was found.
            if (isActivityExpire)
            {
                OnListSelected(filename, content);
            }

            // A true result means the access and size checks passed, even when OnListSelected was
            // skipped.
            return true;
        }


    }
}
