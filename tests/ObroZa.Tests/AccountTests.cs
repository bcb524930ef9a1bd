using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Database;
using ObroZa.Enums;
using ObroZa.Host;
using ObroZa.Models;
using ObroZa.Services.Identity;
using ObroZa.Services.Navigation;
using ObroZa.Services.Products;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using Xunit;

namespace ObroZa.Tests;

/// <summary>The account and profile screens: app login, register, forgot and change password, log out, settings,
/// subscription, coupon and the guard screens, through the host against the server stand-in.</summary>
public class AccountTests : IClassFixture<ServerFixture>
{
    readonly string data = Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid());

    public AccountTests(ServerFixture server) => Environment.SetEnvironmentVariable("OBROZA_API_URL", server.App.Urls.First() + "/");

    static string Run(HostSession host, params string[] commands) => string.Concat(commands.Select(host.Send));

    /// <summary>The title of the page printed last.</summary>
    static string Top(string printed) => printed.Split('\n').Last(l => l.StartsWith("==")).Trim();

    /// <summary>A new account of the app's own sign-in, made through its identity service.</summary>
    static async Task<string> NewUser()
    {
        var email = $"user-{Guid.NewGuid():N}@example.com";
        await new IdentityService(new RequestProvider()).Register(new SignUp { DisplayName = "New User", Email = email, Password = "first-pass" });
        return email;
    }

    [Fact]
    public void LoginScreenRefusesAWrongPasswordAndSignsIn()
    {
        using var host = new HostSession(data);
        host.Start();

        var wrong = Run(host, "open LoginPageModel", "type 1 maria@example.com", "type 2 not-her-password", "tap Login");
        var right = Run(host, "answer OK", "type 2 maria-pass-1", "tap Login");

        Assert.Contains("alert: Login Failed:", wrong);
        Assert.Equal("== LoginPage ==", Top(wrong));
        Assert.Contains("tabs: [Shop] | Our Services | Local | Account | Resources", right);
        Assert.Equal(1, FreshIOC.Container.Resolve<ISettingsService>().UserId);
    }

    [Fact]
    public void RegisterRefusesAWrongCaptchaAndATakenEmailAndLeadsBackToLogin()
    {
        using var host = new HostSession(data);
        host.Start();
        var form = Run(host, "open LoginPageModel", "tap Register", "type 1 Ana Lima", "type 2 maria@example.com", "type 3 ana-pass-1",
            "type 4 ana-pass-1", "type Country Colombia", "type 6 3007654321");
        // The captcha image is named by the code that it shows.
        var captcha = Path.GetFileNameWithoutExtension(form.Split('\n').Last(l => l.StartsWith("image: ")).Trim());

        var noCaptcha = host.Send("tap Register");
        var taken = Run(host, "answer OK", "type 7 " + captcha, "tap Register");
        var made = Run(host, "answer OK", "type 2 ana@example.com", "tap Register");
        var signedIn = Run(host, "type 1 ana@example.com", "type 2 ana-pass-1", "tap Login");

        Assert.Contains("alert: Authentication: The captcha code does not match.", noCaptcha);
        Assert.Contains("alert: Authentication:  This email is already registered", taken);
        Assert.Equal("== LoginPage ==", Top(made));
        Assert.Contains("tabs: [Shop]", signedIn);
    }

    [Fact]
    public void ForgotPasswordSendsTheEmailAndShowsTheAnswer()
    {
        using var host = new HostSession(data);
        host.Start();
        Run(host, "open LoginPageModel", "tap Forgot password");

        var unknown = Run(host, "type Email nobody@example.com", "tap Send");
        var sent = Run(host, "answer OK", "type Email maria@example.com", "tap Send");

        Assert.Contains("alert: Forgot Password Failed:", unknown);
        Assert.Contains("No user has this email", unknown);
        Assert.Contains("alert: Forgot Password: Please check your email to reset your password", sent);
    }

    [Fact]
    public async Task ChangedPasswordSignsInAndTheOldOneNoLonger()
    {
        var email = await NewUser();
        using var host = new HostSession(data);
        host.Start();
        HostStartTests.SignIn(host, email, "first-pass");
        Run(host, "open ChangePasswordPageModel", "type 2 second-pass", "type 3 second-pass");

        var wrongOld = Run(host, "type 1 not-the-old-one", "tap Submit");
        var changed = Run(host, "answer OK", "type 1 first-pass", "tap Submit");
        Run(host, "answer OK");

        var identity = new IdentityService(new RequestProvider());
        Assert.Contains("alert: Change password Failed:", wrongOld);
        Assert.Contains("alert: Change Password: Password updated", changed);
        Assert.NotEmpty((await identity.GetAuthTokenAsync(new Login { UserName = email, Password = "second-pass" })).AccessToken);
        await Assert.ThrowsAsync<HttpRequestExceptionEx>(() => identity.GetAuthTokenAsync(new Login { UserName = email, Password = "first-pass" }));
    }

    [Fact]
    public void LogoutUploadsTheUsageAndLeavesForTheShop()
    {
        using (var host = HostStartTests.SignedInStart(data))
        {
            var local = FreshIOC.Container.Resolve<ILocalDataService>();
            local.SaveAnalyticsDetails(new AnalyticsDetails21 { ActivationId = 12, ProductId = 2, ContentId = 5, UserId = 1, TenantId = 156, StartDateTimeDetails = DateTime.Now });

            var shop = Run(host, "tab Perfil", "tap Logout", "answer Sign out");

            Assert.Equal("== PlatformShopPage ==", Top(shop));
            Assert.Empty(local.GetAnalyticsDetailsByActivationId(12));
            host.Send("quit");
        }
        using var again = new HostSession(data);

        Assert.StartsWith("== PlatformShopPage ==", again.Start());
    }

    [Fact]
    public void SavedPlayerTypeSurvivesANewStart()
    {
        using (var first = new HostSession(data))
        {
            first.Start();
            var saved = Run(first, "open SettingsPageModel", "type Player Alternate Player", "tap switch off", "tap Save");
            Assert.Contains("alert: Reset Cached Welsatro Url/Path:", saved);
            Run(first, "answer Yes", "back");
            Assert.Contains("switch on", first.Send("open SettingsPageModel"));
            Run(first, "quit");
        }
        using var host = new HostSession(data);
        host.Start();

        Assert.Contains("entry 1 (Player, pick): Alternate Player", host.Send("open SettingsPageModel"));
    }

    [Fact]
    public async Task SubscriptionCheckOpensTheMainTabsOnlyForAnActiveAccount()
    {
        var inactive = await NewUser();
        using var host = new HostSession(data);
        host.Start();
        HostStartTests.SignIn(host, inactive, "first-pass");

        var stays = Run(host, "open SubscriptionPageModel", "tap Check subscription");
        HostStartTests.SignIn(host);
        var active = Run(host, "open SubscriptionPageModel", "tap Check subscription");

        Assert.Equal("== SubscriptionPage ==", Top(stays));
        Assert.Contains("tabs: [Shop] | Our Services | Activation | Local | Account | Resources", active);
        Assert.True(FreshIOC.Container.Resolve<ISettingsService>().IsActive);
    }

    [Fact]
    public async Task CouponIsRefusedAndNothingIsActivated()
    {
        using var host = new HostSession(data);
        host.Start();
        HostStartTests.SignIn(host);

        var empty = Run(host, "open CouponCodePageModel", "tap Activate");
        var refused = Run(host, "answer OK", "type 1 FREE-2026", "tap Activate");

        Assert.Contains("alert: 請輸入票券代碼:", empty);
        Assert.Contains("alert: 非法序號！:", refused);
        var token = FreshIOC.Container.Resolve<ISettingsService>().AuthAccessToken;
        Assert.Equal(2, (await new ProductService(new RequestProvider(), null, null).GetActivatedProducts(token)).Count);
    }

    [Fact]
    public void GuardScreensShowTheirText()
    {
        using var host = new HostSession(data);
        host.Start();
        var navigation = FreshIOC.Container.Resolve<INavigationService>();
        string Stack(ENavigationStacks stack)
        {
            var top = Xamarin.Forms.Application.Current.MainPage;
            navigation.SwitchNavigation(stack, (FreshBasePageModel)((top as Xamarin.Forms.NavigationPage)?.CurrentPage ?? top).BindingContext);
            return host.Send("page");
        }

        Assert.Contains("A new version of the app is required", Stack(ENavigationStacks.AppRequiredMandatoryUpdate));
        Assert.Contains("Your usage must be synchronised", Stack(ENavigationStacks.SyncRequired));
        Assert.Contains("Content cannot be opened on a virtual machine", Stack(ENavigationStacks.DeviceRunningOnVm));
        Assert.Contains("A second display was detected", Stack(ENavigationStacks.DualDisplayDetected));
        Assert.StartsWith("== ProductExpiredPage ==", Stack(ENavigationStacks.ProductExpired));
        Assert.StartsWith("== LoginPage ==", Stack(ENavigationStacks.Logout));
        Assert.Contains("Physics 1 expired", host.Send("open ProductExpiredPageModel \"Physics 1 expired\""));
        HostStartTests.SignIn(host);
        Assert.Contains("You have been signed out.", host.Send("open ForceLogoutPageModel"));
        Assert.Equal(0, FreshIOC.Container.Resolve<ISettingsService>().UserId);
    }
}
