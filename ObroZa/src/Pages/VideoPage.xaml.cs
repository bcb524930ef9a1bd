/*
 * Plays a video and meters watch time against stored analytics records. The constructor starts a
 * one-second timer, and each tick counts a second while the player reports Playing. Every 30
 * counted seconds, the tick reloads the analytics records for the current content, product and
 * user, adds 30 seconds to each and saves the detail record. It closes the page with an alert once
 * consumed time reaches TotalWatchTimeinSecond, and moves an overlay label showing the product's
 * serial key to a random spot. Leaving by the back button stops the timer, writes an opens count
 * and a log entry if a checkpoint has loaded the records, and clears the video source and binding
 * context.
 */
using System;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.PageModels;
using ObroZa.Services.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using MonkeyCache.LiteDB;
using Newtonsoft.Json;

namespace ObroZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPage : ContentPage
    {
        
        /// <summary>
        /// Limit that is only consulted in the tick when it is greater than zero; zero or negative
        /// disables the extra allowance check.
        /// </summary>
        private long _productTotalAllowedDuration;

        public long ProductTotalAllowedDuration
        {
            get => _productTotalAllowedDuration;
            set
            {
                if (_productTotalAllowedDuration == value)
                    return;

                _productTotalAllowedDuration = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Threshold compared against the in-memory ConsumedWatchTime at each 30-second checkpoint.
        /// </summary>
        private long _totalWatchTimeinSecond;

        public long TotalWatchTimeinSecond
        {
            get => _totalWatchTimeinSecond;
            set
            {
                if (_totalWatchTimeinSecond == value)
                    return;

                _totalWatchTimeinSecond = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Refreshed on every tick from the player's VideoPageModel; it supplies the content and
        /// product ids for the analytics lookups and the log entry.
        /// </summary>
        private PlayMembers _playMember;

        private PlayMembers PlayMember
        {
            get => _playMember;
            set
            {
                if (Equals(_playMember, value))
                    return;

                _playMember = value;
                OnPropertyChanged();
            }
        }

        private DateTime _startTimeLocal;

        public DateTime StartTimeLocal
        {
            get => _startTimeLocal;
            set
            {
                if (DateTime.Equals(_startTimeLocal, value))
                    return;

                _startTimeLocal = value;
                OnPropertyChanged();
            }
        }

        
        private string _serialKeyLabel;

        public string SerialKeyLabel
        {
            get => _serialKeyLabel;
            set
            {
                if (string.Equals(_serialKeyLabel, value, StringComparison.Ordinal))
                    return;

                _serialKeyLabel = value;
                OnPropertyChanged();
            }
        }

        private DateTime _startPlayback;

        /// <summary>
        /// Set once in the constructor and reused as the start time on both the detail record and
        /// the log entry written on exit.
        /// </summary>
        public DateTime StartPlayback
        {
            get => _startPlayback;
            set
            {
                if (DateTime.Equals(_startPlayback, value))
                    return;

                _startPlayback = value;
                OnPropertyChanged();
            }
        }

        private DateTime _endPlayback;

        public DateTime EndPlayback
        {
            get => _endPlayback;
            set
            {
                if (DateTime.Equals(_endPlayback, value))
                    return;

                _endPlayback = value;
                OnPropertyChanged();
            }
        }

        private Product _productDetails;

        public Product productDetails
        {
            get => _productDetails;
            set
            {
                if (Equals(_productDetails, value))
                    return;

                _productDetails = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays null until the first 30-second checkpoint loads it; LOgLastETry writes nothing
        /// while it is null.
        /// </summary>
        private Analytics21 _analytics21;

        public Analytics21 analytics21
        {
            get => _analytics21;
            set
            {
                if (Equals(_analytics21, value))
                    return;

                _analytics21 = value;
                OnPropertyChanged();
            }
        }

        private AnalyticsDetails21 _analyticsDetails21;

        public AnalyticsDetails21 analyticsDetails21
        {
            get => _analyticsDetails21;
            set
            {
                if (Equals(_analyticsDetails21, value))
                    return;

                _analyticsDetails21 = value;
                OnPropertyChanged();
            }
        }

        private readonly ISettingsService settingsService;
        private readonly ILocalDataService localDataService;
        public bool Mediaplaying;

        public VideoPage(ISettingsService settingsService,ILocalDataService localDataService)
        {

            InitializeComponent();
            this.localDataService = localDataService;
            this.settingsService = settingsService;
            // A System.Timers.Timer raises Elapsed off the UI thread, which is why the tick posts
            // its UI work through Dispatcher.
            t = new Timer();
            t.Interval = 1000; // In milliseconds here
            t.Elapsed += OnTimedEvent; // Attach an event when the timer elapsed
            t.Start(); // Start the timer
            StartPlayback = DateTime.Now;
        }

        /// <summary>
        /// Playing seconds counted since the last checkpoint; it is reset to 0 when it reaches 30.
        /// </summary>
        private int count;

        private Timer t;

        private void OnTimedEvent(object d, ElapsedEventArgs e)
        {
            // The cast uses as, so the rest of the tick relies on the player's binding context
            // being a VideoPageModel.
            var lsLabel = videoPlayer.BindingContext as  VideoPageModel;

            PlayMember = lsLabel.playMembers;

            // Only Playing seconds count, so paused time does not advance the meter: 40 ticks with
            // 30 of them playing fire the checkpoint on the 30th playing tick.
            if (videoPlayer.Status == FormsVideoLibrary.VideoStatus.Playing)
            {
                ++count;
            }

            // Removing the handler before adding it keeps exactly one subscription, even though
            // this runs on every tick.
            Dispatcher.BeginInvokeOnMainThread(() =>
            {
                DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplay_MainDisplayInfoChanged;
                DeviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;
            });

            if (count != 30)
                return;

            count = 0;

            productDetails = PlayMember.product;
            // Both records are read fresh at each checkpoint, keyed by content id, product id,
            // user id and productDetails.Id (the log's ActivationId), and then each gains 30
            // seconds.
            analytics21 = localDataService.GetAnalytics21ById(PlayMember.content.Id.Value,
                productDetails.ProductId.Value, settingsService.UserId,
                productDetails.Id);

            analyticsDetails21 = localDataService.GetAnalyticsDetailsById(PlayMember.content.Id.Value,
                productDetails.ProductId.Value, settingsService.UserId,
                productDetails.Id);
            analytics21.ConsumedWatchTime = analytics21.ConsumedWatchTime + 30;
            analyticsDetails21.WatchTimeInSecondsDetails = analyticsDetails21.WatchTimeInSecondsDetails + 30;
            // Only the detail record is saved here; the raised ConsumedWatchTime lives on the
            // in-memory analytics21, which the checks below and LOgLastETry read.
            localDataService.SaveAnalyticsDetails(analyticsDetails21);

            // With an allowance set, the page closes if the consumed time has reached the
            // threshold or the threshold itself exceeds the allowance; for example, an allowance
            // of 3600, a threshold of 1800 and consumed time of 1800 closes it.
            if (ProductTotalAllowedDuration > 0)
            {
                if (analytics21.ConsumedWatchTime >= TotalWatchTimeinSecond ||
                    TotalWatchTimeinSecond > ProductTotalAllowedDuration)
                {
                    Dispatcher.BeginInvokeOnMainThread(async () =>
                    {
                        OnBackButtonPressed();
                        await lsLabel.CoreMethods.DisplayAlert(Resource.Canplaywaterfallplayerlength,
                            Resource.Canplaywaterfallplayerplayerlength,
                            Resource.Canplaywaterfallplayerlengthcancell);
                    });
                }
            }

            // Applies whether or not an allowance is set, so reaching the threshold alone ends
            // playback.
            if (analytics21.ConsumedWatchTime  >= TotalWatchTimeinSecond)
            {
                Dispatcher.BeginInvokeOnMainThread(async () =>
                {
                    OnBackButtonPressed();
                    await lsLabel.CoreMethods.DisplayAlert("Watch time",
                        "The allowed watch time has been reached.",
                        "OK");
                });
            }

            Random random = new Random();

            Thickness pos = new Thickness();
            // Random.Next excludes its upper bound, so Top falls in 100–499 and Left in 50–799.
            pos.Top = random.Next(100, 500);
            pos.Left = random.Next(50, 800);

            Viss.Margin = pos;

            Dispatcher.BeginInvokeOnMainThread(() =>
            {
                Viss.Text = lsLabel.playMembers.product.SerialKeySerial;
            });
        }
        

        /// <summary>
        /// The timer is stopped before the final log so no more checkpoints are scheduled. Logging
        /// runs before the binding context is cleared; it reads the cached fields rather than the
        /// binding context.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            videoPlayer.Pause();
            t.Stop();
            t.Dispose();
            LOgLastETry();
            videoPlayer.Source = null;
            var lsLabel = videoPlayer.BindingContext as VideoPageModel;

            if (lsLabel != null)
                lsLabel.VideoSource = null;
            BindingContext = null;
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Adds one open to both records, stamps the session start and end on the detail record,
        /// and saves it. It then saves a new log entry flagged Sync = false, with the session's
        /// watch duration taken from the consumed-time delta.
        /// </summary>
        private void LOgLastETry()
        {
            if (analytics21 != null && analyticsDetails21 != null)
            {
                analytics21.ConsumedOpens = analytics21.ConsumedOpens + 1;
                {
                    analyticsDetails21.OpensDetails += 1;
                    analyticsDetails21.StartDateTimeDetails = StartPlayback;
                    
                    analyticsDetails21.EndDateTimeDetails = DateTime.Now;
                
                    localDataService.SaveAnalyticsDetails(analyticsDetails21);

                    // The delta is consumed time minus InitialData.initialWatchTime; for example,
                    // 1260 − 1200 gives a 60-second entry. Convert.ToInt32 throws
                    // OverflowException if the delta falls outside the int range.
                    var diff = analytics21.ConsumedWatchTime - InitialData.initialWatchTime;
                    
                    var deviceType = DeviceInfo.DeviceType.ToString();
                    var deviceIdeom = DeviceInfo.Idiom.ToString();
                
                    var analyticsLog21 = new AnalyticsLog21
                    {
                        ActivationId = productDetails.Id,
                        ContentId = (PlayMember.content.Id).Value,
                        ContentKey = PlayMember.content.ContentKey,
                        DeviceType = deviceType,
                        ProductId = (PlayMember.product.ProductId).Value,
                        PublicIpAddress = PublicIpProvider.GetPublicIpAddress(),
                        StartedAt = StartPlayback,
                        EndedAt = DateTime.Now,
                        WatchDurationInSeconds = Convert.ToInt32(diff),
                        Sync = false,
                        TenantId = (productDetails.TenantId).Value,
                        DeviceIdeom = deviceIdeom,
                        DeviceName = deviceType,
                        UserId = settingsService.UserId,
                    };
                    localDataService.SaveAnalyticsLog(analyticsLog21);
                }
            }
        }


        /// <summary>
        /// Any main display change, such as rotation, triggers the base back behaviour and an alert
        /// from resource strings. Because the base method is called directly, the override's timer
        /// shutdown and logging do not run on this path.
        /// </summary>
        private void DeviceDisplay_MainDisplayInfoChanged(object d, DisplayInfoChangedEventArgs e)
        {
            base.OnBackButtonPressed();
            DisplayAlert(Resource.ChangeOrientationtitel, Resource.ChangeOrientation,
                Resource.ChangeOrientationOK);
        }
    }
}
