/*
 * Prepares the home screen when the page model is first shown. It first refreshes the signed-in
 * session from stored settings and loads the first batch of local products. For each product it
 * loads content that has already been downloaded, reports the course percentage to the server and
 * caches its total and consumed time. It then subscribes to card updates from the activation page
 * and loads top sellers. Last, when online and not on UWP, it compares the app version with the
 * server's latest and prompts the user to update.
 */
using FreshMvvm;
using MonkeyCache.LiteDB;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Enums;
using ObroZa.Models;
using ObroZa.NopModels.QuareFen;
using ObroZa.Pages;
using ObroZa.Services;
using Serenity;
using Serenity.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        /// <summary>
        /// Declared async void, so the caller cannot await it and the steps below finish after Init
        /// itself has returned.
        /// </summary>
        public async override void Init(object initData)
        {
            base.Init(initData);
            // Recreated on every Init, so the Add calls below start from an empty dictionary.
            HeightCache2 = new Dictionary<int, double[]>();
            // Read before the session refresh below sets it to now.
            DateTime oldDate = settingsService.ServerDate;
            // The session is refreshed only when a customer GUID is stored and a username exists;
            // otherwise the stored token and user fields stay as they were.
            if (settingsService.NopCustomerGuid != null && settingsService.NopCustomerGuid != Guid.Empty && !string.IsNullOrEmpty(settingsService.Username))
            {
                var tokenData = await nopAuthService.GetToken(new GenerateTokenRequest() { NopGuid = settingsService.NopCustomerGuid });
                if (tokenData != null && tokenData.Token != null)
                {
                    settingsService.AuthAccessToken = tokenData.Token.Token;
                    var sfrreq = await identityService.GetUserData(settingsService.AuthAccessToken);
                    settingsService.ServerDate = DateTime.Now;
                    settingsService.UserId = sfrreq.Entity.UserId;
                    settingsService.Email = sfrreq.Entity.Email;
                    settingsService.LoginDate= DateTime.Now;
                    settingsService.TenantId = sfrreq.Entity.TenantId;
                    settingsService.DisplayName = sfrreq.Entity.DisplayName;
                    settingsService.Username = sfrreq.Entity.Username;
                }
            }
            var products = new List<Product>();
            // Item1 is the product list and Item2 the total count, which is kept separately from
            // the list.
            var response = await localProductService.GetProducts("", false, 0, 12);
            products = response.Item1;

            TotalProducts = response.Item2;

            (List<IViewMapper>, int, int) responseModules = (null, 0, 0);
            foreach (var prd in products)
            {
                // These fields are overwritten on each pass, so after the loop they hold the names
                // for the last product.
                title = ModuleCollectionNames.Get(prd.Id);
                subtitle = ContentCollectionNames.Get(prd.Id);
                // The cast requires the injected service to be a LocalProductService; any other
                // implementation throws InvalidCastException here.
                responseModules = await ((LocalProductService)localProductService).GetModules(prd.Id, prd.ProductModuleS3FilePath, prd.ProductS3FilePath, 0, "", false, 0, 12, 0);
                foreach (var module in responseModules.Item1)
                {
                    // An exact type comparison, so subclasses of Content are not matched.
                    if (module.GetType() == typeof(Content))
                    {
                        var contentData = (Content)module;

                        if (contentData.IsDownloadComplete)
                        {
                            // Called without await, so the loop goes on to the next module while
                            // the content loads.
                            LoadContentAsync((Content)module, prd);
                        }
                    }
                }
                // The stored fraction is scaled to a percentage before sending, e.g. 0.45 is sent
                // as 45.
                var response1 = await productService.UpdateCoursePercetage(settingsService.AuthAccessToken, prd.CoursePercentage*100, prd.Id);
                // Dictionary.Add throws if two products share an Id.
                HeightCache2.Add(prd.Id, new double[] { prd.TotalTime, prd.ConsumeTime });
            }
            Products.AddRange(products);
            MessagingCenter.Subscribe<NewActivationPageModel>(this, "UpdateHomePageCards", sender =>
            {
                AddProduct(sender);
            });
            await GetTopSellers();

            try
            {
                // Without internet the method ends here, skipping only the version check.
                if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
                {
                    return;
                }

                var platform = Device.RuntimePlatform;
                if (platform != "UWP")
                {
                    // Runs at most once per day: oldDate is the server date last stored in the settings,
                    // so a check made less than 24 hours later (TotalDays below 1) is skipped.
                    if ((DateTime.Now - oldDate).TotalDays >= 1)
                    {
                        var version = await controlService.GetLatestVersionAsync();
                        if (version.FirstOrDefault(v => IsCurrentVersion(v)) is GetAppVersion appNewVersion)
                        {
                            // The non-short-circuit & runs both parses; the comparison happens
                            // only if both succeed, e.g. installed 1.2.0 against latest 1.3 gives
                            // a negative result and shows the prompt.
                            if ((Version.TryParse(appNewVersion.CurrentVersion, out Version latestVersion)
                                    & Version.TryParse(DependencyService.Get<IDeviceService>().GetAppVersion(), out Version currentVersion))
                                && currentVersion.CompareTo(latestVersion) < 0)
                            {
                                if (appNewVersion.MandatoryUpdate)
                                {
                                    await CoreMethods.DisplayAlert("Important Update", $"A new version {latestVersion} is available. Please go to Google Play Store to download & install.", "OK");
                                    // A mandatory update switches to a separate navigation stack
                                    // once the alert is closed.
                                    navigationService.SwitchNavigation(ENavigationStacks.AppRequiredMandatoryUpdate, this);
                                }
                                else
                                {
                                    await CoreMethods.DisplayAlert($"Version {latestVersion} is available!", "Do you want to update to the latest version?", "OK");
                                    // Only the optional prompt stores a new date, so the daily
                                    // check next measures its 24 hours from this moment.
                                    settingsService.ServerDate = DateTime.UtcNow;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
