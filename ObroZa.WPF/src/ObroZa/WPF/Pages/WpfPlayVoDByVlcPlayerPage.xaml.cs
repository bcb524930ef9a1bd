using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LibVLCSharp.Shared;
using Microsoft.AppCenter.Crashes;
using MonkeyCache;
using MonkeyCache.LiteDB;
using ObroZa.Contracts;
using ObroZa.PageModels;
using LibVLCSharp.WPF;
using System.Runtime.InteropServices;
using ObroZa.WPF.Services;

namespace ObroZa.WPF.Pages
{
    public partial class WpfPlayVoDByVlcPlayerPage
    {

        /// <summary>
        /// Values are the Win32 display-affinity codes handed straight to SetWindowDisplayAffinity,
        /// so the underlying type stays uint and the numbers must not change.
        /// </summary>
        public enum DisplayAffinity : uint
        {
            /// <summary>WDA_NONE</summary> 
            None = 0x00000000,

            /// <summary>WDA_MONITOR</summary> 
            Monitor = 0x00000001,
        }

        private const uint WDA_NONE = 0x00000000;
        private const uint WDA_MONITOR = 0x00000001;

        #region Display Setup
        [DllImport("user32.dll")]
        private static extern bool SetWindowDisplayAffinity(
            IntPtr hwnd, DisplayAffinity dwAffinity);

        public void SetDisplayAffinity(DisplayAffinity displayAffinity)
        {
            // Applies to the process's main window handle, not this page's own element; the result
            // of the native call is ignored, so a failure passes silently.
            SetWindowDisplayAffinity(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, displayAffinity);
        }

        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled(out bool pfEnabled);

        [DllImport("dwmapi.dll")]
        private static extern uint DwmEnableComposition(uint uCompositionAction);

        public static bool EnableComposition(bool enable)
        {
            // DwmEnableComposition returns an HRESULT, so zero means success and any other value
            // maps to false.
            return DwmEnableComposition((uint)(enable ? 1 : 0)) == 0;
        }
        #endregion

        #region Properties Collection

        public List<string> SpeedRatio { get; set; }//速度列表
        public bool MediaPlaying { get; set; }
        public bool MediaEnded { get; set; }
        public string WatermarkText { get; set; }
        private readonly LibVLC _libVlc;
        private readonly MediaPlayer appliedMedia;
        private readonly DispatcherTimer _timerCounter;
        private readonly IDeviceService deviceService;
        private long DelayedIncrementCounter;
        PlatformPlayVoDByVlcPlayerPageModel vm;
        private readonly IBarrel barrel;
        private bool AlreadyInitialPositionLoad;
        private List<string> tsFiles;

        private bool inDrag;
        private bool stopWritingObroZaCoreLogs;
        private string fileName;
        private PlatformHandle platformHandle;
        private string currentSource;
        private bool isMuted;
        private bool isStretched;
        private int seekStep;
        private int lastVolume;
        private int aspectIndex;
        public PlatformPlayVoDByVlcPlayerPageModel ViewModel
        {
            get => vm;
            set => vm = value;
        }


        public string SourceUrl { get; set; }
        #endregion

        #region Constructor

        public WpfPlayVoDByVlcPlayerPage()
        {
            InitializeComponent();
            // Core.Initialize loads the native libvlc libraries and has to run before the LibVLC
            // instance is constructed.
            LibVLCSharp.Shared.Core.Initialize();
            _libVlc = new LibVLC();
            appliedMedia = new MediaPlayer(_libVlc);
            appliedMedia.Volume = 70;
            _timerCounter = new DispatcherTimer();
            deviceService = new DeviceService();

            Barrel.ApplicationId = AppSettings.AppName;
            Barrel.EncryptionKey = AppSettings.ApiKey;
            barrel = Barrel.Current;

            // The slider is seeded from the player's starting volume of 70 so both begin in
            // agreement.
            VolumeSlider.Value = appliedMedia.Volume;
            SpeedRatio = new List<string>
            {
                "", "", "", "", "", "", "", "", "", "",
                "", "", "", "", "", "", "", "", ""
            };
            SpeedRatioCombo.ItemsSource = SpeedRatio;
            
            appliedMedia.VolumeChanged += appliedMedia_VolumeChanged;
            appliedMedia.PositionChanged += appliedMedia_PositionChanged;
            appliedMedia.Playing += appliedMedia_Playing;
            appliedMedia.EndReached += appliedMedia_EndReached;
            appliedMedia.Opening += appliedMedia_Opening;
            appliedMedia.Buffering += appliedMedia_Buffering;
            _timerCounter.Tick += _tmr_Tick;
            // A one-second tick is the pace at which the progress bar follows playback.
            _timerCounter.Interval = new TimeSpan(0, 0, 1);
            Loaded += WpfPlayVoDByVlcPlayerPage_Loaded;
            Unloaded += WpfPlayerVideoPage_Unloaded;
            var networks = Application.Current.Windows.Count;
            // The handler is attached to the application's main window, so it fires when the whole
            // window closes, not merely when this page is unloaded.
            Application.Current.MainWindow.Closing += WpfPlayVoDByVlcPlayerPage_Closing;

        }

        private void WpfPlayVoDByVlcPlayerPage_Closing(object? sender, CancelEventArgs e)
        {
            stopWritingObroZaCoreLogs = true;
        }

        private void appliedMedia_Playing(object? sender, EventArgs e)
        {
            MediaPlaying = true;
            MediaEnded = false;
            if (AlreadyInitialPositionLoad)
            {
                AlreadyInitialPositionLoad = false;
                // Converts a saved position in minutes to milliseconds; for example 2.5 minutes
                // becomes 150 seconds and then 150000 ms. The flag is cleared first so the resume
                // seek runs only on the first Playing event after Appearing.
                analyzeVideoPositions((int)(AppSettings.PlayedUntilMinutes * 60) * 1000);
            }
        }

        private void WpfPlayVoDByVlcPlayerPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void WpfPlayerVideoPage_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }

        #endregion
        protected override void Appearing()
        {
            base.Appearing();

            // Inform start and end time if any
            if (AppSettings.PlayedUntilEnabled) AlreadyInitialPositionLoad = true;
        }

        protected override void Disappearing()
        {
            base.Disappearing();
            appliedMedia.Pause();
        }

        #region Callbacks
        private void _tmr_Tick(object? sender, EventArgs e)
        {
            // Nothing is updated once playback has ended or before it has begun.
            if (MediaEnded || MediaPlaying == false)
            {
                return;
            }
            
            // The one-second lead mirrors the step in UpdateUi. With Time at 5000 ms, the bar
            // target is 6000.
            var time = (int)(appliedMedia.Time + 1000);

            // A gap of a full second or more is left alone, so the timer never fights a larger
            // jump made elsewhere, such as a seek or a drag.
            if (Math.Abs(time - progressBar.Value) < 1000)
            {
                progressBar.Value = time;
            }
        }
        private void appliedMedia_PositionChanged(object? sender, MediaPlayerPositionChangedEventArgs e)
        {           
        }
        private void appliedMedia_EndReached(object? sender, EventArgs e)
        {
            if (vm != null) vm.TotalInMinutesCompleted = AppSettings.PlaylistDurationHHmmss;
            MediaPlaying = false;
            MediaEnded = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(OnPlayerEndedAsync));
        }
        private void appliedMedia_Opening(object? sender, EventArgs e)
        {
            UpdateUi();
        }
        private void appliedMedia_Buffering(object? sender, MediaPlayerBufferingEventArgs e)
        {
        }
        private void appliedMedia_VolumeChanged(object? sender, MediaPlayerVolumeChangedEventArgs e)
        {
            // If "clicking" while sliding, the Value will update, but the volume in appliedMedia will not.. accuracy issue
            // This is a tradeoff; the worst that can happen is changing volume internally in the appliedMedia (no event so won't update slider) without changing the slider (e.g. media ends and reopnes with new volume, etc.)

            Application.Current.Dispatcher.Invoke(() =>
            {
                // The slider runs 0 to 100 while its value is scaled by 100 here, so the two
                // numbers are compared on different scales.
                var vol = (int)(VolumeSlider.Value * 100);

                if (vol != appliedMedia.Volume)
                {
                    VolumeSlider.Value = appliedMedia.Volume;
                }
            });
        }

        #endregion

        #region Private Helper Functions

        private void UpdateUi()
        {
            analyzeVideoPositions((int)(appliedMedia.Time + 1000));
        }

        private void OnPlayerEndedAsync()
        {
            // Playback is stopped before the completion state and UI reset so the timer and
            // handlers see an ended, non-playing player.
            appliedMedia.Stop();
            if (vm != null) vm.TotalInMinutesCompleted = AppSettings.PlaylistDurationHHmmss;
            MediaPlaying = false;
            MediaEnded = true;
            ResetUi();
        }
        #endregion
    }
}
