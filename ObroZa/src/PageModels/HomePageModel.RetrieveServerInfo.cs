/*
 * When syncing is allowed, an online device posts and then refreshes analytics for every filtered
 * product under one shared correlation id and then stamps the update time. When syncing is not
 * allowed, each product that has stored analytics details has its time since last sync checked
 * against its allowed days, and the first overdue product switches the app to the sync-required
 * navigation stack.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Enums;
using ObroZa.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        private async Task RetrieveServerInfo()
        {
            if (DeviceChecks.IsSyncAllowed(DependencyService.Get<IDeviceService>()))
            {
                // While the stored date is still DateTime.MinValue, nothing is synced or stamped.
                if (settingsService.LastUpdateDate == DateTime.MinValue)
                    return;

                var lastUpdateDate = settingsService.LastUpdateDate;
                var now = DateTime.Now;

                // A last update date in the future shows the alert, but the method does not stop
                // and the online sync below still runs.
                if (lastUpdateDate > now)
                    await CoreMethods.DisplayAlert(SafetyAlert.Title, SafetyAlert.Description, AppResources.Ok);

                // A live connection triggers the refresh, whatever the time since the last update;
                // offline nothing is sent.
                if (NetworkChecks.IsConnected())
                {
                    var productos = new List<Product>();
                    productos = await localProductService.GetProducts(ProductQueries.GetProductFilter(this));

                    // One id per pass ties together the logs posted for all products.
                    var correlationId = Guid.NewGuid();
                    foreach (var producto in productos)
                    {
                        await localSyncService.PostAnalyticsLog21AndAnalyticsDetails21ByActivationId(correlationId, ActivationIdResolver.GetActivationId(producto));
                        await localSyncService.GetAndStoreAnalytics21ByActivationId(ActivationIdResolver.GetActivationId(producto));
                    }

                    await localProductService.GetProducts(ActivationKeys.GetActivationKey(settingsService));
                    // This is reached only after every call above completes, so an exception
                    // leaves the previous date in place.
                    settingsService.LastUpdateDate = DateTime.Now;
                    LoginStateSetter.SetLoginState(false);
                }

                return;
            }

            var products = await localProductService.GetProducts(ProductQueries.GetProductFilter(this));
            foreach (var product in products)
            {
                if (localDataService.HasAnalyticsDetails21(ActivationIdResolver.GetActivationId(product)))
                {
                    var lastSynce = localDataService.GetLastSyncDateByActivationId(ActivationIdResolver.GetActivationId(product));
                    var timeSpan = DateTime.Now - lastSynce;
                    // Days counts whole days only. With a limit of 10, an age of 10 days and 23
                    // hours gives 10 and passes, while 11 days triggers the switch.
                    if (timeSpan.Days > SyncIntervals.GetShowingDaysContentLeft(product))
                    {
                        navigationService.SwitchNavigation(ENavigationStacks.SyncRequired, this);
                        return;
                    }
                }
            }
        }
    }
}
