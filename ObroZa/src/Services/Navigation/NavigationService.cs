/*
 * Replaces the app's root navigation with a chosen stack. Each case of SwitchNavigation builds a
 * FreshMvvm container named after the enum value, then asks the given page model's CoreMethods to
 * swap the root to that name. The public NavigateTo methods find the page model bound to the
 * visible page and pass it to SwitchNavigation. The settings service is resolved once at
 * construction, and its values decide which tabs the Main stack shows. All work runs
 * synchronously, so the returned tasks are already complete.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Enums;
using ObroZa.PageModels;
using ObroZa.Services.Settings;

namespace ObroZa.Services.Navigation
{
    public class NavigationService : INavigationService
    {
        private readonly ISettingsService _settingsService;

        public NavigationService()
        {
            // ISettingsService must be registered in FreshIOC before this service is created, or
            // this resolve fails in the constructor.
            _settingsService = FreshIOC.Container.Resolve<ISettingsService>();
        }

        public void SwitchNavigation(ENavigationStacks eNavigationStack, FreshBasePageModel page)
        {
            // An enum value with no case below leaves the current root as it is.
            switch (eNavigationStack)
            {
                case ENavigationStacks.Shop:
                    // Constructing a FreshMvvm container registers it in FreshIOC under the given
                    // name, and SwitchOutRootNavigation looks that name up. The container must
                    // therefore exist before the switch, even though this local is not read again.
                    var shopTabbedPage = new FreshTabbedNavigationContainer(eNavigationStack.ToString());
                    shopTabbedPage.BarBackgroundColor = Xamarin.Forms.Color.FromHex("#ffffff");
                    shopTabbedPage.BarTextColor = Xamarin.Forms.Color.FromHex("#7D7D7D");
                    // The Shop stack always gets all six tabs in this fixed order, with no check
                    // of the user's settings.
                    shopTabbedPage.AddTab<PlatformShopPageModel>("Our Services", "tab_home.png");
                    shopTabbedPage.AddTab<HomePageModel>("Shop", "tab_home.png");
                    shopTabbedPage.AddTab<LocalPageModel>("Local", "tab_home.png");
                    shopTabbedPage.AddTab<NewActivationPageModel>("Activation", "tab_home.png");
                    shopTabbedPage.AddTab<ProfilePageModel>("Account", "account.png");
                    shopTabbedPage.AddTab<AboutPageModel>("Resources", "download.png");
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.Login:
                    // The single-page stacks below resolve one page model, wrap it in a plain
                    // navigation container named after the stack, and then switch to it.
                    var loginPage = FreshPageModelResolver.ResolvePageModel<LoginPageModel>();
                    var login = new FreshNavigationContainer(loginPage, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.VerifyOTP:
                    var verifyOtpPage = FreshPageModelResolver.ResolvePageModel<EmailSmsVerificationPageModel>();
                    var verifyOtpContainer = new FreshNavigationContainer(verifyOtpPage, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.Main:
                    var tabbedMainPage = new FreshTabbedNavigationContainer(eNavigationStack.ToString());
                    tabbedMainPage.BarTextColor = Xamarin.Forms.Color.FromHex("#7D7D7D");
                    tabbedMainPage.BarBackgroundColor = Xamarin.Forms.Color.FromHex("#ffffff");

                    // Tabs depend on two settings. With a token and an empty guid: Shop, Our
                    // Services, Local, Account, Resources. With no token and a non-empty guid: Our
                    // Services, Activation. With neither: Our Services only.
                    if (!string.IsNullOrEmpty(_settingsService.AuthAccessToken))
                    {
                        tabbedMainPage.AddTab<HomePageModel>("Shop", "tab_home.png");
                    }
                    tabbedMainPage.AddTab<PlatformShopPageModel>("Our Services", "tab_home.png");

                    //if a user/member
                    if (_settingsService.NopCustomerGuid != Guid.Empty)
                    {
                        // This tab is tested apart from the token, so Activation falls between Our
                        // Services and the token-only tabs.
                        tabbedMainPage.AddTab<NewActivationPageModel>("Activation", "tab_home.png");
                    }

                    //if not a guest
                    if (!string.IsNullOrEmpty(_settingsService.AuthAccessToken))
                    {
                        tabbedMainPage.AddTab<LocalPageModel>("Local", "tab_home.png");
                        tabbedMainPage.AddTab<ProfilePageModel>("Account", "account.png");
                        tabbedMainPage.AddTab<AboutPageModel>("Resources", "download.png");
                    }
                    
                    //Set the Main tabbed navigation as the the root
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                // Logout and ChangePassword also show LoginPageModel. Only the container name
                // differs, so each builds its own fresh login stack.
                case ENavigationStacks.Logout:
                    var logoutPage = FreshPageModelResolver.ResolvePageModel<LoginPageModel>();
                    var logoutContainer = new FreshNavigationContainer(logoutPage, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.ChangePassword:
                    var changePasswordPage = FreshPageModelResolver.ResolvePageModel<LoginPageModel>();
                    var changePasswordContainer = new FreshNavigationContainer(changePasswordPage, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.DeviceRunningOnVm:
                    // The page model is resolved fresh on every switch, so no state carries over
                    // from an earlier visit to this stack.
                    var deviceRunningOnVmPageModel= FreshPageModelResolver.ResolvePageModel<ContentOnVmPageModel>();
                    var deviceRunningOnVmpageContainer = new FreshNavigationContainer(deviceRunningOnVmPageModel, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.DualDisplayDetected:
                    var dualDisplayDetectedPageModel = FreshPageModelResolver.ResolvePageModel<DualDisplayDetectedPageModel>();
                    var dualDisplayDetectedPageContainer = new FreshNavigationContainer(dualDisplayDetectedPageModel, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.SyncRequired:
                    var syncRequiredPageModel = FreshPageModelResolver.ResolvePageModel<SyncRequiredPageModel>();
                    var syncRequiredPageContainer = new FreshNavigationContainer(syncRequiredPageModel, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.ProductExpired:
                    var productExpiredPageModel = FreshPageModelResolver.ResolvePageModel<ProductExpiredPageModel>();
                    var productExpiredPageContainer = new FreshNavigationContainer(productExpiredPageModel, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
                case ENavigationStacks.AppRequiredMandatoryUpdate:
                    var appUpgradeMandatoryPageModel = FreshPageModelResolver.ResolvePageModel<AppUpdatePageModel>();
                    var appUpgradeMandatoryPageContainer = new FreshNavigationContainer(appUpgradeMandatoryPageModel, eNavigationStack.ToString());
                    page.CoreMethods.SwitchOutRootNavigation(eNavigationStack.ToString());
                    break;
            }
        }

        /// <summary>
        /// Main rebuilds its tabs from the settings as they are at call time, so a change to the
        /// token or the guid shows up on the next call.
        /// </summary>
        public Task NavigateToMainPage() => SwitchFromCurrentPage(ENavigationStacks.Main);

        public Task NavigateToserveTabPage() => SwitchFromCurrentPage(ENavigationStacks.Shop);

        private Task SwitchFromCurrentPage(ENavigationStacks eNavigationStack)
        {
            var root = Xamarin.Forms.Application.Current.MainPage;
            // A NavigationPage root yields the page on top of its stack; any other root, such as a
            // tabbed container, uses its own BindingContext. If that context is not a
            // FreshBasePageModel, page is null.
            var page = ((root as Xamarin.Forms.NavigationPage)?.CurrentPage ?? root).BindingContext as FreshBasePageModel;
            SwitchNavigation(eNavigationStack, page);
            // SwitchNavigation does its work before this line, so callers get a completed task.
            return Task.CompletedTask;
        }
    }
}
