/*
 * Declares two analytics tasks per activation id: getting and storing records, and posting logs
 * and details under a sync GUID.
 */
using System;
using ObroZa.Database;
using System.Threading.Tasks;

namespace ObroZa.Services.LocalSync
{
    public interface ILocalSyncService
    {
        Task GetAndStoreAnalytics21ByActivationId(int activationId);
        Task PostAnalyticsLog21AndAnalyticsDetails21ByActivationId(Guid syncId, int activationId);
    }
}
