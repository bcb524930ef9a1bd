/*
 * Belongs to the product page model. It signs short-lived S3 URLs, exposes commands that pass a
 * tapped module or content item to their handlers, and works out a content item's progress
 * fraction. That fraction comes from stored analytics rows plus the activation's watch-time debit.
 * UpdateContentProgress reads CurrentProduct, localDataService and settingsService, so those must
 * be set before it runs.
 */
using System;
using System.Dynamic;
using System.Net.Http;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using FreshMvvm;
using Newtonsoft.Json;
using ObroZa.Database;
using ObroZa.Helpers;
using ObroZa.Models;
using Serenity;
using Serenity.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using ObroZa.PageModels;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Signs a GET request for the bucket and key that expires 60 seconds after creation. Any
        /// exception is only written to the console and yields an empty string, so callers must
        /// treat "" as failure.
        /// </summary>
        public string GenerateUrl(Amazon.S3.IAmazonS3 soldatixS3Client, string bucketsName, string m3u8file)
        {
            string bucket = bucketsName;
            string objectKey = m3u8file; 
            string urlString = "";
                try
                {
                    Amazon.S3.Model.GetPreSignedUrlRequest request = new Amazon.S3.Model.GetPreSignedUrlRequest()
                    {
                        BucketName = bucket,
                        Key = objectKey,
                        Expires = DateTime.UtcNow.AddSeconds(60)
                    };
                    urlString = soldatixS3Client.GetPreSignedURL(request);
                }
                catch (AmazonS3Exception e)
                {
                    Console.WriteLine("Error encountered on server. Message:'{0}' when writing an object", e.Message);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Unknown encountered on server. Message:'{0}' when writing an object", e.Message);
                }
            return urlString;
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public Command UnTappedCommand => new Command<Module>(LoadModuleAsync);

        private void UpdateContentProgress(Content content)
        {
            Database.Analytics21 analytics21 = localDataService.GetAnalytics21ById(content.Id.Value, content.ProductId, settingsService.UserId, CurrentProduct.Id);

            // A missing row is replaced by a default-constructed one, so the tracking model below
            // receives default counters instead of null.
            if (analytics21 == null)
            {
                analytics21 = new Analytics21();
            }

            AnalyticsDetails21 analyticsDetails21 = localDataService.GetAnalyticsDetailsById(content.Id.Value, content.ProductId, settingsService.UserId, CurrentProduct.Id);

            if (analyticsDetails21 == null)
            {
                analyticsDetails21 = new AnalyticsDetails21();
            }

            // Watch time is read for the whole activation, not for this content alone, and passed
            // to the tracking model with the watch-time type.
            long completedSeconds = localDataService.WatchTimeInSecondsDebitForProductByActivationId(CurrentProduct.Id);

            ContentValidationTrackingModel obj = new ContentValidationTrackingModel(CurrentProduct.SerialKeyOpens,
                analytics21.AdditionalOpens, analytics21.ConsumedOpens, analyticsDetails21.OpensDetails, CurrentProduct.SerialKeyWatchTime,
                analytics21.AdditionalWatchTime, content.DurationInSeconds, analytics21.ConsumedWatchTime,
                analyticsDetails21.WatchTimeInSecondsDetails, CurrentProduct.SerialKeyTotalAllowedDuration, completedSeconds, CurrentProduct.SerialKeyEWatchTimeType);

            // Debit 0 gives 0. Debit 300 with credit 600 gives 0.5. Debit 700 with credit 600 is
            // clamped to 1. A zero credit with a positive debit also takes the clamp branch, so no
            // division by zero occurs.
            content.CoursePercentage = obj.WatchTimeInSecondsDebitTotal == 0d ? 0d : obj.WatchTimeInSecondsDebitTotal > obj.WatchTimeInSecondsCreditTotal ? 1d : (double)obj.WatchTimeInSecondsDebitTotal / (double)obj.WatchTimeInSecondsCreditTotal;
            // Set even when the fraction is 0.
            content.IsProgress = true;
        }

        public Command ContentInfoCommand => new Command<Content>(ShowContentAnalytics);
    }
}
