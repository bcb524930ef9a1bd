/*
 * Decides whether a content item may be played for the current product. It returns true to
 * proceed, or false after showing an alert and clearing IsValidate. It loads the stored analytics
 * and analytics-details records for the content, user and activation, and builds in-memory
 * defaults for whichever is missing. A missing analytics record is handled as a first play: only
 * the device, emulator and item-restriction checks run before LastPlayedAt is updated. Otherwise
 * it also computes the allowed watch time, seeds InitialData for resuming, and checks the
 * watch-time balance and attempt limits built from the product's serial-key settings and the local
 * debit total.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Pages;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Requires item.Id and CurrentProduct.TenantId to have values, since both are read with
        /// .Value. Each alert is awaited before returning false, so the caller resumes only after
        /// the user dismisses it.
        /// </summary>
        private async Task<bool> ValidateContentAction(Content item)
        {
            // Both lookups use the same key of content id, product id, user id and current
            // activation id, so the two records describe one user's use of one item under one
            // activation.
            var analytics = localDataService.GetAnalytics21ById(item.Id.Value, item.ProductId, settingsService.UserId, CurrentProduct.Id);
            var analyticsDetails = localDataService.GetAnalyticsDetailsById(item.Id.Value, item.ProductId, settingsService.UserId, CurrentProduct.Id);

            if (analyticsDetails == null)
            {
                // The default details record exists only in memory, with zero opens and zero watch
                // time. Nothing in this method stores it, so later reads of OpensDetails start
                // from 0.
                analyticsDetails = new AnalyticsDetails21
                {
                    ContentId = item.Id.Value,
                    ProductId = item.ProductId,
                    TenantId = CurrentProduct.TenantId.Value,
                    ActivationId = CurrentProduct.Id,
                    UserId = settingsService.UserId,
                    OpensDetails = 0,
                    WatchTimeInSecondsDetails = 0,
                    StartDateTimeDetails = DateTime.Now,
                    EndDateTimeDetails = DateTime.Now
                };
            }

            if (analytics == null)
            {
                // No analytics record means the item has never been tracked for this activation,
                // so every counter starts at zero and the first-play branch below runs.
                analytics = new Analytics21
                {
                    ContentId = item.Id.Value,
                    ProductId = item.ProductId,
                    TenantId = CurrentProduct.TenantId.Value,
                    ActivationId = CurrentProduct.Id,
                    LastPlayedAt = DateTime.Now,
                    UserId = settingsService.UserId,
                    ConsumedOpens = 0,
                    ConsumedWatchTime = 0,
                    AdditionalOpens = 0,
                    AdditionalWatchTime = 0f
                };

                // On first play the total watch time is the raw duration with no multiplier,
                // unlike the later path, which scales it by the serial-key watch-time factor.
                TotalWatchTimeinSeconds = Convert.ToInt32(item.DurationInSeconds);

                var newDeviceType = DependencyService.Get<IDeviceService>().DeviceLevel;
                // A DeviceLevel above 1 blocks playback unless the product is marked offline;
                // levels 0 and 1 pass.
                if (newDeviceType > 1)
                {
                    if (!CurrentProduct.IsOffline)
                    {
                        await this.CoreMethods.DisplayAlert("Not Allowed", "Mode not allowed for Amazon test readers", "OK");
                        IsValidate = false;
                        return false;
                    }
                }

                // The emulator check runs after the device-level check, so a device that fails
                // both sees only the first alert.
                if (DependencyService.Get<IDeviceService>().IsRunningOnVm())
                {
                    await this.CoreMethods.DisplayAlert("Device Mode", "Please Switch off test mode", "OK");
                    IsValidate = false;
                    return false;
                }

                // Only restriction type 2 limits playback to items listed in SerialKeyItems; other
                // values skip this test.
                if (CurrentProduct.RestrictionType == 2)
                {
                    var newActivationIds = CurrentProduct.SerialKeyItems;

                    // The content id is matched by its string form against
                    // CurrentProduct.SerialKeyItems.
                    if (!newActivationIds.Contains(item.Id.ToString()))
                    {
                        await CoreMethods.DisplayAlert("Device Restriction", "This device is already in use for a different product and cannot be used for this product in this edition", "OK");
                        IsValidate = false;
                        return false;
                    }
                }

                var newWatchTimeInSeconds = localDataService.WatchTimeInSecondsDebitForProductByActivationId(CurrentProduct.Id);
                var newModel = new ContentValidationTrackingModel((long)CurrentProduct.SerialKeyOpens, analytics.AdditionalOpens, analytics.ConsumedOpens, analyticsDetails.OpensDetails, CurrentProduct.SerialKeyWatchTime
                                           , analytics.AdditionalWatchTime, item.DurationInSeconds, analytics.ConsumedWatchTime, analyticsDetails.WatchTimeInSecondsDetails
                                           , (long)CurrentProduct.SerialKeyTotalAllowedDuration, newWatchTimeInSeconds, CurrentProduct.SerialKeyEWatchTimeType);

                // When the serial key sets a non-zero open limit, the resume position is reset so
                // the first play starts from zero.
                if (CurrentProduct.SerialKeyOpens != 0)
                {
                    InitialData.initialWatchTime = 0;
                    InitialData.IsFirstPlay = true;
                }
                // No balance or attempt check is made on this path before returning true.
                await UpdateContent(item, "LastPlayedAt", DateTime.Now);
                return true;
            }

            // For tracked items the timestamp is written before any check, so it is updated even
            // when a later check rejects playback.
            await UpdateContent(item, "LastPlayedAt", DateTime.Now);

            analytics.ActivationId = CurrentProduct.Id;
            var productDuration = CurrentProduct.SerialKeyTotalAllowedDuration;
            // SerialKeyTotalAllowedDuration is multiplied by 3600, so a value of 2 becomes 7200.
            ProductTotalAllowedDuration = productDuration * 3600;

            if (CurrentProduct.RestrictionType == 2)
            {
                var activationIds = CurrentProduct.SerialKeyItems;

                if (!activationIds.Contains(item.Id.ToString()))
                {
                    await CoreMethods.DisplayAlert("Device Restriction", "This device is already in use for a different product and cannot be used for this product in this edition", "OK");
                    IsValidate = false;
                    return false;
                }
            }

            // The local watch-time debit for this activation feeds the model, whose
            // WatchTimeInSecondsBalanceTotal and OpensBalanceTotal drive the limit checks below.
            var appconfigWatchTimeInSeconds = localDataService.WatchTimeInSecondsDebitForProductByActivationId(CurrentProduct.Id);
            var model = new ContentValidationTrackingModel((long)CurrentProduct.SerialKeyOpens, analytics.AdditionalOpens, analytics.ConsumedOpens, analyticsDetails.OpensDetails, CurrentProduct.SerialKeyWatchTime
                                       , analytics.AdditionalWatchTime, item.DurationInSeconds, analytics.ConsumedWatchTime, analyticsDetails.WatchTimeInSecondsDetails
                                       , (long)CurrentProduct.SerialKeyTotalAllowedDuration, appconfigWatchTimeInSeconds, CurrentProduct.SerialKeyEWatchTimeType);

            float consumedWatchTimeAdOn = 0;
            // consumedWatchTimeAdOn is a multiplier made of the serial-key watch time plus any
            // additional watch time. With SerialKeyWatchTime 2 and AdditionalWatchTime 0.5, a
            // 600-second item gives TotalWatchTimeinSeconds = (int)(600 * 2.5) = 1500.
            if (analytics.AdditionalWatchTime > 0)
            {
                consumedWatchTimeAdOn = CurrentProduct.SerialKeyWatchTime + analytics.AdditionalWatchTime;
            }
            else
            {
                consumedWatchTimeAdOn = CurrentProduct.SerialKeyWatchTime;
            }

            var productWatchtTime = item;
            long runWatchtime = productWatchtTime.DurationInSeconds;
            // The cast to int truncates any fractional seconds toward zero.
            TotalWatchTimeinSeconds = (int)(runWatchtime * consumedWatchTimeAdOn);

            // A non-zero ConsumedWatchTime becomes the resume position in InitialData, and
            // IsFirstPlay is still set to true.
            if (analytics.ConsumedWatchTime != 0)
            {
                InitialData.initialWatchTime = analytics.ConsumedWatchTime;
                InitialData.IsFirstPlay = true;
            }

            if (analytics.ExpirationDateTime > DateTime.Now)
            {
                await this.CoreMethods.DisplayAlert("Content Expired", "This content has expired and cannot be viewed. Please contact support to get this content unlocked again", "OK");
                IsValidate = false;
                return false;
            }

            var deviceType = DependencyService.Get<IDeviceService>().DeviceLevel;
            if (deviceType > 1)
            {
                if (!CurrentProduct.IsOffline)
                {
                    await this.CoreMethods.DisplayAlert("Not Allowed", "Mode not allowed for Amazon test readers", "OK");
                    IsValidate = false;
                    return false;

                }
            }

            if (DependencyService.Get<IDeviceService>().IsRunningOnVm())
            {
                await this.CoreMethods.DisplayAlert("Device Mode", "Please Switch off test mode", "OK");
                IsValidate = false;
                return false;
            }

            // A zero or negative balance blocks playback, with the alert title and message
            // supplied by the model.
            if (model.WatchTimeInSecondsBalanceTotal <= 0)
            {
                await this.CoreMethods.DisplayAlert(model.WatchTimeInSecondsBalanceTotalTitle, model.WatchTimeInSecondsBalanceTotalMessage, "OK");
                IsValidate = false;
                return false;
            }

            // For these four exact names only LastPlayedAt is updated; every other item also has
            // OpensDetails incremented. Nothing in this method stores the changed records.
            if (item.Name == "Lumi Plus" || item.Name == "doc? a series" || item.Name == "doc? talk" || item.Name == "doc?")
            {

                analytics.LastPlayedAt = DateTime.Now;
            }
            else
            {
                analyticsDetails.OpensDetails = analyticsDetails.OpensDetails + 1;
                analytics.LastPlayedAt = DateTime.Now;
            }

            // A SerialKeyOpens of 0 turns this check off, even when ConsumedWatchTime is positive.
            if (analytics.ConsumedWatchTime > CurrentProduct.SerialKeyOpens)
            {
                if (CurrentProduct.SerialKeyOpens != 0)
                {
                    await this.CoreMethods.DisplayAlert("Attempt Limit Exhaused", "You have reached your limit of attempts to view this content", "OK");
                    IsValidate = false;
                    return false;
                }

            }

            // The add-on limit applies only to products with a positive ValidityInDays.
            if (CurrentProduct.ValidityInDays > 0 && analytics.ConsumedWatchTime > model.OpensBalanceTotal)
            {
                await this.CoreMethods.DisplayAlert("Attempt Limit Exhaused", "You have reached your limit via Add-on attempts to view this content", "OK");
                IsValidate = false;
                return false;
            }

            // Reaching here means every check passed, and InitialData and TotalWatchTimeinSeconds
            // have already been set for the player.
            return true;
        }
    }
}
