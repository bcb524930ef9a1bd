using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Microsoft.Web.WebView2.Core;
using ObroZa.Contracts;
using ObroZa.Enums;
using ObroZa.PageModels;
using ObroZa.Services.Settings;
using ObroZa.WPF.Services;
using ObroZa.WPF.Utility;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms.Platform.WPF.Controls;
using WebBrowser = System.Windows.Controls.WebBrowser;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for PlatformWPFShopPage.xaml
    /// </summary>
    public partial class PlatformWPFShopPage : FormsContentPage
    {
        public PlatformWPFShopPage()
        {
            InitializeComponent();
        }

        public void GoToShop()
        {
            if (webView2.Source.Host == AppSettings.ShopUrl)
            {
                webView2.Reload();
            }
            else
            {
                webView2.Source = new Uri(AppSettings.ShopUrl);
            }
        }

        private async void WebView2_CoreWebView2Frame_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            string uri = e.Uri.ToLower().ToString();
            if (e.Uri.LastIndexOf("/") >= 0)
            {
                uri = uri.Substring(0, e.Uri.LastIndexOf("/"));
            }
            // The DataContext must be a PlatformShopPageModel, or this cast throws.
            PlatformShopPageModel model = (PlatformShopPageModel)this.DataContext;
            switch (uri)
            {
                case ConstantStrings.LOGIN:
                case ConstantStrings.SHOPLOGIN:
                    // Passing true pushes these pages as modals over the shop.
                    await model.CoreMethods.PushPageModel<ShopLoginPageModel>(true);
                    break;
                case ConstantStrings.REGISTER:
                    await model.CoreMethods.PushPageModel<ShopRegisterPageModel>(true);
                    break;
                case ConstantStrings.COMMERCE:
                    GoToShop();
                    break;
                case ConstantStrings.PRODUCT:
                case ConstantStrings.SHOPPRODUCT:
                    // Without a stored access token the user stays in the shop instead of
                    // switching to the Home tab.
                    if (string.IsNullOrEmpty(FreshIOC.Container.Resolve<ISettingsService>().AuthAccessToken)) break;
                        await model.CoreMethods.SwitchSelectedTab<HomePageModel>();
                    break;
                default:
                    break;
            } 

            // A checkout URL triggers the hand-over. The stored customer guid is exchanged for an
            // app token, and the user is signed in with it.
            if(uri.ToLower().Contains("checkout/action"))
            {
                var settingsService = FreshIOC.Container.Resolve<ISettingsService>();
                ObroZa.NopModels.QuareFen.GenerateTokenRequest Request = new ObroZa.NopModels.QuareFen.GenerateTokenRequest();
                Request.NopGuid = settingsService.NopCustomerGuid;
                var t = FreshIOC.Container.Resolve<ObroZa.NopServices.NopAuthService>().GetToken(Request);
                // The navigation is not cancelled, so the browser carries on while the token call
                // is still running.
                var result = await t;

                if (result.Success)
                {

                    // A successful result with an empty token changes nothing and shows no
                    // message.
                    if (!string.IsNullOrEmpty(result.Token.Token))
                    {
                        var identityService = FreshIOC.Container.Resolve<ObroZa.Services.Identity.IIdentityService>();
                        var user = await identityService.GetUserData(result.Token.Token);
                        // The profile is stored before the access token, so the token is only
                        // saved once the user data has been fetched.
                        settingsService.UserId = user.Entity.UserId;
                        settingsService.TenantId = user.Entity.TenantId;
                        settingsService.Username = user.Entity.Username;
                        settingsService.DisplayName = user.Entity.DisplayName;
                        settingsService.Email = user.Entity.Email;
                        _ = user.Entity.EmailVerified;
                        settingsService.MobilePhoneNumber = user.Entity.MobilePhoneNumber;
                        _ = user.Entity.MobilePhoneVerified;
                        settingsService.AuthAccessToken = result.Token.Token;
                        InitialData.IsLogin = true;
                        settingsService.LastUpdateDate = DateTime.Now;
                        settingsService.LoginDate = DateTime.UtcNow;
                        settingsService.ServerDate = DateTime.UtcNow;
                        AppSettings.RecentLoginDetected = true;
                        // This replaces the whole main page with a new Home navigation stack. Any
                        // previous navigation history is dropped.
                        FreshNavigationContainer navigationContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ShopPageModel>(), ENavigationStacks.Home.ToString());
                        Xamarin.Forms.Application.Current.MainPage = navigationContainer;
                    }
                        
                }
                else
                {
                    // Shown only when the token call reports failure. Exceptions from the awaited
                    // calls are not caught in this method.
                    MessageBox.Show("Shop server error", "Shop Page", MessageBoxButton.OK);
                }

                settingsService = null;
            }

        }

        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
        }

        private void WebView2_CoreWebView2_PermissionRequested(object sender, CoreWebView2PermissionRequestedEventArgs e)
        {
            // Only unknown-kind permission requests from exactly "localhost:5004" are marked
            // handled. Every other request goes through the default handling.
            if (e.PermissionKind == CoreWebView2PermissionKind.UnknownPermission)
            {
                switch (e.Uri.ToString())
                {
                    case "localhost:5004":
                        e.Handled = true;
                        break;

                    default:
                        break;
                }
                
            }
        }
    }
}
