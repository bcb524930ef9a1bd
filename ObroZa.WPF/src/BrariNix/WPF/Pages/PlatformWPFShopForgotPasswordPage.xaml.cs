/*
 * Hosts a WebView2 browser for the shop's forgot-password flow and turns its navigations into app
 * navigation. Wv_NavigationStarting lowercases the target URL, removes the query string and
 * matches the result against known addresses. A match can push the login or register page model,
 * call GoToShop, or switch to the home tab when an access token is stored. Separately, any URL
 * containing "register" requests a token for the stored customer guid. On success, the token and
 * the user profile go into the settings service, and the main page is replaced by a shop
 * navigation container.
 */
using Xamarin.Forms.Platform.WPF.Controls;
using Microsoft.Web.WebView2.Core;
using ObroZa;
using ObroZa.Enums;
using ObroZa.NopModels.QuareFen;
using ObroZa.NopServices;
using ObroZa.Services;
using ObroZa.Services.Identity;
using ObroZa.Services.Settings;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xamarin.Forms.Platform.WPF;
using ObroZa.PageModels;
using Xamarin.Forms;
using FreshMvvm;
using System.Net.Http;


namespace BrariNix.WPF.Pages
{
    /// <summary>
    /// Interaction logic for PlatformWPFShopForgotPasswordPage.xaml
    /// </summary>
    public partial class PlatformWPFShopForgotPasswordPage : FormsContentPage
    {
        public PlatformWPFShopForgotPasswordPage()
        {
            InitializeComponent();
        }

        private async void Wv_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            string url = e.Uri.ToLower().ToString();

            // Remove Parameters
            if(e.Uri.LastIndexOf("?") >= 0)
            {
                url = url.Substring(0, e.Uri.LastIndexOf("?"));
            }

            // The page's DataContext must be a ShopForgotPasswordPageModel; any other type makes
            // this cast throw.
            var pageModel = (ShopForgotPasswordPageModel)DataContext;

            // Matching is exact and case-sensitive against the lowercased URL, so each case label
            // only matches if it is written in lower case. Trailing slashes are accepted only for
            // the sign-in delegate URL.
            switch (url)
            {
                case AppSettings.signinDelegateUrl:
                case (AppSettings.signinDelegateUrl + "/"):
                case "https://account.shop.example/connect/token":
                case "https://account.shop.example/account/youracceptedorders":
                    // Go to Login Page.
                    await pageModel.CoreMethods.PushPageModel<ShopLoginPageModel>(true);
                    break;

                case "https://account.shop.example/obroza/forgotpassword":
                    // Check for this urls when user wants to Register
                    await pageModel.CoreMethods.PushPageModel<ShopRegisterPageModel>(true);
                    break;
                case "https://account.shop.example/obroza/logout":
                case "https://account.shop.example/shop":
                    GoToShop();
                    break;

                case "https://account.shop.example/shop/cartitem":
                case "https://account.shop.example/shop/wishlist":
                case "https://account.shop.example/shop/wishlist/emailwishlist":
                case "https://account.shop.example/shop/product/addproducttocart/details/8/1":
                    // Cart and wishlist pages switch to the home tab only when an access token is
                    // stored; without one, nothing happens here.
                    if (!string.IsNullOrEmpty(FreshIOC.Container.Resolve<ISettingsService>().AuthAccessToken))
                    {
                        await pageModel.CoreMethods.SwitchSelectedTab<HomePageModel>();
                    }
                    break;
            }

            // This check runs after the switch on every navigation, whatever the switch did.
            if (url.ToLower().Contains("register"))
            {
                {
                    var _settingService = FreshIOC.Container.Resolve<ISettingsService>();

                    var request = new GenerateTokenRequest();

                    // The customer guid kept in settings identifies the user in the token request.
                    var customerGuid = _settingService.NopCustomerGuid;
                    request.NopGuid = customerGuid;
                    var authService = FreshIOC.Container.Resolve<NopAuthService>();
                    var result = await authService.GetToken(request);
                    TokenResponse tokenResponse = result;

                    // A failed response shows an error box. A successful response with an empty
                    // token does nothing.
                    if (tokenResponse.Success)
                    {
                        if (!string.IsNullOrEmpty(tokenResponse.Token.Token))
                        {
                            var service = FreshIOC.Container.Resolve<IIdentityService>();

                            // The user profile is fetched with the new token before anything is
                            // saved, so the settings are filled only after both calls return.
                            var request2 = await service.GetUserData(tokenResponse.Token.Token);

                            _settingService.AuthAccessToken = tokenResponse.Token.Token;
                            _settingService.UserId = request2.Entity.UserId;
                            _settingService.Username = request2.Entity.Username;
                            _settingService.DisplayName = request2.Entity.DisplayName;
                            _settingService.TenantId = request2.Entity.TenantId;
                            _settingService.Email = request2.Entity.Email;
                            var isEmailVerified = request2.Entity.EmailVerified;
                            _settingService.MobilePhoneNumber = request2.Entity.MobilePhoneNumber;
                            var isPhoneVerified = request2.Entity.MobilePhoneVerified;
                            // The last-update date is stored in local time, while the login and
                            // server dates are stored in UTC.
                            _settingService.LastUpdateDate = DateTime.Now;
                            _settingService.LoginDate = DateTime.UtcNow;
                            _settingService.ServerDate = DateTime.UtcNow;
                            AppSettings.RecentLoginDetected = true;
                            InitialData.IsLogin = true;

                            ENavigationStacks id = ENavigationStacks.Shop;
                            // A new navigation container named "Shop" becomes the main page, which
                            // replaces the current navigation stack instead of pushing onto it.
                            FreshNavigationContainer mainPage = new FreshNavigationContainer(
                                page: FreshPageModelResolver.ResolvePageModel<ShopPageModel>(),
                                navigationContainerName: id.ToString());

                            Xamarin.Forms.Application.Current.MainPage = mainPage;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Something went wrong", "Authentication Error", MessageBoxButton.OK);
                    }
                }
            }
        }

        public void GoToShop()
        {

        }

        private void CoreWebView2_InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // The folder mapping is made only when the browser core started without an exception.
            // It lets pages load files from the local Assets folder under the host name
            // "appassets.example".
            if (e.InitializationException == null)
            {
                webView2.CoreWebView2.SetVirtualHostNameToFolderMapping("appassets.example", "Assets", CoreWebView2HostResourceAccessKind.Allow);
            }
        }

        private void CoreWebView2_PermissionRequested(object sender, CoreWebView2PermissionRequestedEventArgs e)
        {
        }
    }
}
