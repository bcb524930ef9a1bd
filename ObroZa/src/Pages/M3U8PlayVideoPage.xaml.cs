/*
 * Plays a video stream in a media element and meters watch time against balances held by the bound
 * page model. When the page appears, a UI timer refreshes the position label and slider each
 * second. A separate System.Timers.Timer runs OnTimedEvent each second: it counts played seconds,
 * debits watch time every 30, saves details every 360 and moves the serial-key overlay every 15.
 * OnTimedEvent and the slider handler stop playback and pop the page when more than one active
 * screen is reported, and OnTimedEvent also does so when watch-time balances run out. Pressing
 * back stops the timer, writes open counts and a log entry through the local data service, then
 * clears the video source and binding context.
 */
using System;
using System.Net.Sockets;
using ObroZa.Contracts;
using System.Timers;
using Xamarin.Forms;

namespace ObroZa.Pages
{
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Essentials;
    using Xamarin.Forms.Xaml;
    using ObroZa.Database;
    using ObroZa.Models;
    using ObroZa.PageModels;
    using ObroZa.Services.Settings;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class M3U8PlayVideoPage : ContentPage
    {
        /// <summary>
        /// Taken from BindingContext in OnAppearing; OnTimedEvent and the control handlers read it
        /// without a null check, so they depend on the page having appeared first.
        /// </summary>
        M3U8PlayVideoPageModel pageModel;
        private readonly IDeviceService deviceService;

        long productTotalAllowedDuration;
        long totalWatchTimeinSecond;
        M3U8PlayDetails m3u8PlayDetails;

        private readonly ISettingsService _settingsService;
        private readonly ILocalDataService _localDataService;
        DateTime startTimeLocal;
        string serialKeyLabel;
        DateTime startPlayback;
        DateTime endPlayback;
        Product product;
        Analytics21 analytics;
        AnalyticsDetails21 analyticsDetails;
    
        public bool Mediaplaying;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Device.StartTimer callbacks run on the UI thread, and the label shows only minutes
            // and seconds, so 1:05:30 displays as "05:30".
            Device.StartTimer(TimeSpan.FromMilliseconds(1000), () => {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (mediaElement.CurrentState == MediaElementState.Playing)
                    {
                        positionLabel.Text = mediaElement.Position.ToString(@"mm\:ss");
                        positionSlider.Position = mediaElement.Position;
                    }
                });
                // Device.StartTimer keeps repeating only while the callback returns true, so
                // OnDisappearing setting isPlaying to false ends this loop at its next tick.
                return isPlaying;
            });
            // A new timer is created and subscribed on every appearance; it is stopped and
            // disposed only in OnBackButtonPressed.
            timer = new System.Timers.Timer();
            timer.Interval = 1000;
            timer.Elapsed += OnTimedEvent;
            timer.Start();
            // Recorded as the session start that SaveAnalytics writes to both the details record
            // and the log entry.
            StartPlayback = DateTime.Now;
            pageModel = BindingContext as M3U8PlayVideoPageModel;
            // Cached here so SaveAnalytics and the overlay update can still read the content and
            // product after BindingContext is set to null on back press.
            M3U8PlayDetails = pageModel.m3u8fileDetails;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            isPlaying = false;
        }
        /// <summary>
        /// Each setter below returns early when the value is unchanged, so OnPropertyChanged fires
        /// only on a real change.
        /// </summary>
        public long ProductTotalAllowedDuration
        {
            get => productTotalAllowedDuration;
            set
            {
                if (productTotalAllowedDuration == value)
                    return;

                productTotalAllowedDuration = value;
                OnPropertyChanged(nameof(ProductTotalAllowedDuration));
            }
        }
        public long TotalWatchTimeinSecond
        {
            get => totalWatchTimeinSecond;
            set
            {
                if (totalWatchTimeinSecond == value)
                    return;

                totalWatchTimeinSecond = value;
                OnPropertyChanged(nameof(TotalWatchTimeinSecond));
            }
        }
        private M3U8PlayDetails M3U8PlayDetails
        {
            get => m3u8PlayDetails;
            set
            {
                if (Equals(m3u8PlayDetails, value))
                    return;

                m3u8PlayDetails = value;
                OnPropertyChanged();
            }
        }
        public DateTime StartTimeLocal
        {
            get => startTimeLocal;
            set
            {
                if (DateTime.Equals(startTimeLocal, value))
                    return;

                startTimeLocal = value;
                OnPropertyChanged();
            }
        }
        public string SerialKeyLabel
        {
            get => serialKeyLabel;
            set
            {
                if (string.Equals(serialKeyLabel, value, StringComparison.Ordinal))
                    return;

                serialKeyLabel = value;
                OnPropertyChanged();
            }
        }
        public DateTime StartPlayback
        {
            get => startPlayback;
            set
            {

                if (DateTime.Equals(startPlayback, value))
                    return;

                startPlayback = value;
                OnPropertyChanged();
            }
        }
        public DateTime EndPlayback
        {
            get => endPlayback;
            set
            {

                if (DateTime.Equals(endPlayback, value))
                    return;

                endPlayback = value;
                OnPropertyChanged();
            }
        }
        public Product productDetails
        {
            get => product;
            set
            {
                if (Equals(product, value))
                    return;

                product = value;
                OnPropertyChanged();
            }
        }
        public Analytics21 analytics21
        {
            get => analytics;
            set
            {

                if (Equals(analytics, value))
                    return;

                analytics = value;
                OnPropertyChanged();
            }
        }

        public AnalyticsDetails21 analyticsDetails21
        {
            get => analyticsDetails;
            set
            {

                if (Equals(analyticsDetails, value))
                    return;

                analyticsDetails = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Shared by the UI position timer (as its continue flag), OnDisappearing and the slider
        /// handler.
        /// </summary>
        bool isPlaying = true;
        System.Random random = new System.Random();
        /// <summary>
        /// Starts at 1, so the first 30-second debit comes after 29 ticks of playback, when the
        /// count reaches 30.
        /// </summary>
        int seconds = 1;
      
        public M3U8PlayVideoPage(ISettingsService settingsService, ILocalDataService localDataService)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            deviceService = DependencyService.Get<IDeviceService>();
            _settingsService = settingsService;
            _localDataService = localDataService;
        }
        System.Timers.Timer timer;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the screen check, balance
        /// check and overlay text are marshalled to the UI thread, while the counters and state
        /// reads run on the timer thread.
        /// </summary>
        private void OnTimedEvent(Object source,ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Checked every second whatever the playback state; a count above one pauses,
                // alerts, stops and pops the page.
                if (deviceService.ActiveScreens() > 1)
                {
                    mediaElement.Pause();
                    pageModel.CoreMethods.DisplayAlert("MESSAGE", "Hey! you cant use multiple streaming services!", "OK");
                    mediaElement.Stop();
                    pageModel.CoreMethods.PopPageModel(true, true);
                }
            });

            // Only ticks where the element reports Playing advance the count, so paused or
            // buffering time is neither debited nor saved.
            if (mediaElement.CurrentState == MediaElementState.Playing)
            {
                seconds++;
            }
            // Each interval check below also requires Playing. A count left on a multiple while
            // paused therefore is not debited again, because the next playing tick moves it past
            // that multiple first.
            if (seconds % 30 == 0 && mediaElement.CurrentState == MediaElementState.Playing) /* REAL TIME Tracking */
            {
                // While online, each period is debited as a flat 30 seconds.
                // Otherwise the debit is scaled by playback speed.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails = pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails + 30;
                    pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog = pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog + 30;
                    pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForProduct = pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForProduct + 30;
                }
                else
                {
                    // Convert.ToInt32 rounds half to even, so speed 1.5 debits 45 and speed 1.25
                    // (37.5) debits 38 from each of the three counters.
                    int valuetype = Convert.ToInt32(30 * mediaElement.Speed);
                    pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails = pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails + valuetype;
                    pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog = pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForAnalyticsLog + valuetype;
                    pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForProduct = pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitForProduct + valuetype;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    // This check applies only while opens remain. Once the content's watch time
                    // is used up, playback stops and the page is popped.
                    if (pageModel.ContentValidationTrackingModel.OpensBalanceTotal > 0 && pageModel.ContentValidationTrackingModel.WatchTimeInSecondsBalanceTotal <= 0)
                    {
                        mediaElement.Pause();
                        pageModel.CoreMethods.DisplayAlert(pageModel.ContentValidationTrackingModel.WatchTimeInSecondsBalanceTotalTitle, pageModel.ContentValidationTrackingModel.WatchTimeInSecondsBalanceTotalMessage, "OK");
                        mediaElement.Stop();
                        pageModel.CoreMethods.PopPageModel(true, true);
                    }
                    // Checked on every 30-second period, independent of the opens condition above.
                    if (pageModel.ContentValidationTrackingModel.WatchTimeInSecondsBalanceForProduct <= 0)
                    {
                        mediaElement.Pause();
                        pageModel.CoreMethods.DisplayAlert(pageModel.ContentValidationTrackingModel.WatchTimeInSecondsBalanceForProductTitle, pageModel.ContentValidationTrackingModel.WatchTimeInSecondsBalanceForProductMessage, "OK");
                        mediaElement.Stop();
                        pageModel.CoreMethods.PopPageModel(true, true);
                    }
                });
            }
            // 360 is a multiple of 30 and 15, so on this tick the debit, balance checks and
            // overlay move also run, and the save receives the total that already includes this
            // period's debit.
            if (seconds % 360 == 0 && mediaElement.CurrentState == MediaElementState.Playing) /* After 6 Mins (Fail save in Tracking after Internet drop) */
            {
                pageModel.SaveAnalyticsDetailsAfter360SecondsInterval(pageModel.ContentValidationTrackingModel.WatchTimeInSecondsDebitFromAnalyticsDetails);
            }
            // Moves the serial-key text to a random spot inside the video area every 15 played
            // seconds.
            if (seconds % 15 == 0 && mediaElement.CurrentState == MediaElementState.Playing) /* FOR RANDOMNESS OF SERIAL VISIBLE */
            {
                Thickness randomNumberSerialNumberMargin = new Thickness();
                // Random.Next excludes the upper bound and the cast truncates, so a height of
                // 480.7 gives a top margin from 0 to 479.
                randomNumberSerialNumberMargin.Top = random.Next(0, (int)mediaElement.Height);
                randomNumberSerialNumberMargin.Left = random.Next(0, (int)mediaElement.Width);
                SerialNumber.Margin = randomNumberSerialNumberMargin;

                // The margin is set on the timer thread, while the text update is queued to the UI
                // thread.
                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    SerialNumber.Text = M3U8PlayDetails.activeProduct.SerialKeySerial;
                });
            }
        }

        protected override bool OnBackButtonPressed()
        {

            // Stopping and disposing the timer first keeps new ticks from reading pageModel and
            // the media element while they are torn down below.
            timer.Stop();
            timer.Dispose();

            // Runs before the binding context is cleared, although it reads only cached page
            // state.
            SaveAnalytics();

            // Clearing both the element source and the page model's VideoSource releases the
            // stream from the view and from the binding.
            mediaElement.Source = null;

            M3U8PlayVideoPageModel currentPageModel = BindingContext as M3U8PlayVideoPageModel;
            if (currentPageModel != null)
            {
                currentPageModel.VideoSource = null;
            }

            // After this, OnTimedEvent and the handlers that read pageModel still hold the cached
            // reference, not the binding context.
            BindingContext = null;
            return base.OnBackButtonPressed();

        }

        /// <summary>
        /// Does nothing unless both analytics objects have been assigned; nothing in this page
        /// assigns them.
        /// </summary>
        void SaveAnalytics()
        {
            if (analytics21 != null && analyticsDetails21 != null)
            {
                // Each back press that saves counts as one consumed open in both records.
                analytics21.ConsumedOpens++;
                analyticsDetails21.OpensDetails++;
                analyticsDetails21.StartDateTimeDetails = StartPlayback;
                analyticsDetails21.EndDateTimeDetails = DateTime.Now;
                _localDataService.SaveAnalyticsDetails(analyticsDetails21);

                // Watch time for this session is the consumed total minus the value held in
                // InitialData.initialWatchTime; Convert.ToInt32 throws OverflowException if the
                // difference does not fit in an int.
                long spentTime = analytics21.ConsumedWatchTime - InitialData.initialWatchTime;
                string deviceType = DeviceInfo.DeviceType.ToString();
                string deviceIdiom = DeviceInfo.Idiom.ToString();

                // The ids come from the cached play details and productDetails, and the
                // value-typed ids use .Value, which throws if they are null. DeviceType fills both
                // the device type and the device name, and the entry is saved with Sync set to
                // false.
                AnalyticsLog21 analyticsLog21 = new AnalyticsLog21
                {
                    ActivationId = productDetails.Id,
                    ContentId = M3U8PlayDetails.activeContent.Id.Value,
                    ContentKey = M3U8PlayDetails.activeContent.ContentKey,
                    DeviceType = deviceType,
                    ProductId = M3U8PlayDetails.activeProduct.ProductId.Value,
                    PublicIpAddress = PublicIpProvider.GetPublicIpAddress(),
                    StartedAt = StartPlayback,
                    EndedAt = DateTime.Now,
                    WatchDurationInSeconds = Convert.ToInt32(spentTime),
                    Sync = false,
                    TenantId = productDetails.TenantId.Value,
                    DeviceIdeom = deviceIdiom,
                    DeviceName = deviceType,
                    UserId = _settingsService.UserId
                };
                _localDataService.SaveAnalyticsLog(analyticsLog21);
            }
        }

        void OnMediaOpened(object sender, EventArgs e)
        {

        }
        void OnMediaFailed(object sender, EventArgs e)
        {
        }

        void OnMediaEnded(object sender, EventArgs e)
        {
        }
        void OnSeekCompleted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Any other state, such as buffering or opening, leaves playback unchanged.
        /// </summary>
        void OnPlayPauseButtonClicked(object sender, EventArgs args)
        {
            if (mediaElement.CurrentState == MediaElementState.Stopped || mediaElement.CurrentState == MediaElementState.Paused)
            {
                mediaElement.Play();
            }
            else if (mediaElement.CurrentState == MediaElementState.Playing)
            {
                mediaElement.Pause();
            }
        }
        void OnStopButtonClicked(object sender, EventArgs args)
        {
            mediaElement.Stop();
            // Resets the slider after stopping; its change handler then seeks the element to the
            // slider's Position.
            positionSlider.Value = 0;
        }
        void OnPositionSliderValueChanged(object sender, ValueChangedEventArgs args)
        {
            // Setting isPlaying back to true keeps the UI position timer running. This also
            // restarts it on its next return if OnDisappearing had cleared the flag.
            isPlaying = false;
            mediaElement.Position = positionSlider.Position;
            positionLabel.Text = mediaElement.Position.ToString(@"mm\:ss");
            isPlaying = true;

            Device.BeginInvokeOnMainThread(() =>
            {
                // Repeats the multi-screen check from OnTimedEvent, so seeking also triggers it
                // immediately.
                if (deviceService.ActiveScreens() > 1)
                {
                    mediaElement.Pause();
                    pageModel.CoreMethods.DisplayAlert("MESSAGE", "Hey! multiple streaming is not supported in emulator.", "OK");
                    mediaElement.Stop();
                    pageModel.CoreMethods.PopPageModel(true, true);
                }
            });
        }
        void ShowHideControl_Clicked(object sender, EventArgs args)
        {
            // Toggles the page model flag that the view presumably binds control visibility to.
            pageModel.ShowVisiblePlaybackControls = !pageModel.ShowVisiblePlaybackControls;
        }
        void Picker_SelectedIndexChanged(object sender, EventArgs args)
        {
            pageModel.SelectedSpeed = (speedPicker.SelectedItem as string);
            mediaElement.Speed = Convert.ToDouble(speedPicker.SelectedItem as string);
        }
    }
}
