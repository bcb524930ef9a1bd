/*
 * Moves analytics for one activation between the local store and the sync service: one method
 * fetches remote analytics and stores them locally, the other uploads local details and then local
 * logs, all tagged with the caller's sync id. Local records are deleted only after the service
 * reports that their upload succeeded, so a failed post leaves them stored for a later attempt.
 * Every remote call passes the activation key read from settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObroZa.Database;
using ObroZa.Services.Settings;
using ObroZa.Services.Sync;

namespace ObroZa.Services.LocalSync
{
    public class LocalSyncService : ILocalSyncService
    {
        private readonly ILocalDataService _localDataService;
        private readonly ISyncService _syncService;
        private readonly ISettingsService _settingsService;

        public LocalSyncService(ILocalDataService localDataService, ISyncService syncService, ISettingsService settingsService)
        {
            _localDataService = localDataService;
            _syncService = syncService;
            _settingsService = settingsService;
        }

        public async Task GetAndStoreAnalytics21ByActivationId(int activationId)
        {
            var analytics = await _syncService.GetAnalytics21ByActivationId(activationId, ActivationKeys.GetActivationKey(_settingsService));

            _localDataService.PostAnalyticsByActivationId(analytics, activationId);
        }

        public async Task PostAnalyticsLog21AndAnalyticsDetails21ByActivationId(Guid syncId, int activationId)
        {
            var details = _localDataService.GetAnalyticsDetailsByActivationId(activationId);
            // Each detail gets the sync id, and its start and end times are replaced by
            // DateTimeCalculator.Add applied to the values read from it with a one-second span.
            details = details.Select(detail =>
            {
                detail.SyncId = syncId;
                detail.StartDateTimeDetails = DateTimeCalculator.Add(StartDateReader.Read(detail), TimeSpan.FromSeconds(1d));
                detail.EndDateTimeDetails = DateTimeCalculator.Add(EndDateReader.Read(detail), TimeSpan.FromSeconds(1d));
                return detail;
            }).ToList();

            if (details != null && details.Count > 0)
            {
                var detailsPosted = await _syncService.PostAnalyticsDetails21(ActivationKeys.GetActivationKey(_settingsService), details);
                // Details are deleted only when their post succeeds, and the log upload below runs
                // whether or not they were posted.
                if (detailsPosted)
                {
                    _localDataService.DeleteAnalyticsDetailsByActivationId(activationId);
                }
            }

            var logs = _localDataService.GetAnalyticsLogsByActivationId(activationId);
            // Each log gets the same sync id as the details and is flagged as synced with the
            // current local time.
            logs = logs.Select(log =>
            {
                log.SyncId = syncId;
                log.Sync = true;
                log.SyncDate = DateTime.Now;
                return log;
            }).ToList();

            if (logs != null && logs.Count > 0)
            {
                var logsPosted = await _syncService.PostAnalyticsLog21(ActivationKeys.GetActivationKey(_settingsService), logs);
                if (logsPosted)
                {
                    _localDataService.DeleteAnalyticsLogsByActivationId(activationId);
                }
            }
        }
    }
}
