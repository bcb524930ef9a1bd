using System;
using FreshMvvm;
using LiteDB;
using Microsoft.AppCenter.Analytics;
using ObroZa.Database;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Pages;
using Syncfusion.DataSource;
using Syncfusion.SfPdfViewer.XForms;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        private async void PopPage()
        {
            await CoreMethods.PopPageModel(true, true);
        }

        private async void OnCoopClicked(string searchCriteria, bool includeChildren)
        {
            ProductsList.Clear();
            SearchedText = string.Empty;
            await SyncProductAsync(String.Empty, false, 0, 12, _dataService.GetCoopId());
        }
        
        /// <summary>
        /// Shows the stored viewing statistics for one content item in an alert; nothing here
        /// writes to storage. Missing records are replaced by empty instances, so their fields fall
        /// back to defaults instead of failing.
        /// </summary>
        private async void SaveContentAnalyticsAsync(Content item)
        {
            ContentValidationTrackingModel model = null;
            string betterhtmlString = null;
            // Hours wrap at 24, so a duration of 90061 seconds (1 day, 1 h, 1 min, 1 s) shows as
            // "01:01:01".
            TimeSpan t = TimeSpan.FromSeconds(item.WiedergabeDauerInSekunden);
            string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
            long pressedIntVarDauer = 0, pressedIntVarInhaltId = 0;
            
            // item.Id must have a value; Id.Value throws when it is null.
            Analytics21 analytics21Existing = localDataService.GetAnalytics21ById(item.Id.Value, item.Datenbank, _dataService.GetModuleId(), _dataService.GetActivationId());

            if (analytics21Existing == null)
            {
                analytics21Existing = new Analytics21();
            }

            AnalyticsDetails21 analyticsDetailsExisting = localDataService.GetAnalyticsDetailsById(item.Id.Value, item.Datenbank, _dataService.GetModuleId(), _dataService.GetActivationId());

            if (analyticsDetailsExisting == null)
            {
                analyticsDetailsExisting = new AnalyticsDetails21();
            }

            // Watch time is read for the whole activation, not for this item.
            long watchtime = localDataService.WatchTimeInSecondsDebitForProductByActivationId(_dataService.GetActivationId());
                
            model = new ContentValidationTrackingModel(_dataService.GetUserId(), analytics21Existing.Created, analytics21Existing.LastEditing,
                analyticsDetailsExisting.ActionId, _dataService.GetActivationId(), analytics21Existing.ResultNumeric, item.WiedergabeDauerInSekunden, 
                analytics21Existing.ResultText, analyticsDetailsExisting.AdditionalFree, _dataService.GetModuleId(), watchtime, _dataService.GetCoopId());
                
            // The cast to int overflows for durations above int.MaxValue seconds before widening
            // back to long.
            pressedIntVarDauer = (int)model.WiedergabeDauerInSekunden;
            pressedIntVarInhaltId = (Int64)model.ContentId;
                
            // ToString never returns null, so the fallback to an empty string never applies.
            betterhtmlString = model.WatchTimeInSeconds.ToString() ?? string.Empty;

            string messageString = "Eintrag-Informationen: '" + item.Created + "'; " + item.LernzeitInSekunden + "; " + timeString + "; "
                                   + string.Format("{0}", pressedIntVarDauer) + string.Format("; {0}", pressedIntVarInhaltId) + "; "
                                   + betterhtmlString + "; " + model.ResultText;

            await CoreMethods.DisplayAlert(item.Titel, messageString, "Ja");
        }

        private async void LoadContentAsync(Content item)
        {
            _appCenterService.TrackingModuleViewed("ContentClicked");
            // isPlaying is logged before it is set, so the event records the state from the
            // previous click.
            Analytics.TrackEvent($"OnContentClicked: Title={item.Titel}, Type={item.Art}, ContentId={item.Id}, ActivityId={_dataService.GetActivationId()}, ModuleId={_dataService.GetModuleId()}, ModuleTitle={_dataService.GetTitle()}, isPlaying={isPlaying}");
            isPlaying = true;
            
            // Stored before navigating so the opened page can tell where it came from.
            _dataService.SetPreviousPage(this.GetType().Name);
            switch (item.Art)
            {
                case 1:
                    await CoreMethods.PushPageModel<PDFViewerPageModel>(item, modal: false);
                    break;
                case 2:
                    await CoreMethods.PushPageModel<ArticlePageModel>(item, modal: false);
                    break;
                case 3:
                    // Stored on App so the video page can be pushed again later with the same
                    // item.
                    App.rePushVideoPlayerPageModel = new RePushVideoPlayerPageModel() { PushPageModelString = "VideoPlayerPageModel", PushItem = item };
                    await CoreMethods.PushPageModel<PlatformPlayVldVideoByAwsS3MediaPlayerPageModel>(item, modal: false);
                    break;
                
                // Unknown content types only show an alert and leave the current page in place.
                default:
                    await CoreMethods.DisplayAlert("Anzeige", "Der Inhalt-Typ wird nicht unterstützt.", "Ok, ich verstehe");
                    return;
            }
        }

        /// <summary>
        /// Opens the module's content list and records this page as the previous one.
        /// </summary>
        private async void LoadModuleAsync(Module item)
        {
            _dataService.SetPreviousPage(this.GetType().Name);
            await CoreMethods.PushPageModel<ContentPageModel>(item, modal: false);
        }
    }
}
