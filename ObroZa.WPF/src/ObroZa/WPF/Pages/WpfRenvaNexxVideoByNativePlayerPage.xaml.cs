using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using BoxedAppSDK;
using MonkeyCache;
using MonkeyCache.LiteDB;
using ObroZa.Contracts;
using ObroZa.PageModels;
using ObroZa.WPF.Services;

namespace ObroZa.WPF.Pages
{

    public partial class WpfRenvaNexxVideoByNativePlayerPage
    {
        private const uint SystemScaling = 0;
        private const uint ActualSize = 1;
        private ContentStream _contentStream;
        private DispatcherTimer _timer;
        public List<string> SpeedRatio { get; set; }
        private readonly IDeviceService _deviceService;
        private bool _isPlaying;
        private bool _isPlaying2;
        private long _position;
        private readonly IBarrel _deviceBarrel;

        public PlatformRenvaNexxVideoByNativePlayerPageModel ViewModel { get; set; }

        private DispatcherTimer Timer
        {
            get => _timer;
            set => _timer = value;
        }
        
        /// <summary>
        /// Monitor asks Windows to show the window's content only on the monitor and to exclude it
        /// from screen capture. None restores normal behaviour.
        /// </summary>
        public enum DisplayAffinity : uint
        {
            None = 0x00000000,
            Monitor = 0x00000001
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowDisplayAffinity")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowDisplayAffinity(IntPtr hwnd, DisplayAffinity dwAffinity);

        /// <summary>
        /// Does nothing while the page is not hosted in a window, because there is no handle yet.
        /// </summary>
        public void SetDisplayAffinity(DisplayAffinity displayAffinity)
        {
            var window = Window.GetWindow(this);
            if (window != null)
                SetWindowDisplayAffinity(new WindowInteropHelper(window).Handle, displayAffinity);
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetProcessDPIAware();


        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
        private static extern int DwmIsCompositionEnabled([MarshalAs(UnmanagedType.Bool)] out bool pfEnabled);

        [DllImport("dwmapi.dll", EntryPoint = "DwmEnableComposition")]
        private static extern uint DwmEnableComposition(uint uCompositionAction);


        /// <summary>
        /// DwmEnableComposition returns an HRESULT; 0 (S_OK) maps to true.
        /// </summary>
        public static bool EnableComposition(bool enable)
        {
            var enableInternal = enable ? (uint)0x00000001 : (uint)0x00000000;
            return DwmEnableComposition(enableInternal) == 0;
        }


        public WpfRenvaNexxVideoByNativePlayerPage()
        {
            InitializeComponent();

            // The slider is set to the default level shown to the user.
            LorvizaPlayer.Volume=.6 *100;
            VolumeSlider.Value = 0.6;
            SpeedRatio=new List<string>(){"0.1","0.2","0.3","0.4","0.5","0.6","0.7","0.8","0.9","1","1.1",
                "1.2","1.3","1.4","1.5","1.6","1.7","1.8","1.9"};
            SpeedRatioCombo.ItemsSource = SpeedRatio;

            Loaded += OnPageLoaded;
            Unloaded += OnPageUnloaded;

            // A one-second tick drives the slider position and the progress text while playing.
            Timer = new DispatcherTimer();
            Timer.Interval = TimeSpan.FromSeconds(1);

            Timer.Tick += OnMediaPlayerTick;

            _deviceService = new DeviceService();

            // If the native SDK cannot be loaded, a message is shown and construction continues
            // without it.
            try
            {
                NativeMethods.BoxedAppSDK_SetContext("<BOXEDAPP-LICENSE-KEY>");
                NativeMethods.BoxedAppSDK_Init();
            }
            catch (Exception e)
            {
                MessageBox.Show("DLL not found in bin folder!", e.Message);
            }

            // The application id and key are set before Barrel.Current is read, so the barrel
            // opens with these settings.
            Barrel.ApplicationId = AppSettings.AppName;
            Barrel.EncryptionKey = AppSettings.ApiKey;
            _deviceBarrel = Barrel.Current;
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            LorvizaPlayer?.Close();
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // Scrubbing lets seeks render frames while the player is paused.
            LorvizaPlayer.ScrubbingEnabled = true; 
            RenvaNexxVideo();
        }

        protected override void Appearing()
        {
            _ = _deviceService.SetDisplayOrientation(DisplayOrientation.Landscape);
        }




        /// <summary>
        /// Both flags are cleared first so the following RenvaNexxVideo call takes its Play branch
        /// rather than pausing.
        /// </summary>
        private void OnMediaOpened(object sender, RoutedEventArgs e)
        {
            _isPlaying = false;
            _isPlaying2 = false;
        
            RenvaNexxVideo();


            // Live or unknown-length media has no TimeSpan; in that case the slider keeps its
            // previous Maximum.
            if (LorvizaPlayer.NaturalDuration.HasTimeSpan)
                PlayerSlider.Maximum = LorvizaPlayer.NaturalDuration.TimeSpan.TotalSeconds;
            PlayerSlider.Minimum = 0;


            PlayerSlider.Visibility = Visibility.Visible;
            lock (this)
            {
                if (!_timer.IsEnabled)
                    _timer.Start();
            }
        }




        /// <summary>
        /// The view model picks the next video before the reset. Clearing _isPlaying makes
        /// RenvaNexxVideo start playback instead of pausing.
        /// </summary>
        private async void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            await ViewModel.GetNextVideoOrGoBackAsync();

            // The timer is stopped so a tick cannot move the slider back to the old video's
            // position.
            _timer.Stop();
            PlayerSlider.Value = 0;
            PlayerProgressText.Text = String.Empty;
            _isPlaying = false;
            RenvaNexxVideo();
        }

        /// <summary>
        /// Stops the timer, shows the controls again and clears the stored position before closing
        /// the media.
        /// </summary>
        protected override void Disappearing()
        {
            lock (this)
            {
                if (_timer.IsEnabled)
                    _timer.Stop();
            }

            SetControlsPanelVisibility(Visibility.Visible);
            _position = 0;
            LorvizaPlayer.Close();
            _ = _deviceService.SetDisplayOrientation(DisplayOrientation.Landscape);
        }

        private void OnPlayClick(object sender, RoutedEventArgs e)
        {
            RenvaNexxVideo();
        }

        /// <summary>
        /// Acts as a toggle, not a pure pause: pressing it while paused resumes playback.
        /// </summary>
        private void OnPauseClick(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                if (_isPlaying)
                {
                    LorvizaPlayer.Pause();
                    _isPlaying = false;
                }
                else
                {
                    LorvizaPlayer.Play();
                    _isPlaying = true;
                }
            }
        }

        private void OnMuteClick(object sender, RoutedEventArgs e)
        {
            LorvizaPlayer.IsMuted = true;
        }

        private void OnUnmuteClick(object sender, RoutedEventArgs e)
        {
            LorvizaPlayer.IsMuted = false;
        }

        private void OnBackwardClick(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                SkipTimeMessage(-10);
            }
        }

        private void OnForwardClick(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                SkipTimeMessage(10);
            }
        }

        /// <summary>
        /// The timer is stopped here so a tick cannot overwrite the slider reset to 0.
        /// </summary>
        private void OnStopClick(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                LorvizaPlayer.Stop();
                _isPlaying = false;
                _timer.Stop();
                PlayerSlider.Value = 0;
            }
        }

        private void OnAspectClick(object sender, RoutedEventArgs e)
        {
            SetControlsPanelVisibility(Visibility.Visible);
            LorvizaPlayer.Stretch = Stretch.Uniform;
        }

        private void OnSpeedRatioChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            if (combo != null && combo.SelectedItem != null)
            {
                // Invariant culture matches the '.' decimals in SpeedRatio, so "1.5" parses as 1.5
                // under any system locale.
                LorvizaPlayer.SpeedRatio = Convert.ToDouble(combo.SelectedItem.ToString().Trim(), CultureInfo.InvariantCulture);
            }
        }

        private void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            lock (this)
            {
                if (!(sender is RangeBase rb))
                {
                    return;
                }

                if (!Equals(rb, PlayerSlider))
                    return;
                // Values outside the range are ignored, so an out-of-range value never reaches
                // Position.
                if (PlayerSlider.Value < PlayerSlider.Minimum || PlayerSlider.Value > PlayerSlider.Maximum)
                    return;
                // The one-second tolerance keeps the timer's own slider updates from seeking. For
                // example, a tick sets the slider to 42.3 while the position is 42.3, so the
                // difference is 0 and there is no seek. A user move to 100 differs by more than 1,
                // so it seeks.
                if (Math.Abs(LorvizaPlayer.Position.TotalSeconds - PlayerSlider.Value) > 1)
                    LorvizaPlayer.Position = TimeSpan.FromSeconds(PlayerSlider.Value);
            }
        }

        /// <summary>
        /// VolumeSlider spans 0 to 1, the same range MediaElement.Volume uses.
        /// </summary>
        private void OnVolumeChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            LorvizaPlayer.Volume = VolumeSlider.Value;
        }

        private void OnMediaPlayerTick(object sender, EventArgs e)
        {
            lock (this)
            {
                PlayerSlider.Value = LorvizaPlayer.Position.TotalSeconds;

                PlayerProgressText.Text = ViewModel.CalculateCurrentPlayerPosition(LorvizaPlayer, PlayerSlider.Value.ConvertStringToPlayingTime());
            }
        }

        /// <summary>
        /// Toggles playback: starts when _isPlaying is false, otherwise pauses. The source is
        /// reassigned only when the view model holds a current media entry; otherwise the existing
        /// source is reused.
        /// </summary>
        private void RenvaNexxVideo()
        {
            if (ViewModel?.CurrentLorvizaReq?.VideoLorvizaContent?.PlatformVideoActiveMediaByVideoRepForWelsatro != null)
            {
                LorvizaPlayer.Source = new Uri(Convert.ToString(ViewModel.CurrentLorvizaReq.VideoLorvizaContent.PlatformVideoActiveMediaByVideoRepForWelsatro.MediaUrl), UriKind.Absolute);
            }
            lock (this)
            {
                if (!_isPlaying)
                {
                    LorvizaPlayer.Play();
                    _isPlaying = true;
                }
                else
                {
                    LorvizaPlayer.Pause();
                    _isPlaying = false;
                }
            }
        }


        /// <summary>
        /// Shifts by the given seconds, clamped to [0, slider Maximum]. For example, at 5 s a step
        /// of -10 gives 0, and near the end +10 stops at Maximum. The slider is updated too, so
        /// both stay in step.
        /// </summary>
        private void SkipTimeMessage(int time)
        {
            lock (this)
            {
                double newPosition = LorvizaPlayer.Position.TotalSeconds + time;
                if (newPosition < 0)
                    newPosition = 0;

                if (newPosition > PlayerSlider.Maximum)
                    newPosition = PlayerSlider.Maximum;

                LorvizaPlayer.Position = TimeSpan.FromSeconds(newPosition);
                PlayerSlider.Value = newPosition;
            }
        }

        private void SetControlsPanelVisibility(Visibility visibility)
        {
            LorvizaPlayerStatusBar.Visibility = visibility;
        }

        /// <summary>
        /// Seeks to the slider's final value regardless of the tolerance used while the value
        /// changes.
        /// </summary>
        private void DragCompleted(object sender, DragCompletedEventArgs e)
        {
            lock (this)
            {
                LorvizaPlayer.Position = TimeSpan.FromSeconds(PlayerSlider.Value);
            }
        }

    }
}
