using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.WPF;
using ObroZa.WPF.Services;
using Syncfusion.SfSkinManager;
using Syncfusion.Windows.PdfViewer;
using static ObroZa.WPF.MainWindow;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for PdfPage.xaml
    /// Using Syncfusion PDF Viewer
    /// </summary>
    public partial class PdfPage : Window
    {
        [DllImport("user32.dll")]
        private static extern bool SetWindowDisplayAffinity(IntPtr hwnd, DisplayAffinity flags);
        /// <summary>
        /// Sets the capture affinity of this window's native handle. The handle only exists once
        /// the window has been shown, so call this after it is created.
        /// </summary>
        public void SetDisplayAffinity(DisplayAffinity displayAffinity)
        {
            IntPtr hndl = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            SetWindowDisplayAffinity(hndl, displayAffinity);
        }

        [DllImport("dwmapi.dll")]
        static extern int DwmIsCompositionEnabled(out bool pfEnabled);

        [DllImport("dwmapi.dll")]
        private static extern uint DwmEnableComposition(uint uCompositionAction);

        /// <summary>
        /// Turns desktop composition on (1) or off (0). Returns true only when the call reports
        /// success (0). Any exception, such as the entry point being missing, returns false instead
        /// of being thrown.
        /// </summary>
        public static bool EnableComposition(bool enable)
        {
            uint CompositionAction = enable ? 1u : 0u;

            try
            {
                return DwmEnableComposition(CompositionAction) == 0;
            }
            catch
            {
                return false;
            }
        }

        private const uint DWM_EC_DISABLECOMPOSITION = 0;
        private const uint DWM_EC_ENABLECOMPOSITION = 1;

        private ObroZa.Models.Product currentProduct;
        private SettingsService p;
        private System.Windows.Threading.DispatcherTimer dispatcherTimer;
        private bool runOnce;
        private readonly DeviceService w;
        private string Timestamp;
        public Product CurrentProduct { get => currentProduct; set => currentProduct = value; }
        private System.Windows.Threading.DispatcherTimer Timer { get => dispatcherTimer; set => dispatcherTimer = value; }
        public bool RunOnce { get => runOnce; set => runOnce = value; }
        public string waterMarkText
            {
                get
                {
                    return this.pdfviewer1.WatermarkSettings.WatermarkText;
                }

                set
                {
                    this.pdfviewer1.ShowWatermark = true;
                this.pdfviewer1.WatermarkSettings.WatermarkText = value;
                }

            }

        /// <summary>
        /// The theme is applied before InitializeComponent so the controls are built with it. The
        /// timer starts here, so ticks can arrive once the window is loaded.
        /// </summary>
        public PdfPage(Product product)
        {
            SfSkinManager.SetTheme(this, new Theme { ThemeName = "FluentDark" });
            RunOnce = false;
            p = new SettingsService();
            Timer = new System.Windows.Threading.DispatcherTimer();
            Timer.Tick += dispatcherTimer_Tick;
            // One tick per minute, so the stamped time is never more than about a minute old.
            Timer.Interval = new TimeSpan(0, 1, 0);
            CurrentProduct = product;
            Timer.Start();
            w = new DeviceService();

            InitializeComponent();
            dispatcherTimer_Tick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the watermark each minute from the current UTC time and the stored email and
        /// username. It only shows it when the product asks for a timestamp.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            DateTime TimeStampProduct = DateTime.UtcNow;

            Timestamp = TimeStampProduct.ToString();

            // PadLeft fills the string to a total of 350 characters with leading spaces. A
            // 19-character timestamp gets 331 spaces. Strings of 350 or more characters are left
            // as they are.
            string PdfTimeStamp = Timestamp.PadLeft(350, ' ');
            // p.Email must not be null here, or PadLeft throws on every tick.
            string PdfHidden = p.Email.PadLeft(350, ' ');

            if (CurrentProduct.ShowTimestamp)
            {
                // Setting waterMarkText also sets ShowWatermark to true, so the first stamped tick
                // makes the watermark visible.
                waterMarkText = PdfTimeStamp + System.Environment.NewLine + PdfHidden + p.Username;
            }
        }

        #region - PDF Methods -
        private string Timestring()
        {
            DateTime TimeStampProduct = DateTime.UtcNow;

            Timestamp = TimeStampProduct.ToString();
            return Timestamp;
        }

        /// <summary>
        /// The timer is stopped first so no tick writes to the viewer after it has been unloaded.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            dispatcherTimer.Stop();
            InitializeComponent();
            pdfviewer1.Unload();
            var currentWindows = System.Windows.Application.Current.Windows.Count;
            // If other windows are still open, WelsatroUtils.Reset(true) runs and no new main window is
            // created.
            if (currentWindows > 1)
            {
                WelsatroUtils.Reset(true);
                return;
            }          
            // When this was the last window, a fresh MainWindow becomes the application's main
            // window, so the app still has one after this page closes.
            var mainWindow = new MainWindow();
            System.Windows.Application.Current.MainWindow = mainWindow;
        }

        /// <summary>
        /// ContentRendered can fire more than once. The runOnce flag makes sure the document is
        /// loaded and the search handler attached only the first time.
        /// </summary>
        private void PdfPage_ContentRendered(object sender, EventArgs e)
        {
            if (this.pdfviewer1.Visibility != System.Windows.Visibility.Visible)
            {
                return;
            }

            if (this.runOnce == false)
            {
                // Offline, the file is loaded from the product's local path. Online, it is loaded
                // by the product Id string.
                if (!Xamarin.Forms.DependencyService.Get<ObroZa.Contracts.IDeviceService>().HasInternetAccess())
                {
                    pdfviewer1.Load(this.CurrentProduct.ObroZaInfo.PhysicalPath);
                    pdfviewer1.PageTextSearchResultHighlighted += pdfviewer1_PageSearchTextHighlighted;
                }
                else
                {
                    pdfviewer1.Load(this.CurrentProduct.Id.ToString());
                    pdfviewer1.PageTextSearchResultHighlighted += pdfviewer1_PageSearchTextHighlighted;
                }

                runOnce = true;
            }
        }

        private void pdfviewer1_PageSearchTextHighlighted(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
