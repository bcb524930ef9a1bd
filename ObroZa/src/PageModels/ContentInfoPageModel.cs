/*
 * Builds the display values for a page that shows one content item and its usage figures. Init
 * takes an ActiveProductAndContent and fetches the stored analytics and detail records, plus the
 * watch time debited for the activation, through the injected ILocalDataService. It passes these,
 * with the product's serial-key limits, to ContentValidationTrackingModel. The totals that model
 * computes are copied into bindable properties, and each one raises PropertyChanged only when its
 * value changes. Until Init runs with non-null data, the properties stay null or zero.
 */
using System;
using Xamarin.Forms;
using FreshMvvm;
using ObroZa.Database;
using ObroZa.Models;

namespace ObroZa.PageModels
{
    public class ContentInfoPageModel : FreshBasePageModel
    {
        private ActiveProductAndContent _activeProductContent;
        public ActiveProductAndContent ActiveProductContent
        {
            get => _activeProductContent;
            set
            {
                // Equality here is the object's own Equals, so setting an equal instance sends no
                // change notification.
                if (Equals(_activeProductContent, value)) return;
                _activeProductContent = value;
                RaisePropertyChanged();
            }
        }

        private string _fileSizeinString;
        public string FileSizeinString
        {
            get => _fileSizeinString;
            set
            {
                // The comparison is ordinal, so a value that differs only in letter case still
                // counts as a change and notifies the view.
                if (string.Equals(_fileSizeinString, value, StringComparison.Ordinal)) return;
                _fileSizeinString = value;
                RaisePropertyChanged();
            }
        }
        private string _timeConversion;
        public string TimeConversion
        {
            get => _timeConversion;
            set
            {
                if (string.Equals(_timeConversion, value, StringComparison.Ordinal)) return;
                _timeConversion = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set once by the constructor and used only in Init to read stored analytics.
        /// </summary>
        private ILocalDataService _localDataService;

        public ContentInfoPageModel(ILocalDataService localDataService)
        {
            _localDataService = localDataService;
        }

        private int _productOpens;
        public int ProductOpens
        {
            get => _productOpens;
            set
            {
                if (_productOpens == value) return;
                _productOpens = value;
                RaisePropertyChanged();
            }
        }

        private string _productWatchTimeInTime;
        public string ProductWatchTimeInTime
        {
            get => _productWatchTimeInTime;
            set
            {
                if (string.Equals(_productWatchTimeInTime, value, StringComparison.Ordinal)) return;
                _productWatchTimeInTime = value;
                RaisePropertyChanged();
            }
        }

        private string _productOpensMessage;
        public string ProductOpensMessage
        {
            get => _productOpensMessage;
            set
            {
                if (string.Equals(_productOpensMessage, value, StringComparison.Ordinal)) return;
                _productOpensMessage = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Held as a double because it is set from the opens debited plus one.
        /// </summary>
        private double _consumeOpens;

        public double ConsumeOpens
        {
            get =>_consumeOpens;
            set
            {
                if (_consumeOpens == value) return;
                _consumeOpens = value;
                RaisePropertyChanged();
            }
        }

        private string _consumeWatchTimeInTime;
        public string ConsumeWatchTimeInTime
        { 
            get => _consumeWatchTimeInTime;
            set
            {
                if (string.Equals(_consumeWatchTimeInTime, value, StringComparison.Ordinal)) return;
                _consumeWatchTimeInTime = value;
                RaisePropertyChanged();
            }
        }

        private string _contentTitle;
        public string ContentTitle
        { 
            get => _contentTitle;
            set
            {
                if (string.Equals(_contentTitle, value, StringComparison.Ordinal)) return;
                _contentTitle = value;
                RaisePropertyChanged();
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // With null initData nothing is loaded, and every display property keeps its default.
            if (initData != null)
            {
                // A non-null initData of any other type makes this cast throw
                // InvalidCastException.
                ActiveProductContent = (ActiveProductAndContent) initData;
                // The content's Id is read with .Value, so a content without an Id throws before
                // any lookup runs.
                var analytics21 = _localDataService.GetAnalytics21ById(ActiveProductContent.ActiveContent.Id.Value, ActiveProductContent.ActiveContent.ProductId, ActiveProductContent.ActiveProduct.UserId, ActiveProductContent.ActiveProduct.Id);
                // A missing record is replaced by a new Analytics21, so the calculation below runs
                // on that object's defaults instead of failing on null.
                if (analytics21 == null)
                {
                    analytics21 = new Analytics21();
                }
                var analyticsDetails21 = _localDataService.GetAnalyticsDetailsById(ActiveProductContent.ActiveContent.Id.Value, ActiveProductContent.ActiveContent.ProductId, ActiveProductContent.ActiveProduct.UserId, ActiveProductContent.ActiveProduct.Id);
                // The detail record gets the same fallback, so OpensDetails and
                // WatchTimeInSecondsDetails are always read from an object.
                if (analyticsDetails21 == null)
                {
                    analyticsDetails21 = new AnalyticsDetails21();
                }
                // This debit is looked up only by the activation Id, without the content or user
                // Ids used in the two lookups above.
                var watchTimeInSecondsDebitForProductByActivationId = _localDataService.WatchTimeInSecondsDebitForProductByActivationId(ActiveProductContent.ActiveProduct.Id);
                var span = TimeSpan.FromSeconds(ActiveProductContent.ActiveContent.DurationInSeconds);
                // The argument order must match the constructor's parameters, because several
                // neighbouring arguments may share a type and a swap would not fail to compile.
                var conversionModel = new ContentValidationTrackingModel(
                    ActiveProductContent.ActiveProduct.SerialKeyOpens,
                    analytics21.AdditionalOpens,
                    analytics21.ConsumedOpens,
                    analyticsDetails21.OpensDetails,
                    ActiveProductContent.ActiveProduct.SerialKeyWatchTime,
                    analytics21.AdditionalWatchTime,
                    ActiveProductContent.ActiveContent.DurationInSeconds,
                    analytics21.ConsumedWatchTime,
                    analyticsDetails21.WatchTimeInSecondsDetails,
                    ActiveProductContent.ActiveProduct.SerialKeyTotalAllowedDuration,
                    watchTimeInSecondsDebitForProductByActivationId,
                    ActiveProductContent.ActiveProduct.SerialKeyEWatchTimeType);
                // The int cast drops any fractional part of the credit total, so a total of 4.7
                // would show as 4.
                ProductOpens = (int)conversionModel.OpensCreditTotal;
                // Shows one more opening than the opens debited, so the figure includes the
                // next opening.
                ConsumeOpens = conversionModel.OpensDebitTotal + 1;
                // The size is copied as the ready-formatted string stored on the content.
                FileSizeinString = ActiveProductContent.ActiveContent.FileSizeinString;
                // Hours is the hour component without days. For example, 3725 seconds shows as
                // 1h:2m:5s, but 90000 seconds shows as 1h:0m:0s because the full day is not shown.
                TimeConversion = string.Format("{0}h:{1}m:{2}s", span.Hours, span.Minutes, span.Seconds);
                // The spans are shown in their own ToString format, not the h/m/s pattern used for
                // TimeConversion.
                ProductWatchTimeInTime = conversionModel.WatchTimeInSecondsCreditTotalTimeSpan.ToString();
                ConsumeWatchTimeInTime = conversionModel.WatchTimeInSecondsDebitTotalTimeSpan.ToString();
                ProductOpensMessage = conversionModel.OpensBalanceTotalMessage;
                ContentTitle = ActiveProductContent.ActiveContent.Title;
            }
        }

        /// <summary>
        /// Each read of this property creates a new Command. PopPageModel is called with modal and
        /// animate both true.
        /// </summary>
        public Command BackCommand => new Command(async () =>
        {
            await CoreMethods.PopPageModel(true, true);
        });
    }
}
