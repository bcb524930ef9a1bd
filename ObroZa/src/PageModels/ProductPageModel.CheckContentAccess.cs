/*
 * Gates opening a content item on the product page through a chain of checks: internet access, a
 * stored serial key that must equal this device's key, a tablet device, and a platform-specific
 * tag in the product's comma-separated foreign code. Each failed check shows an alert and returns
 * false at once, so later checks and the activity-details fetch run only after earlier ones pass.
 * Once the checks pass, it fetches activity details, loads the stored analytics records and
 * branches on whether the content has a file key URL.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Pages;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshMvvm.FreshBasePageModel
    {
        public async Task<bool> CheckContentAccess(Content value)
        {
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert("Oops", "Check your internet connection", "OK");
                return false;
            }

            // The serial key stored for CurrentProduct is compared with the key derived from the
            // global device service instance.
            if (SerialKeyReader.Get(CurrentProduct) != DeviceKeyProvider.GetDeviceKey(DependencyService.Get<IDeviceService>(DependencyFetchTarget.GlobalInstance)))
            {
                await CoreMethods.DisplayAlert("Not this device ! ", StringResources.Get(57870), "OK");
                return false;
            }

            if (!DependencyService.Get<IDeviceService>(DependencyFetchTarget.GlobalInstance).IsTablet())
            {
                await CoreMethods.DisplayAlert("Sorry ! ", "Larger screen required.", "Got it");
                return false;
            }

            // This is set before the platform tag checks, so it keeps this content even when a
            // later check returns false.
            playMembers = new PlayMembers { content = value, product = CurrentProduct };

            // Splitting does no trimming, so a code of "A, B" yields " B", and tags must match
            // exactly.
            var tags = CurrentProduct.ForeignProductCode.Split(',');
            var runtimePlat = Device.RuntimePlatform;
            // Platforms other than iOS and Android skip the tag check entirely.
            switch (runtimePlat)
            {
                case Device.iOS:
                    if (!tags.Contains("100001") && !tags.Contains("member@client.example"))
                    {
                        await CoreMethods.DisplayAlert("Oh Oh?", "Developer mode error", "Test");
                        return false;
                    }
                    break;
                case Device.Android:
                    if (!tags.Contains(StringResources.Get(57808)) && !tags.Contains("member@client.example"))
                    {
                        await CoreMethods.DisplayAlert("Oh Oh?", "Developer mode error", "Test");
                        return false;
                    }
                    break;
            }

            // A false result is passed straight back with no alert of its own here.
            var response = await GetActivityDetails(value);
            if (!response)
            {
                return response;
            }
            // Both records are looked up by the same four keys: content, content product, user and
            // current product.
            Analytics21 analytics21 = localDataService.GetAnalytics21ById(value.Id.Value, value.ProductId, settingsService.UserId, CurrentProduct.Id);
            AnalyticsDetails21 analytics21Details = localDataService.GetAnalyticsDetailsById(value.Id.Value, value.ProductId, settingsService.UserId, CurrentProduct.Id);

            if (value.FileKeyUrl != null)
            {
                if (string.IsNullOrEmpty(value.AppNameVod))
                {
                    await CoreMethods.DisplayAlert(StringResources.Get(57810), StringResources.Get(57663), "OK");
                    return false;
                }
                CheckPermissionAndReadVideo(value);
                return false;
            }
            else
            {
                await CoreMethods.DisplayAlert("Oh Oh ! ", "This device is not tagged for S3 retrieval ! " , "OK");
            }

            return true;
        }
    }
}
