using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Host;
using ObroZa.NopModels;
using ObroZa.NopModels.QuareFen;
using ObroZa.NopServices;
using ObroZa.Services.Identity;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using Xunit;

// Xamarin.Forms' current application, the IoC container and the app's base address are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObroZa.Tests;

/// <summary>The start of the app through the host, against the server stand-in.</summary>
public class HostStartTests : IClassFixture<ServerFixture>
{
    readonly string data = Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid());

    public HostStartTests(ServerFixture server) => Environment.SetEnvironmentVariable("OBROZA_API_URL", server.App.Urls.First() + "/");

    [Fact]
    public void FreshStartShowsTheShop()
    {
        using var host = new HostSession(data);

        Assert.StartsWith("== PlatformShopPage ==", host.Start());
    }

    [Fact]
    public async Task SignedInStartShowsTheMainTabs()
    {
        using (var first = new HostSession(data))
        {
            first.Start();
            await SignIn("maria@example.com", "maria-pass-1");
            first.Send("quit");
        }
        using var host = new HostSession(data);

        Assert.Contains("tabs: [Curso] | Adquirir | Activar | Offline | Perfil | Acerca de", host.Start());
    }

    /// <summary>A sign-in through the app's services, stored as the shop login page stores it.</summary>
    internal static async Task SignIn(string credential, string password)
    {
        var settings = FreshIOC.Container.Resolve<ISettingsService>();
        var nop = new NopAuthService(new RequestProvider());
        var signIn = await nop.NopApi_SignIn(new SignInModel(true) { Credential = credential, Password = password });
        settings.NopCustomerId = signIn.customerid;
        settings.NopCustomerGuid = signIn.customerguid;
        var token = (await nop.GetToken(new GenerateTokenRequest { NopGuid = signIn.customerguid })).Token.Token;
        var user = await new IdentityService(new RequestProvider()).GetUserData(token);
        settings.Username = user.Entity.Username;
        settings.DisplayName = user.Entity.DisplayName;
        settings.AuthAccessToken = token;
        settings.UserId = user.Entity.UserId;
        settings.TenantId = user.Entity.TenantId;
        settings.Email = user.Entity.Email;
        settings.LastUpdateDate = DateTime.Now;
    }
}
