/*
 * Declares analytics sync with a token: posting log and detail lists, each reporting a bool, and
 * getting analytics records by activation id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObroZa.Database;

namespace ObroZa.Services.Sync
{
    public interface ISyncService
    {
       
        Task<bool> PostAnalyticsLog21(string token, List<AnalyticsLog21> analyticsLogs);
        Task<bool> PostAnalyticsDetails21(string token, List<AnalyticsDetails21> analyticsDetails);

        Task<List<Analytics21>> GetAnalytics21ByActivationId(int activationId, string token);
    }
}
