using LibVLCSharp.Shared;
using MonkeyCache;
using MonkeyCache.LiteDB;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.PageModels;
using ObroZa.WPF.Services;
using Xamarin.Forms.Platform.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ObroZa.WPF;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for WpfRenvaNexxVideoByVlcPlayerPage.xaml
    /// </summary>
    public partial class WpfRenvaNexxVideoByVlcPlayerPage : FormsContentPage
    {
        private const uint DWM_EC_DISABLECOMPOSITION = 0;
        private const uint DWM_EC_ENABLECOMPOSITION = 1;

        private readonly LibVLC _libVLC;
        private readonly MediaPlayer _mp;
        private readonly IContainerService _loadingtService;
        public List<String> SpeedRatio { get; set; }

        private bool _mediaIsPlaying = false;
        private bool _mediaEnded;
        private readonly DispatcherTimer disptimer;
        private string _waterMarkText;
        private readonly IDeviceService _deviceService;
        private bool checkLocked;
        private PlatformRenvaNexxVideoByVlcPlayerPageModel _vmPage;
        private long time;
        private bool checkScreenViaPollingCapture;
        private readonly IBarrel _barrel;
        private bool _isForceViewCapture;
        private int timesFired;

        public bool MediaPlaying
        {
            get { return _mediaIsPlaying; }
            set
            {
                _mediaIsPlaying = value;
            }
        }

        public bool MediaEnded
        {
            get { return _mediaEnded; }
            set
            {
                _mediaEnded = value;
            }
        }

        public string WatermarkText
        {
            get { return _waterMarkText; }
            set
            {
                _waterMarkText = value;
            }
        }

        public PlatformRenvaNexxVideoByVlcPlayerPageModel ViewModel
        {
            get { return _vmPage; }
            set
            {
                _vmPage = value;
            }
        }

        int longPressTime;
        int totalLongPressTime;


        public WpfRenvaNexxVideoByVlcPlayerPage()
        {
            InitializeComponent();

            // LibVLC's native libraries must be loaded before any LibVLC or MediaPlayer object is
            // created, so this call stays first.
            Core.Initialize();
            _libVLC = new LibVLC();
            _mp = new MediaPlayer(_libVLC);
            _loadingtService = Xamarin.Forms.DependencyService.Get<IContainerService>();

            // The player volume is set before the slider so that the slider opens at 70. Setting
            // the slider raises ValueChanged, which writes the same 70 back to the player.
            _mp.Volume = 70;

            VolumeSlider.Value = _mp.Volume;

            // The order of this list is the contract for the index switch in
            // SpeedRatioCombo_SelectionChanged. Entry i maps to case i, so inserting or reordering
            // entries changes which rate each label applies.
            SpeedRatio = new List<string>()
            {
                "0.25 x",
                "0.50 x",
                "0.75 x",
                "1 x",
                "1.25 x",
                "1.50 x",
                "1.75 x",
                "2 x",
                "2.25 x",
                "2.50 x",
                "2.75 x",
                "3 x",
                "3.25 x",
                "3.50 x",
                "3.75 x",
                "4 x"
            };
            SpeedRatioCombo.ItemsSource = SpeedRatio;

            Loaded += PrintQrPage_Loaded;

            disptimer = new DispatcherTimer();
            
            // The timer ticks once a second, but it only starts from PlayButton_Click and only
            // acts while _isForceViewCapture is set.
            disptimer.Tick += DisptimerTick;
            
            disptimer.Interval = new TimeSpan(0, 0, 1);

            // LibVLC raises these events on its own threads, so each handler marshals back to the
            // WPF dispatcher before touching controls.
            _mp.VolumeChanged += _mp_VolumeChanged;

            _mp.PositionChanged += _mp_PositionChanged;

            _mp.Opening += _mp_Opening;

            _mp.EndReached += _mp_EndReached;

            _deviceService = new DeviceService();

            // ApplicationId and EncryptionKey have to be assigned before Barrel.Current is first
            // read, because the barrel is created with whatever values are set at that moment.
            Barrel.ApplicationId = AppSettings.AppName;
            Barrel.EncryptionKey = AppSettings.ApiKey;
            _barrel = Barrel.Current;
        }


        private async void PrintQrPage_Loaded(object sender, RoutedEventArgs e)
        {
        }


        protected override void Appearing()
        {
            // Monitor affinity lets the window show on the screen while captures of it come out
            // black. It is reapplied each time the page appears.
            SetDisplayAffinity(DisplayAffinity.Monitor);
        }
        protected override void Disappearing()
        {
            // The player is stopped before it is disposed. After this the page can't play again,
            // because _mp is readonly and never recreated.
            if (_mp is not null)
            {
                _mp.Stop();
                _mp.Dispose();
            }
            // Every cached entry is cleared whenever the page disappears, not only entries for
            // this video.
            _barrel.Empty();
            if (VlcLorvizaVideoView != null)
            {
                // Removing the content detaches the status bar controls hosted inside the
                // VideoView.
                VlcLorvizaVideoView.Content = null;
            }
        }

        #region Buttons Events
        /// <summary>
        /// This event pauses the media player
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PauseButton_Click(object sender, RoutedEventArgs e)
        {
            TimeSpan ts = new TimeSpan((int)0, 0, 0);
            // _mp.Time is in milliseconds and is cast to int, which holds about 24.8 days of
            // playback. For example, 65000 ms gives 00:01:05.
            TimeSpan ts2 = new TimeSpan((int)0, 0, 0, 0, (int)_mp.Time);
            PlayerProgressText.Text = ts.ToString() + @"/" + ts2.ToString();


            _mp.Stop();
            PlayButton.Visibility = Visibility.Visible;
            PauseButton.Visibility = Visibility.Collapsed;
            ViewModel.PlayButtonText = "Play";
        }


        private void BackwardButton_Click(object sender, RoutedEventArgs e)
        {
            // This steps back one second. Near the start the value can go below zero, and LibVLC
            // decides how to handle it.
            _mp.Time -= 1000;
        }

        /// <summary>
        /// Fast forward button click event to fast forward the player
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FastForwardButton_Click(object sender, RoutedEventArgs e)
        {
            _mp.Time += 1000;
        }

        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            bool videoIsPlaying = false;
            // The first branch plays when the media is neither playing nor ended. After the end,
            // playback restarts and the ended flag is cleared. When the media is marked as
            // playing, the button pauses.
            if (!_mediaIsPlaying && !_mediaEnded)
            {
                _mp.Play(); //play media if it is not playing.
                videoIsPlaying = true;
            }
            else
            {
                if (_mediaEnded)
                {
                    _mp.Play(); //play if media was stopped.
                    _mediaEnded = false;
                    videoIsPlaying = true;
                }
                else if (_mediaIsPlaying)
                {
                    _mp.Pause();
                }
            }


            // The Play and Pause buttons swap only when playback was started here. The view model
            // text below is set on every path.
            if (videoIsPlaying)
            {
                PlayButton.Visibility = Visibility.Collapsed;
                PauseButton.Visibility = Visibility.Visible;
            }
            ViewModel.PlayButtonText = "Pause";

            disptimer.Start();
        }

        private void SpeedRatioCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected label is matched back to its index in SpeedRatio, and that index
            // selects the rate. SelectedItem is dereferenced, so the combo must have a selection
            // when this runs.
            for (int i = 0; i < SpeedRatio.Count; i++)
            {
                if (SpeedRatioCombo.SelectedItem.ToString() == SpeedRatio[i])
                {
                    switch (i)
                    {
                        // Case n corresponds to SpeedRatio[n], for example index 4 is "1.25 x" and
                        // gives rate 1.25.
                        case 0: _mp.SetRate(.25F); break;
                        case 1: _mp.SetRate(.50F); break;
                        case 2: _mp.SetRate(.75F); break;
                        case 3: _mp.SetRate(1F); break;
                        case 4: _mp.SetRate(1.25F); break;
                        case 5: _mp.SetRate(1.5F); break;
                        case 6: _mp.SetRate(1.75F); break;
                        case 7: _mp.SetRate(2.00F); break;
                        case 8: _mp.SetRate(2.25F); break;
                        case 9: _mp.SetRate(2.50F); break;
                        case 10: _mp.SetRate(2.75F); break;
                        case 11: _mp.SetRate(3.00F); break;
                        case 12: _mp.SetRate(3.25F); break;
                        case 13: _mp.SetRate(3.50F); break;
                        case 14: _mp.SetRate(3.75F); break;
                        case 15: _mp.SetRate(4.00F); break;
                    }
                    break;
                }
            }
        }

        public void SetDisplayAffinity(DisplayAffinity displayAffinity)
        {
            // This needs the handle of a top-level window owned by this process, or the call has
            // no effect.
            SetWindowDisplayAffinity((nint)VlcLorvizaVideoView.Handle, displayAffinity);
            // A process can only change the display affinity of its own top-level windows.
        }

        /// <summary>
        /// <see href="https://docs.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-setwindowdisplayaffinity"/>
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetWindowDisplayAffinity(nint windowHandle, DisplayAffinity displayAffinity);

        /// <summary>
        /// <see href="https://docs.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-setprocessdpiaware"/>
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();
        // Prevents cropped picture when windows are scaled above 100%. 

        /// <summary>
        /// <see href="https://docs.microsoft.com/en-us/windows/win32/api/dwmapi/nf-dwmapi-dwmiscompositionenabled"/>
        /// </summary>
        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled(out bool isCompositionEnabled);

        /// <summary>
        /// <see href="https://docs.microsoft.com/en-us/windows/win32/api/dwmapi/nf-dwmapi-dwmenablecomposition"/>
        /// </summary>
        [DllImport("dwmapi.dll")]
        private static extern uint DwmEnableComposition(uint compositionAction);
        // uCompositionAction can be either DWM_EC_DISABLECOMPOSITION (0) 
        // or DWM_EC_ENABLECOMPOSITION (1)
        // enables or disables composition for the current window manager on Windows Vista.

        /// <summary>
        /// Enables or disables DWM composition, which enables or 
        /// disables capturing screenshots of DWM windows (borders).
        /// </summary>
        /// <param name="enable"></param>
        /// <returns>True if the function succeeds, otherwise false.
        /// </returns>
        public static bool EnableComposition(bool enable)
        {
            // true maps to DWM_EC_ENABLECOMPOSITION (1) and false maps to
            // DWM_EC_DISABLECOMPOSITION (0).
            uint CompositionAction = enable ? DWM_EC_ENABLECOMPOSITION : DWM_EC_DISABLECOMPOSITION;
            uint result = DwmEnableComposition(CompositionAction);
            // DwmEnableComposition returns an HRESULT, and 0 (S_OK) means success.
            return result == 0;

        }


        /// <summary>
        /// <see href="https://docs.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-setwindowdisplayaffinity"/>
        /// </summary>
        public enum DisplayAffinity : uint
        {
            /// <summary>
            /// The values match the Win32 WDA_NONE and WDA_MONITOR constants and are passed
            /// straight to user32.
            /// </summary>
            None = 0,
            Monitor = 0x00000001,
        } // WDA_EXCLUDEFROMCAPTURE 0x00000011 is for Windows 10 V2004 or higher only.

        #endregion

        /// <summary>
        /// This event slides forward the media player
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ForwardButton_Click(object sender, RoutedEventArgs e)
        {
            // This moves forward one second. Seeking past Length is left to LibVLC.
            _mp.Time += 1000;
        }

        private void MuteButton_Click(object sender, RoutedEventArgs e)
        {
            _mp.Mute = true;
            MuteButton.Visibility = Visibility.Collapsed;
            UnmuteButton.Visibility = Visibility.Visible;
        }

        private void UnmuteButton_Click(object sender, RoutedEventArgs e)
        {
            _mp.Mute = false;
            MuteButton.Visibility = Visibility.Visible;
            UnmuteButton.Visibility = Visibility.Collapsed;
        }

        private void VolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_mp is not null)
            {
                // The slider range of 0 to 100 is passed through as the LibVLC volume. The
                // fractional part is truncated.
                _mp.Volume = (int)VolumeSlider.Value;
            }
        }

        private void AspectButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            TimeSpan ts = new TimeSpan((int)0, 0, 0);
            // The text shows a fixed zero, then the current time read before Stop resets it.
            TimeSpan ts2 = new TimeSpan((int)0, 0, 0, 0, (int)_mp.Time);
            PlayerProgressText.Text = ts.ToString() + @"/" + ts2.ToString();


            _mp.Stop();
            // The stop flag is raised before the timer stops so the view model sees the stop even
            // if no further tick occurs.
            ViewModel.IsVideoStopButtonClicked = true;


            disptimer.Stop();
            PlayButton.Visibility = Visibility.Visible;
            PauseButton.Visibility = Visibility.Collapsed;
            ViewModel.PlayButtonText = "Play";
        }

        private void InfoButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void cmdLongpress_PreviewLostMouseCapture(object sender, MouseEventArgs e)
        {

        }

        private void cmdLongpress_Unchecked(object sender, MouseEventArgs e)
        {

        }

        private void _mp_EndReached(object? sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                // Length is in milliseconds. Showing it on both sides renders the finished state,
                // for example 00:03:20/00:03:20.
                TimeSpan ts2 = new TimeSpan((int)0, 0, 0, 0, (int)_mp.Length);
                PlayerProgressText.Text = ts2.ToString() + @"/" + ts2.ToString();
            });
        }

        private void _mp_PositionChanged(object? sender, MediaPlayerPositionChangedEventArgs e)
        {
            Dispatcher.InvokeAsync(() =>
            {
                // The progress bar works in milliseconds. Maximum is refreshed on each position
                // change because Length can still be 0 early in playback.
                progressBar.Value = _mp.Time;
                progressBar.Maximum = _mp.Length;
                TimeSpan ts = new TimeSpan((int)0, 0, 0);
                TimeSpan ts2 = new TimeSpan((int)0, 0, 0, 0, (int)_mp.Time);
                PlayerProgressText.Text = ts.ToString() + @"/" + ts2.ToString();
            });
        }

        private void _mp_VolumeChanged(object? sender, MediaPlayerVolumeChangedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                VolumeSlider.Value = _mp.Volume; 
            });
        }

        private void DisptimerTick(object? sender, EventArgs e)
        {
            if (_isForceViewCapture)
            {
                // Composition is turned off and then back on in one tick. The two results are
                // stored as success flags from EnableComposition.
                checkScreenViaPollingCapture = EnableComposition(false);
                checkLocked = EnableComposition(true);
            }
        }

        private void _mp_Opening(object? sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                PlayerProgressText.Text = "Loading";
                MuteButton.Visibility = Visibility.Visible;
                UnmuteButton.Visibility = Visibility.Collapsed;
                // Play is called again while opening, so playback proceeds as soon as the media
                // opens.
                _mp.Play();
                progressBar.Minimum = 0;
                // Length may still be 0 at opening time, and the position handler updates it
                // later.
                progressBar.Maximum = _mp.Length;
            });
        }
    }
}
