using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using ObroZa.Host;
using ObroZa.Server;
using Xunit;

// Xamarin.Forms' current application, the IoC container and the app's base address are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObroZa.Tests;

/// <summary>The server stand-in, started in-process on a free loopback port with the sample seed, and the
/// app's base address pointed at it.</summary>
public sealed class ServerFixture : IAsyncLifetime
{
    public WebApplication App { get; private set; }

    public async Task InitializeAsync()
    {
        App = await StubServer.Start("http://127.0.0.1:0", "seed.json");
        GlobalSetting.BaseUrl = App.Urls.First() + "/";
    }

    public Task DisposeAsync() => App.DisposeAsync().AsTask();
}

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
    public void SignedInStartShowsTheMainTabs()
    {
        using (var first = new HostSession(data))
        {
            first.Start();
            Assert.Contains("tabs: [Shop] | Our Services | Activation | Local | Account | Resources", SignIn(first));
            first.Send("quit");
        }
        using var host = new HostSession(data);

        Assert.Contains("tabs: [Curso] | Adquirir | Activar | Offline | Perfil | Acerca de", host.Start());
    }

    /// <summary>A user (the seed user unless named) signs in through the shop login screen; gives back what the host printed.</summary>
    internal static string SignIn(HostSession host, string credential = "maria@example.com", string password = "maria-pass-1") =>
        host.Send("open ShopLoginPageModel") + host.Send($"type Username {credential}") +
        host.Send($"type Password {password}") + host.Send("tap Sign in");

    /// <summary>A new start on the data folder after a user (the seed user unless named) signed in there through the shop login screen.</summary>
    internal static HostSession SignedInStart(string data, string credential = "maria@example.com", string password = "maria-pass-1")
    {
        using (var first = new HostSession(data))
        {
            first.Start();
            SignIn(first, credential, password);
            first.Send("quit");
        }
        var host = new HostSession(data);
        host.Start();
        return host;
    }
}
