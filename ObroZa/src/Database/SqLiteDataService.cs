/*
 * Keeps analytics records in a local SQLite file: one table of summary rows, one of detail rows
 * and one of log entries, all keyed by an activation id. The constructor opens the connection and
 * creates the tables, so every other method can assume a live connection. Writes and some reads
 * run under one lock, which all instances of the class share. Callers save details and logs one at
 * a time, replace the summary rows for an activation in bulk, and later read them back, total the
 * watch time or delete them by activation.
 */
using ObroZa.Contracts;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ObroZa.Database
{
    public class SqLiteDataService : ILocalDataService
    {
        SQLiteConnection _connection;
        /// <summary>
        /// Static, so two service instances still serialize their writes against each other.
        /// </summary>
        static object locker = new object();

        /// <summary>
        /// The store opens when the service is made, so it is ready for the first call.
        /// </summary>
        public SqLiteDataService()
        {
            Initialize();
        }

        /// <summary>
        /// Does nothing once a connection exists, so calling it again keeps the open connection and
        /// its tables.
        /// </summary>
        public void Initialize()
        {
            if (_connection is null)
            {
                var databasePath = DependencyService.Get<IDeviceService>().AppDir();

                // Both branches open the same file name in the app directory; only the non-UWP
                // branch passes a key and an action that sets UTF-8 encoding. The true argument
                // stores DateTime values as ticks.
                if (global::Xamarin.Forms.Device.RuntimePlatform != "UWP")
                {
                    var path = System.IO.Path.Combine(databasePath, string.Format("{0}", "nr.db"));
                    var options = new SQLiteConnectionString(path, true, "YOUR_DATABASE_KEY", conn => conn.Execute("PRAGMA encoding = 'UTF-8'"));
                    _connection = new SQLiteConnection(options);
                }
                else
                {
                    databasePath = System.IO.Path.Combine(databasePath, "nr.db");
                    var options = new SQLiteConnectionString(databasePath, true);
                    _connection = new SQLiteConnection(options);
                }

                // CreateTable creates each table if it is missing and adds new columns to an
                // existing one, so this is also safe on an existing file.
                _connection.CreateTable<Analytics21>();
                _connection.CreateTable<AnalyticsDetails21>();
                _connection.CreateTable<AnalyticsLog21>();
            }
        }        

        public Analytics21 GetAnalytics21ById(int ContentId, int ProductId, int UserId, int activationId)
        {
            lock (locker)
            {
                return _connection.Table<Analytics21>().FirstOrDefault(a => (a.ActivationId == activationId) && (a.ContentId == ContentId) && (a.ProductId == ProductId) && (a.UserId == UserId));
            }
        }

        public AnalyticsDetails21 GetAnalyticsDetailsById(int ContentId, int ProductId, int UserId, int ActivationId)
        {
            lock (locker)
            {
                return _connection.Table<AnalyticsDetails21>().FirstOrDefault(a => (a.ContentId == ContentId) && (a.ProductId == ProductId) && (a.UserId == UserId) && (a.ActivationId == ActivationId));
            }
        }

        /// <summary>
        /// A null list leaves the table untouched, but an empty list still deletes every row for
        /// the activation and inserts nothing.
        /// </summary>
        public void PostAnalyticsByActivationId(List<Analytics21> analytics21sByActivationId, long activationId)
        {
            lock (locker)
            {
                if (analytics21sByActivationId != null)
                {
                    var sqlDelete = "delete from  Analytics21 where ActivationId = ?";

                    // The delete runs outside the transaction that InsertAll opens, so a failed
                    // insert leaves the activation with no summary rows.
                    _connection.Execute(sqlDelete, activationId);
                    _connection.InsertAll(analytics21sByActivationId, true);
                    
                }
            }
        }

        /// <summary>
        /// Upserts on the four-key match; null input returns 0 without touching the store.
        /// </summary>
        public int SaveAnalyticsDetails(AnalyticsDetails21 analyticsDetails21)
        {
            if (analyticsDetails21 is null)
                return 0;

            lock (locker)
            {
                var analyticDetail = _connection.Table<AnalyticsDetails21>().FirstOrDefault(a => a.ActivationId == analyticsDetails21.ActivationId && a.UserId == analyticsDetails21.UserId && a.ContentId == analyticsDetails21.ContentId && a.ProductId == analyticsDetails21.ProductId);

                if (analyticDetail != null)
                {                   
                    var id = analyticDetail.RowId;
                    // The incoming object takes the stored RowId, so Update overwrites the
                    // existing row instead of adding one, and the return below reports that id.
                    analyticDetail = analyticsDetails21;
                    analyticDetail.RowId = id;
                    _connection.Update(analyticDetail);
                    return analyticsDetails21.RowId;
                }
                else
                {
                    _connection.Insert(analyticsDetails21);
                    return analyticsDetails21.RowId;
                }  
            }
        }

        public int SaveAnalyticsLog(AnalyticsLog21 analyticsLog21)
        {
            int Id;
            lock (locker)
            {
                // Reads Id before the insert, so the caller gets the value the object had when
                // passed in.
                Id = analyticsLog21.Id;
                _connection.Insert(analyticsLog21);
            }

            return Id;
        }

        /// <summary>
        /// Unlike the writes, this read does not take the lock.
        /// </summary>
        public List<AnalyticsLog21> GetAnalyticsLogsByActivationId(long activationId)
        {
            return _connection.Table<AnalyticsLog21>().Where(a => a.ActivationId == activationId).ToList();
           
        }

        public List<AnalyticsDetails21> GetAnalyticsDetailsByActivationId(long activationId)
        {
            return _connection.Table<AnalyticsDetails21>().Where(a => a.ActivationId == activationId).ToList();

        }

        public void DeleteAnalyticsLogsByActivationId(long activationId)
        {
            lock (locker)
            {
                var sqlDelete = "delete from  AnalyticsLog21 where ActivationId = ?";
                _connection.Execute(sqlDelete, activationId);
            }
        }

        public void DeleteAnalyticsDetailsByActivationId(long activationId)
        {
            lock (locker)
            {
                var sqlDelete = "delete from  AnalyticsDetails21 where ActivationId = ?";
                _connection.Execute(sqlDelete, activationId);
            }
        }

        public bool HasAnalyticsDetails21(long activationId)
        {
            var analyticsDetails21Count = _connection.Table<AnalyticsDetails21>().Where(a => a.ActivationId == activationId).Count();

            return analyticsDetails21Count > 0 ? true : false;
        }

        public DateTime GetLastSyncDateByActivationId(long activationId)
        {
            var analytic21 = _connection.Table<Analytics21>().FirstOrDefault(a => a.ActivationId == activationId);
            // With no summary row for the activation, the current local time stands in as the last
            // sync date.
            return (analytic21 != null) ? analytic21.LastSyncDate : DateTime.Now;
        }

        /// <summary>
        /// Adds detail watch time to consumed summary time for one activation. Example: details of
        /// 120 and 30 seconds plus a summary of 600 give 750; with no rows in either table both
        /// sums are 0.
        /// </summary>
        public long WatchTimeInSecondsDebitForProductByActivationId(long activationId)
        {
            var analyticDetails21 = _connection.Table<AnalyticsDetails21>().Where(a => a.ActivationId == activationId).Sum(a => a.WatchTimeInSecondsDetails);
            var analytics21 = _connection.Table<Analytics21>().Where(a => a.ActivationId == activationId).Sum(a => a.ConsumedWatchTime);

            return analyticDetails21 + analytics21;
        }
    }
}
