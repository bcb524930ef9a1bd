using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using ObroZa.CustomControls;
using ObroZa.PageModels;
using ObroZa.WPF.CustomRenderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;

[assembly: ExportRenderer(typeof(HybridWebViewForCommerce), typeof(ObroZa.WPF.HybridWebViewForCommerceRenderer))]

namespace ObroZa.WPF
{
    public class HybridWebViewForCommerceRenderer : ViewRenderer<HybridWebViewForCommerce, Microsoft.Web.WebView2.Wpf.WebView2>
    {
        // This constant string is used as a simple "API" for sending data to the app
        private const string javaScriptFunction = "function sendData(data){ window.chrome.webview.postMessage(data); }";
        /// <summary>
        /// Created with the renderer and used as the native control only if none has been set yet.
        /// </summary>
        private Microsoft.Web.WebView2.Wpf.WebView2 webView = new Microsoft.Web.WebView2.Wpf.WebView2();

        private ContentPage attachedContent;
        /// <summary>
        /// Finds the nearest ContentPage ancestor of Element on first read and caches it, so the
        /// element must already be inside a page by then.
        /// </summary>
        private ContentPage attachedContent1
        {
            get => attachedContent ?? (attachedContent = Element.FindParentOfType<ContentPage>());
            set => attachedContent = value;
        }

        private bool _isFirstTime;

        /// <summary>
        /// Reads and writes the element's setting directly, so it needs an attached Element.
        /// </summary>
        public bool RememberUrl
        {
            get => Element.RememberUrl;
            set => Element.RememberUrl = value;
        }

        /// <summary>
        /// Because this method is async, base.Disappearing runs only after the core is ready and
        /// the blank document has been requested.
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

        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebViewForCommerce> e)
        {
            base.OnElementChanged(e);

            // Handlers are wired only on the first attach, so a replaced or removed element does
            // not add a second set.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            if (Control == null)
            {
                SetNativeControl(webView);
            }

            // Subscribing before Source is set lets the first initialization and navigation events
            // reach these handlers.
            Control.CoreWebView2InitializationCompleted += OnCoreWebView2InitializationCompleted;
            Control.NavigationStarting += OnNavigationStarting;
            Control.NavigationCompleted += OnNavigationCompleted;
            Control.WebMessageReceived += OnWebMessageReceived;

            if (!string.IsNullOrEmpty(Element.Uri))
            {
                Control.Source = new Uri(Element.Uri);
            }
        }

        async void OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs args)
        {
            var url = args.Uri.ToLower().ToString();

            if (args.Uri.LastIndexOf("#") >= 0)
                url = url.Substring(0, args.Uri.LastIndexOf("#"));
            
            // This cast runs for every navigation, so the page's BindingContext must be a
            // ShopPageModel.
            var viewModel = (ShopPageModel)attachedContent1.BindingContext;

            if (url == "obroza://shop/signup")
            {
                await viewModel.CoreMethods.PushPageModel<ShopRegisterPageModel>();
            }
            else if (url == "obroza://shop/login" || url == "eplay://shop/login")
            {
                await viewModel.CoreMethods.PushPageModel<ShopLoginPageModel>();
            }
            else if (url == "obroza://shop/shop")
            {
                GoToShop();
            }
            else if (url == "obroza://shop/back" || url == "eplay://shop/back")
            {
                await viewModel.CoreMethods.PushPageModel<HomePageModel>();
            }
        }

        /// <summary>
        /// Loads the local GoToShop.html through the app-web scheme, clears the page title and sets
        /// AppSettings.IsUniqueID. That address matches none of the shop routes, so it loads
        /// without redirecting.
        /// </summary>
        public void GoToShop()
        {
            string path = "GoToShop.html";
            this.Control.Source = new Uri($"app-web://HybridContent/{path}");
            attachedContent1.Title = "";
            AppSettings.IsUniqueID = true;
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
        /// The address is read from the sender's Source after the load, so any redirect is already
        /// reflected in the stored value.
        /// </summary>
        async void OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs args)
        {
            if (args.IsSuccess)
            {
                await Control.ExecuteScriptFunctionAsync("setLogedOutState", new string[] { "false" });

                if (RememberUrl)
                {
                    AppSettings.LastPath = ((Microsoft.Web.WebView2.Wpf.WebView2)sender).Source.AbsoluteUri;
                }
            }
        }

        /// <summary>
        /// The check on CoreWebView2 skips the blank navigation when the core never initialized.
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
        /// CoreWebView2 exists only after initialization, so the permission handler can be attached
        /// only here.
        /// </summary>
        void OnCoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs args)
        {
            if (args.IsSuccess && Control.CoreWebView2 != null)
            {
                Control.CoreWebView2.PermissionRequested += OnPermissionRequested;
            }
        }

        /// <summary>
        /// Allows geolocation only when Element.Uri matches this exact string and denies every
        /// other request. Any exception is swallowed, which leaves the request's state unchanged.
        /// </summary>
        void OnPermissionRequested(object sender, CoreWebView2PermissionRequestedEventArgs args)
        {
            try
            {
                if (args.PermissionKind == CoreWebView2PermissionKind.Geolocation && Element != null && Element.Uri == "ms-appx-web:///AppXLessContent/location.html")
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
