/*
 * Handles the product page's navigation and diagnostics: leaving the page, resetting a module
 * search, showing an alert with a content item's watch-time accounting, and opening a clicked
 * content item in a viewer chosen by its type. The accounting alert combines locally stored
 * records for the item, user and product with the product's serial-key limits. Content clicks are
 * logged before the item is opened.
 */
using System;
using FreshMvvm;
using LiteDB;
using Microsoft.AppCenter.Analytics;
using ObroZa.Database;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Pages;
using Syncfusion.SfPdfViewer.XForms;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        private async void PopPage()
        {
            await CoreMethods.PopPageModel(true, true);
        }

        private async void ClearSearch(string searchCriteria, bool includeChildren)
        {
            // Clears the list and the search text before reloading the current module with an
            // empty filter, so earlier search results do not mix with the reloaded entries.
            ModulesAndContents.Clear();
            SearchedText = string.Empty;
            await LoadModules(String.Empty, CurrentModule.Id, false, 0, 12);
        }
        
        private async void ShowContentAnalytics(Content item)
        {
            ContentValidationTrackingModel model = null;
            string betterhtmlString = null;
            TimeSpan t = TimeSpan.FromSeconds(item.DurationInSeconds);
            // Formats the item's duration as hours, minutes and seconds, for example 3725 seconds
            // becomes 01:02:05.
            string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
            long pressedIntVarDauer = 0, pressedIntVarInhaltId = 0;
            
            Analytics21 analytics21Existing = localDataService.GetAnalytics21ById(item.Id.Value, item.ProductId, settingsService.UserId, CurrentProduct.Id);

            // A missing local record is replaced by a new empty instance, so the tracking model
            // below gets default counts instead of a null.
            if (analytics21Existing == null)
            {
                analytics21Existing = new Analytics21();
            }

            AnalyticsDetails21 analyticsDetailsExisting = localDataService.GetAnalyticsDetailsById(item.Id.Value, item.ProductId, settingsService.UserId, CurrentProduct.Id);

            if (analyticsDetailsExisting == null)
            {
                analyticsDetailsExisting = new AnalyticsDetails21();
            }

            // Watch time already debited for the whole product, not just this item.
            long watchtime = localDataService.WatchTimeInSecondsDebitForProductByActivationId(CurrentProduct.Id);
                
            // Serial-key limits, extra allowances, consumed amounts and detail records are
            // combined here so the model can compute what this content costs.
            model = new ContentValidationTrackingModel(CurrentProduct.SerialKeyOpens, analytics21Existing.AdditionalOpens, analytics21Existing.ConsumedOpens,
                analyticsDetailsExisting.OpensDetails, CurrentProduct.SerialKeyWatchTime, analytics21Existing.AdditionalWatchTime, item.DurationInSeconds, 
                analytics21Existing.ConsumedWatchTime, analyticsDetailsExisting.WatchTimeInSecondsDetails, CurrentProduct.SerialKeyTotalAllowedDuration, watchtime, CurrentProduct.SerialKeyEWatchTimeType);
                
            // The per-content watch time is cast to int before it is stored in the long variable.
            pressedIntVarDauer = (int)model.WatchTimeInSecondsFromContent;
            pressedIntVarInhaltId = (Int64)item.Id;
                
            betterhtmlString = model.WatchTimeInSecondsDebitTotal.ToString() ?? string.Empty;

            // Fields are joined in a fixed order and separated by semicolons: start date, total
            // watch time, formatted duration, content watch time, content id, debited total, then
            // the model's own text.
            string messageString = "Eintrag-Informationen: '" + item.StartDate + "'; " + item.TotalWatchTimeInSeconds + "; " + timeString + "; "
                                   + string.Format("{0}", pressedIntVarDauer) + string.Format("; {0}", pressedIntVarInhaltId) + "; "
                                   + betterhtmlString + "; " + model.ToString();

            await CoreMethods.DisplayAlert(item.Title, messageString, "Ja");
        }

        private async void LoadContentAsync(Content item)
        {
            Analytics.TrackEvent("ContentClicked");
            // isPlaying is logged before it is set, so the event records the state before this
            // click.
            Analytics.TrackEvent($"OnContentClicked: Title={item.Title}, Type={item.EContentType}, ContentId={item.Id}, ActivityId={CurrentProduct.Id}, ModuleId={CurrentModule.Id}, ModuleTitle={CurrentModule.Title}, isPlaying={isPlaying}");
            isPlaying = true;

            switch (item.EContentType)
            {
                case 1:
                    await CoreMethods.PushPageModel<ViewPdfPageModel>(item, modal: false);
                    break;
                case 2:
                    await CoreMethods.PushPageModel<BrowserPageModel>(item, modal: false);
                    break;
                case 3:
                    // Stores the item and target name globally before the video page is pushed, so
                    // the video player can be pushed again later.
                    App.rePushVideoPlayerPageModel = new RePushVideoPlayerPageModel() { PushPageModelString = "VideoPlayerPageModel", PushItem = item };
                    await CoreMethods.PushPageModel<M3U8PlayVideoPageModel>(item, modal: false);
                    break;
                
                // Unsupported content types only show an alert and return without navigating.
                default:
                    await CoreMethods.DisplayAlert("Anzeige", "Der Inhalt-Typ wird nicht unterstützt.", "Ok, ich verstehe");
                    return;
            }
        }

        /// <summary>
        /// Opens the module's content list: the list drills down into the module.
        /// </summary>
        private async void LoadModuleAsync(Module item)
        {
            ReverseInit(item);
        }
    }
}
