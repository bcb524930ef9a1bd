using System;
using System.IO;
using System.Linq;
using ObroZa.Host;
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
