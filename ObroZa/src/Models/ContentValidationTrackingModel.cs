/*
 * Tracks a user's allowance for content in two measures, opens and watch time. Credits come from a
 * serial key and from analytics, and debits are recorded by analytics. Each constructor only
 * stores raw figures. Every total, balance, TimeSpan and Portuguese message is computed on each
 * read, so a later change to a settable debit shows up at once. The four-argument constructor
 * leaves all watch-time figures at zero.
 */
using System;
using Xamarin.Essentials;

namespace ObroZa.Models
{
    public class ContentValidationTrackingModel
    {
        /// <summary>
        /// Only the open counts are set here, so the watch-time credit is zero. The product message
        /// is empty because its hour credit is not above zero.
        /// </summary>
        public ContentValidationTrackingModel(long opensCreditFromSerialKey, long opensCreditAdditionalFromAnalytics, 
                                              long opensDebitFromAnalytics, long opensDebitFromAnalyticsDetails)
        {
            OpensCreditFromSerialKey = opensCreditFromSerialKey;
            OpensCreditAdditionalFromAnalytics = opensCreditAdditionalFromAnalytics;
            OpensDebitFromAnalytics = opensDebitFromAnalytics;
            OpensDebitFromAnalyticsDetails = opensDebitFromAnalyticsDetails;
        }

        /// <summary>
        /// Watch-time credits are floats because they act as multipliers of the content's length,
        /// while the product credit comes in whole hours.
        /// </summary>
        public ContentValidationTrackingModel(long opensCreditFromSerialKey, long opensCreditAdditionalFromAnalytics,
                                      long opensDebitFromAnalytics, long opensDebitFromAnalyticsDetails,
                                      float watchTimeCreditFromSerialKey, float watchTimeCreditAdditionalFromAnalytics,
                                      long watchTimeInSecondsFromContent, long watchTimeInSecondsDebitFromAnalytics,
                                      long watchTimeInSecondsDebitFromAnalyticsDetails, long watchTimeInHoursCreditForProduct,
                                      long watchTimeInSecondsDebitForProduct, int eWatchTimeType)
        {
            OpensCreditFromSerialKey = opensCreditFromSerialKey;
            OpensCreditAdditionalFromAnalytics = opensCreditAdditionalFromAnalytics;

            OpensDebitFromAnalytics = opensDebitFromAnalytics;
            OpensDebitFromAnalyticsDetails = opensDebitFromAnalyticsDetails;

            WatchTimeCreditFromSerialKey = watchTimeCreditFromSerialKey;
            WatchTimeCreditAdditionalFromAnalytics = watchTimeCreditAdditionalFromAnalytics;

            WatchTimeInSecondsFromContent = watchTimeInSecondsFromContent;

            WatchTimeInSecondsDebitFromAnalytics = watchTimeInSecondsDebitFromAnalytics;
            WatchTimeInSecondsDebitFromAnalyticsDetails = watchTimeInSecondsDebitFromAnalyticsDetails;

            WatchTimeInHoursCreditForProduct = watchTimeInHoursCreditForProduct;
            WatchTimeInSecondsDebitForProduct = watchTimeInSecondsDebitForProduct;

            EWatchTimeType = eWatchTimeType;
        }

        // Opens
        public long OpensCreditFromSerialKey { get; private set; } = 0;
        public long OpensCreditAdditionalFromAnalytics { get; private set; } = 0;
        public long OpensDebitFromAnalytics { get; private set; } = 0;
        /// <summary>
        /// Unlike the other open figures, this one is settable from outside. A new value flows into
        /// OpensDebitTotal and the balance on their next read.
        /// </summary>
        public long OpensDebitFromAnalyticsDetails { get; set; } = 0;
        public long OpensCreditTotal => OpensCreditFromSerialKey + OpensCreditAdditionalFromAnalytics;
        public long OpensDebitTotal => OpensDebitFromAnalytics + OpensDebitFromAnalyticsDetails;
        public long OpensBalanceTotal => OpensCreditTotal - OpensDebitTotal;
        public string OpensBalanceTotalTitle => $"OPENS DISPONÍVEIS";
        /// <summary>
        /// Shows one less than the balance. With credits 8+2 and debits 2+1, the balance is 7 and
        /// the text reads "6 de 10 opens restantes."
        /// </summary>
        public string OpensBalanceTotalMessage => $"{OpensBalanceTotal - 1} de {OpensCreditTotal} opens restantes.";

        // WatchTime
        public float WatchTimeCreditFromSerialKey { get; private set; } = 0;
        public float WatchTimeCreditAdditionalFromAnalytics { get; private set; } = 0;
        public float WatchTimeCreditTotal => WatchTimeCreditFromSerialKey + WatchTimeCreditAdditionalFromAnalytics;
        public long WatchTimeInSecondsFromContent { get; private set; } = 0;
        /// <summary>
        /// The credit is a multiple of the content's own length, cut to whole seconds by the cast.
        /// For example, 3600 seconds times a credit of 1.5 gives 5400.
        /// </summary>
        public long WatchTimeInSecondsCreditTotal => (long)(WatchTimeInSecondsFromContent * WatchTimeCreditTotal);
        public TimeSpan WatchTimeInSecondsCreditTotalTimeSpan => TimeSpan.FromSeconds(WatchTimeInSecondsCreditTotal);
        public long WatchTimeInHoursCreditForProduct { get; private set; } = 0;
        /// <summary>
        /// Product credit is given in hours and turned into seconds here, so 2 hours is 7200
        /// seconds. The balance below subtracts the settable product debit from it.
        /// </summary>
        public long WatchTimeInSecondsCreditForProduct => WatchTimeInHoursCreditForProduct * 3600;
        public long WatchTimeInSecondsDebitForProduct { get; set; } = 0;
        public long WatchTimeInSecondsBalanceForProduct => WatchTimeInSecondsCreditForProduct - WatchTimeInSecondsDebitForProduct;
        public string WatchTimeInSecondsBalanceForProductTitle => $"HORAS DISPONÍVEIS";
        public TimeSpan WatchTimeInSecondsDebitForProductTimeSpan => TimeSpan.FromSeconds(WatchTimeInSecondsDebitForProduct);
        public TimeSpan WatchTimeInSecondsCreditForProductTimeSpan => TimeSpan.FromSeconds(WatchTimeInSecondsCreditForProduct);
        /// <summary>
        /// Empty when no product hours are credited. TimeSpan.Hours counts only the hours within a
        /// day, so 25 hours shows as 01:00:00.
        /// </summary>
        public string WatchTimeInSecondsBalanceForProductMessage => (WatchTimeInHoursCreditForProduct > 0) ?
                 $"{string.Format("{0:D2}:{1:D2}:{2:D2}", WatchTimeInSecondsDebitForProductTimeSpan.Hours, WatchTimeInSecondsDebitForProductTimeSpan.Minutes, WatchTimeInSecondsDebitForProductTimeSpan.Seconds)} de {string.Format("{0:D2}:{1:D2}:{2:D2}", WatchTimeInSecondsCreditForProductTimeSpan.Hours, WatchTimeInSecondsCreditForProductTimeSpan.Minutes, WatchTimeInSecondsCreditForProductTimeSpan.Seconds)} para o produto."
                 : "";

        public long WatchTimeInSecondsDebitFromAnalytics { get; private set; } = 0;
        public long WatchTimeInSecondsDebitFromAnalyticsDetails { get; set; } = 0;
        public long WatchTimeInSecondsDebitTotal => WatchTimeInSecondsDebitFromAnalytics + WatchTimeInSecondsDebitFromAnalyticsDetails;
        public TimeSpan WatchTimeInSecondsDebitTotalTimeSpan => TimeSpan.FromSeconds(WatchTimeInSecondsDebitTotal);
        /// <summary>
        /// Goes below zero when debits pass the credit. With 5400 seconds credited and 6000
        /// debited, it is -600.
        /// </summary>
        public long WatchTimeInSecondsBalanceTotal => WatchTimeInSecondsCreditTotal - WatchTimeInSecondsDebitTotal;
        public string WatchTimeInSecondsBalanceTotalTitle => $"REVISÃO NECESSÁRIA";
        /// <summary>
        /// Uses the same hh:mm:ss form as the product message. For example, 1800 seconds debited of
        /// 5400 credited reads "Você assistiu 00:30:00 de 01:30:00 em conteúdo."
        /// </summary>
        public string WatchTimeInSecondsBalanceTotalMessage => $"Você assistiu {string.Format("{0:D2}:{1:D2}:{2:D2}", WatchTimeInSecondsDebitTotalTimeSpan.Hours, WatchTimeInSecondsDebitTotalTimeSpan.Minutes, WatchTimeInSecondsDebitTotalTimeSpan.Seconds)} de {string.Format("{0:D2}:{1:D2}:{2:D2}", WatchTimeInSecondsCreditTotalTimeSpan.Hours, WatchTimeInSecondsCreditTotalTimeSpan.Minutes, WatchTimeInSecondsCreditTotalTimeSpan.Seconds)} em conteúdo.";

        public int EWatchTimeType { get; set; }
        /// <summary>
        /// Neither this figure nor the device fields below are set by any constructor. They keep
        /// their defaults until a caller assigns them.
        /// </summary>
        public long WatchTimeInSecondsDebitForAnalyticsLog { get; set; } = 0;

        public string AllowedDevices { get; set; }
        public bool AllowSecondScreen { get; set; } = false;


        /// <summary>
        /// Joins the opens message and the total watch-time message on two lines. The product
        /// message is left out.
        /// </summary>
        public override string ToString()
        {
            return $"{OpensBalanceTotalMessage}\n{WatchTimeInSecondsBalanceTotalMessage}";
        }
    }

}
