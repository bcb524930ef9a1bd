/*
 * Declares local storage of analytics keyed by activation id. It posts analytics, reads and
 * deletes logs and details, checks whether details exist, and reads debited watch time and the
 * last sync date. It also looks up single records by content, product, user and activation id, and
 * saves records one at a time.
 */
using System;
using System.Collections.Generic;

namespace ObroZa.Database
{
    public interface ILocalDataService
    {
        void Initialize();

        void PostAnalyticsByActivationId(List<Analytics21> analytics21s, long activationId);

        List<AnalyticsLog21> GetAnalyticsLogsByActivationId(long activationId);

        List<AnalyticsDetails21> GetAnalyticsDetailsByActivationId(long activationId);

        void DeleteAnalyticsLogsByActivationId(long activationId);

        void DeleteAnalyticsDetailsByActivationId(long activationId);

        long WatchTimeInSecondsDebitForProductByActivationId(long activationId);

        /// <summary>
        /// These lookups take every id as int, while the per-activation calls take long, so an
        /// activation id beyond int range can't be passed here.
        /// </summary>
        Analytics21 GetAnalytics21ById(int contentId, int productId, int userId, int activationId);

        bool HasAnalyticsDetails21(long activationId);

        DateTime GetLastSyncDateByActivationId(long activationId);

        AnalyticsDetails21 GetAnalyticsDetailsById(int contentId, int productId, int userId, int activationId);

        int SaveAnalyticsDetails(AnalyticsDetails21 analyticsDetails21);

        int SaveAnalyticsLog(AnalyticsLog21 analyticsLog21);
    }
}
