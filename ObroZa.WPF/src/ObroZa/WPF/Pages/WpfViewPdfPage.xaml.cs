using Microsoft.AppCenter.Crashes;
using ObroZa.Contracts;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.PageModels;
using ObroZa.WPF.PageModels;
using ObroZa.WPF.Services;
using Serenity.Services;
using Syncfusion.Windows.PdfViewer;
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF.Controls;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for WpfViewPdfPage.xaml
    /// </summary>
    /// 
    public partial class WpfViewPdfPage : FormsContentPage
    {
        #region For demo purpose only
        DispatcherTimer _timer;
        private readonly IDeviceService _deviceService;
        string deviceId;

        bool runOnce;

        bool loadedFlag;


        private DispatcherTimer WatermarkTimer { get => _timer; set => _timer = value; }
        public string WatermarkText
        {
            get
            {
                return ViewModel.WatermarkText;
            }
            set
            {
                ViewModel.WatermarkText = value;
            }
        }

        public bool RunOnce { get => runOnce; set => runOnce = value; }
        #endregion
        #region dll import user32.dll

        public enum DisplayAffinity : uint
        {
            None = 0,
            Monitor = 1
        }

        private const uint DwmEcDisableComposition = 0u;
        private const uint DwmEcEnableComposition = 1u;

        [DllImport("user32.dll")]
        static extern bool SetWindowDisplayAffinity(IntPtr hWnd, DisplayAffinity displayAffinity);

        public void SetDisplayAffinity(DisplayAffinity displayAffinity)
        {
            // GetWindow returns null before the page is placed in a window, so calling this before
            // Loaded does nothing.
            var window = System.Windows.Window.GetWindow(this);
            if (window != null)
                SetWindowDisplayAffinity(new System.Windows.Interop.WindowInteropHelper(window).Handle, displayAffinity);
        }

        [DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();

        [DllImport("dwmapi.dll", PreserveSig = true)]
        static extern int DwmIsCompositionEnabled(out bool pfEnabled);

        [DllImport("dwmapi.dll", PreserveSig = true)]
        static extern uint DwmEnableComposition(uint uCompositionAction);

        public static bool EnableComposition(bool enable)
        {
            //1 to enable composition 0 disable
            return DwmEnableComposition(enable ? DwmEcEnableComposition : DwmEcDisableComposition) == 0;
        }
        #endregion
        public PlatformViewPdfPageModel ViewModel { get; set; }

        public WpfViewPdfPage()
        {
            InitializeComponent();

            this.Loaded += WpfViewPdfPage_Loaded;

            sfPdfViewer.DocumentLoaded += SfPdfViewer_DocumentLoaded;


            _deviceService = new DeviceService();

            // Text selection and file tools are turned off before any document loads, so they
            // never appear for one.
            sfPdfViewer.IsTextSelectionEnabled = false;

            RunOnce = false;

            // The timer is created here but only ticks once Start is called; each tick replaces
            // the watermark with the device serial number.
            WatermarkTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(30) };
            WatermarkTimer.Tick += WatermarkTimer_Tick;

            sfPdfViewer.ToolbarSettings.ShowFileTools = false;

            sfPdfViewer.WarnBeforeClose = false;
        }

        private void WatermarkTimer_Tick(object sender, EventArgs e)
        {
            // This overwrites the demo watermark set on load, so which text shows depends on
            // whether a tick has happened yet.
            sfPdfViewer.ViewModel.PdfColumnViewModel.Watermark = _deviceService.Id().ToString();
        }

        private void SfPdfViewer_DocumentLoaded(object sender, EventArgs e)
        {
        }


        #region // HIDDEN SYNCFUSION CONTROL 
        private void WpfViewPdfPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The unboxing cast is safe because the attached property is registered as bool with a
            // false default, so an unset viewer reads false.
            bool pdfViewCheck = (bool)this.sfPdfViewer.GetValue(TheoryViewerEventAttachUtil.WindowLoaded);
            if (pdfViewCheck == true)
            {
                // Resetting the flag means this branch runs at most once per true value set on the
                // viewer.
                TheoryViewerEventAttachUtil.SetWindowLoaded(this.sfPdfViewer, false);

                sfPdfViewer.ViewModel.PdfColumnViewModel.CanShowWaterMarkContent = true;
                sfPdfViewer.ViewModel.PdfColumnViewModel.Watermark = MobileApp.Instance.Settings.DemoWatermark;
            }


            // These run on every Loaded, whether or not the flag was set, so the branch above adds
            // no effect of its own beyond clearing the flag.
            sfPdfViewer.ViewModel.PdfColumnViewModel.CanShowWaterMarkContent = true;
            sfPdfViewer.ViewModel.PdfColumnViewModel.Watermark = MobileApp.Instance.Settings.DemoWatermark;

        }


        #endregion
    }
}
