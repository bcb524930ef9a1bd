/*
 * Fetches and posts analytics data through the injected request provider, building each URL from
 * the API base URL plus a constant route and passing the caller's token. The fetch shows an alert
 * and returns null when it fails, while the two posts return a bool and swallow any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using Serenity.Services;
using Xamarin.Forms;

namespace ObroZa.Services.Sync
{
    public class  SyncService : ISyncService
    {
        private readonly IRequestProvider requestProvider;

        public SyncService(IRequestProvider requestProvider, ISettingsService settingsService)
        {
            this.requestProvider = requestProvider;
        }
        public async Task<List<Analytics21>> GetAnalytics21ByActivationId(int activationId, string token)
        {
            // Stays null unless the request and the ToList conversion both succeed, so callers
            // must handle a null result.
            List<Analytics21> lst = default;

            try
            {
                var request = new ListRequest();

                // Skip 0 starts at the first record, and Details asks for the detail column set.
                request.Skip = 0;
                request.ColumnSelection = ColumnSelection.Details;
                // The equality filter keeps only rows whose activation id column matches the given
                // id.
                request.EqualityFilter = new Dictionary<string, object>()
                {
                 { Obroza_ProductMapping_Activation.ActivationId, activationId }
                };

                var task = await requestProvider.PostAsync<EntityListObject<List<Analytics21>>, ListRequest>(ApiBaseUrlProvider.GetBaseUrl() + AppConstants.Analytics_AnalyticsDataByActivationId, request, token, string.Empty);

                lst = task.Entities.ToList();
            }
            catch (Exception ex)
            {
                // The alert is captioned with the method name and shows the exception message.
                // Execution then falls through to return null.
                await Application.Current.MainPage.DisplayAlert(nameof(GetAnalytics21ByActivationId), ex.Message, AppConstants.Ok);
            }

            return lst;
        }

        public async Task<bool> PostAnalyticsLog21(string token, List<AnalyticsLog21> analyticsLogs)
        {
            bool success;

            try
            {
                var request = new EntityObjectAnalytics<List<AnalyticsLog21>>()
                {
                    Entity = analyticsLogs
                };

                var task = await requestProvider.PostAsync<EntityObjectAnalytics<List<AnalyticsLog21>>>(ApiBaseUrlProvider.GetBaseUrl() + AppConstants.AnalyticsLog_Url, request, token, string.Empty);

                // Success means only that the awaited post completed without throwing, because the
                // response is never read.
                success = true;
            }
            catch (Exception)
            {
                // Any exception becomes false with no alert to the user, unlike the fetch above.
                success = false;
            }

            return success;
        }

        public async Task<bool> PostAnalyticsDetails21(string token, List<AnalyticsDetails21> analyticsDetails)
        {
            bool success;

            try
            {
                var request = new EntityObjectAnalytics<List<AnalyticsDetails21>>()
                {
                    Entity = analyticsDetails
                };

                var task = await requestProvider.PostAsync<EntityObjectAnalytics<List<AnalyticsDetails21>>>(ApiBaseUrlProvider.GetBaseUrl() + AppConstants.AnalyticsDetails_Url, request, token, string.Empty);

                success = true;
            }
            catch
            {
                // Same contract as the log post: a bare catch turns every failure into false.
                success = false;
            }

            return success;
        }
    }
}
