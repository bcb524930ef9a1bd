/*
 * Shows a HybridWebView in a WPF WebView2 control and loads the element's Uri on the first attach.
 * After each successful load it calls a script function on the page. Once the WebView2 core is
 * ready, it handles permission requests. Leaving the page or disposing the renderer navigates to
 * an empty document so playing media stops.
 */
using System;
using Microsoft.Web.WebView2.Core;
using ObroZa.CustomControls;
using ObroZa.WPF.CustomRenderers;
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;


[assembly: ExportRenderer(typeof(HybridWebView), typeof(ObroZa.WPF.HybridWebViewRenderer))]

namespace ObroZa.WPF
{
    public class HybridWebViewRenderer : ViewRenderer<HybridWebView, Microsoft.Web.WebView2.Wpf.WebView2>
    {
        private bool _isFirstTime;

        // This constant string is used as a simple "API" for sending data to the app
        private const string javaScriptFunction = "function sendData(data){ window.chrome.webview.postMessage(data); }";
        /// <summary>
        /// Used as the native control only when the renderer has none yet.
        /// </summary>
        private Microsoft.Web.WebView2.Wpf.WebView2 webView = new Microsoft.Web.WebView2.Wpf.WebView2();

        /// <summary>
        /// Passes straight through to the element, so it needs an attached Element.
        /// </summary>
        public bool RememberUrl
        {
            get => Element.RememberUrl;
            set => Element.RememberUrl = value;
        }

        /// <summary>
        /// Since this method is async, base.Disappearing runs only after the core is ready and the
        /// blank document has been requested.
        /// </summary>
        protected override async void Disappearing()
        {
            if (Control != null)
            {
                await Control.EnsureCoreWebView2Async();

                // Used to stop the page when it first started
                Control.NavigateToString("");
            }

            base.Disappearing();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
        {
            base.OnElementChanged(e);

            // Returning on a replaced or removed element keeps the handlers from being added
            // twice.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            if (Control == null)
            {
                SetNativeControl(webView);
            }

            // Handlers are attached before Source is set, so the first load's events are caught.
            Control.CoreWebView2InitializationCompleted += OnCoreWebView2InitializationCompleted;
            Control.NavigationCompleted += OnNavigationCompleted;
            Control.WebMessageReceived += OnWebMessageReceived;

            if (!string.IsNullOrEmpty(Element.Uri))
            {
                Control.Source = new Uri(Element.Uri);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        void OnWebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs argEventArgs)
        {
            System.Windows.MessageBox.Show(argEventArgs.WebMessageAsJson);
        }

        /// <summary>
        /// Runs only when the navigation succeeded, and then tells the page script to show the
        /// logged-in state.
        /// </summary>
        async void OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs args)
        {
            if (args.IsSuccess)
            {
                await Control.ExecuteScriptFunctionAsync("setLogedOutState", new string[] { "false" });
            }
        }

        /// <summary>
        /// The blank navigation is skipped when the core was never created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // navigate to a blank page as this will stop video still playing for mp4
            if (Control != null && Control.CoreWebView2 != null)
            {
                // Used to stop the page when it first started
                Control.NavigateToString("");
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The permission handler can be attached only once CoreWebView2 exists, which is after a
        /// successful initialization.
        /// </summary>
        void OnCoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs args)
        {
            if (args.IsSuccess && Control.CoreWebView2 != null)
            {
                Control.CoreWebView2.PermissionRequested += OnPermissionRequested;
            }
        }

        void OnPermissionRequested(object sender, CoreWebView2PermissionRequestedEventArgs args)
        {
            try
            {
                // Location is allowed only while this exact local page is shown; all other requests
                // are denied.
                if (args.PermissionKind == CoreWebView2PermissionKind.Geolocation && Element != null && Element.Uri == "ms-appx-web:///AppXLessContent/location.html" && Control.CoreWebView2.Source == Element.Uri)
                {
                    args.State = CoreWebView2PermissionState.Allow;
                }
                else
                {
                    args.State = CoreWebView2PermissionState.Deny;
                }
            }
            catch
            {
                // silent catch
            }
        }
    }
}
