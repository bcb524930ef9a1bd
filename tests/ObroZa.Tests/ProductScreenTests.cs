using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Database;
using ObroZa.Host;
using ObroZa.NopModels.QuareFen;
using ObroZa.NopServices;
using ObroZa.Services.Products;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using ObroZa.Services.Sync;
using ObroZa.Server;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using ObroZa.Models;
using Xunit;

namespace ObroZa.Tests;

/// <summary>The Home list, the product screen, details, downloads, device registration and usage sync, through the host
/// against the server stand-in; this device is the one the seed's Physics activation is registered on.</summary>
public class ProductScreenTests : IClassFixture<ServerFixture>, IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid());
    readonly string deviceKey = Environment.GetEnvironmentVariable("OBROZA_DEVICE_KEY");

    public ProductScreenTests(ServerFixture server)
    {
        Environment.SetEnvironmentVariable("OBROZA_API_URL", server.App.Urls.First() + "/");
        Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", "device-key-one");
    }

    public void Dispose() => Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", deviceKey);

    /// <summary>The host on the Home tab, signed in as the user.</summary>
    HostSession Home(string credential = "maria@example.com", string password = "maria-pass-1") =>
        HostStartTests.SignedInStart(data, credential, password);

    static async Task<string> Token(string nopGuid = "6c1f3d2e-8a47-4b5e-9d10-2f7a6b3c9e01") =>
        (await new NopAuthService(new RequestProvider()).GetToken(new GenerateTokenRequest { NopGuid = Guid.Parse(nopGuid) })).Token.Token;

    static async Task<string> DeviceOnServer(string productName) =>
        (await new ProductService(new RequestProvider(), null, null).GetActivatedProducts(await Token())).Single(p => p.Name == productName).DeviceKey;

    [Fact]
    public void SearchShowsTheMatchingProductAndClearShowsAll()
    {
        using var host = Home();

        host.Send("type Search Phys");
        var found = host.Send("tap Search");
        var all = host.Send("tap Clear");

        Assert.Contains("item 1: Physics 1", found);
        Assert.DoesNotContain("Literature 1", found);
        Assert.Contains("Physics 1", all);
        Assert.Contains("Literature 1", all);
    }

    [Fact]
    public void ProductOpensWithItsModulesAndDrillsDownAndBack()
    {
        using var host = Home();

        var product = host.Send("item 1");
        var module = host.Send("item 1");
        var back = host.Send("tap Home /");

        Assert.Contains("== Physics 1 ==", product);
        Assert.Contains("item 1: Basics", product);
        Assert.Contains("item 2: Exams", product);
        Assert.Contains("button 2: Basics /", module);
        Assert.Contains("item 3: Forces diagram", module);
        Assert.Contains("item 1: Basics", back);
        Assert.DoesNotContain("Basics /", back);
    }

    [Fact]
    public void ProductsPassThePurchaseGatesAndExpiryBeforeTheyOpen()
    {
        string notForSale, expired;
        using (var host = Home())
            notForSale = host.Send("item 2");
        using (var host = Home("luca@example.com", "luca-pass-2"))
            expired = host.Send("item 1");

        Assert.Contains("alert: Error: Literature 1 não possui requisitos para compra.", notForSale);
        Assert.Contains("== HomePage ==", notForSale);
        Assert.Contains("alert: Sorry: This product is not paid yet.", expired);
        Assert.DoesNotContain("== Chemistry 1 ==", expired);
    }

    [Fact]
    public void ContentDownloadsIntoTheDocumentsDataFolder()
    {
        using var host = Home();
        host.Send("item 1");
        host.Send("item 1");

        var downloaded = host.Send("item 3 Download");
        var play = host.Send("item 3 Play");
        var deleted = host.Send("item 4 Download");

        Assert.Contains("item 3: Forces diagram | downloaded", downloaded);
        // Play's check finds the download, of the size the server gave, and keeps it.
        Assert.DoesNotContain("alert:", play);
        Assert.DoesNotContain("error:", play);
        Assert.True(File.Exists(Path.Combine(data, "data", "forces.png")));
        Assert.Contains("alert: Sorry!: This file has been deleted pl contact Admin.", deleted);
    }

    [Fact]
    public void PlayAndOpenOfAContentReachTheViewerChoiceWithNoFile()
    {
        using var host = Home();
        host.Send("item 1");
        host.Send("item 1");

        var play = host.Send("item 1 Play");
        host.Send("answer OK");
        var open = host.Send("item 1 Open");

        // Play passes the activity check (the product's Allow) but finds no download where WPF looks; Open has no WPF branch.
        Assert.Contains("alert: Content is Not Available Please Download File", play);
        Assert.Contains("alert: Content is Not Available Please Download File", open);
    }

    [Fact]
    public void DetailsShowTheActivationAndAContentItsUsage()
    {
        using var host = Home();
        host.Send("item 1");

        var details = host.Send("tap Details");
        host.Send("tap Back");
        host.Send("item 1");
        var content = host.Send("item 3");

        Assert.Contains("Serial key: PHYS-0001-AAAA-BBBB", details);
        Assert.Contains("Device: device-key-one", details);
        Assert.Contains("== Forces diagram ==", content);
        Assert.Contains("Opens: 1", content);
    }

    [Fact]
    public async Task RegisterTakesTheDeviceOnTheServerAndDeregisterFreesIt()
    {
        using var host = Home();

        var registered = host.Send("item 2 Register");
        host.Send("answer OK");
        var onServer = await DeviceOnServer("Literature 1");
        var deregistered = host.Send("item 2 Deregister");
        host.Send("answer Ok");

        Assert.Contains("alert: Registered:", registered);
        Assert.Equal("device-key-one", onServer);
        Assert.Contains("alert: Success:", deregistered);
        Assert.Null(await DeviceOnServer("Literature 1"));
    }

    [Fact]
    public async Task ProductOfAnotherDeviceCannotBeRegisteredHere()
    {
        Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", "another-device");
        using var host = Home();
        var physics = host.Send("page").Split('\n').First(l => l.Contains(": Physics 1")).Split(' ', ':')[1];

        var refused = host.Send($"item {physics} Register");

        Assert.Contains("The serial key is registered on another device", refused);
        Assert.Equal("device-key-one", await DeviceOnServer("Physics 1"));
    }

    [Fact]
    public async Task RefreshUploadsTheUsageOfThisDeviceToTheServerAndKeepsItCounted()
    {
        using var host = Home();
        var local = FreshIOC.Container.Resolve<ILocalDataService>();
        local.SaveAnalyticsDetails(new AnalyticsDetails21
        {
            ActivationId = 11, ProductId = 1, ContentId = 1002, TenantId = 156, UserId = 1, OpensDetails = 1,
            WatchTimeInSecondsDetails = 42, StartDateTimeDetails = DateTime.Now.AddMinutes(-1), EndDateTimeDetails = DateTime.Now,
        });
        string Usage() => host.Send("item 1") + host.Send("item 1") + host.Send("item 2") + host.Send("tap Back") + host.Send("back");
        var before = Usage();

        host.Send("tap Refresh");
        var after = Usage();

        var onServer = await new SyncService(new RequestProvider(), null).GetAnalytics21ByActivationId(11, await Token());
        Assert.Contains(onServer, a => a.ContentId == 1002 && a.ConsumedOpens == 1 && a.ConsumedWatchTime == 42);
        Assert.Empty(local.GetAnalyticsDetailsByActivationId(11));
        Assert.Contains("Opens: 2", before);
        Assert.Contains("Watched: 00:00:42", before);
        Assert.Contains("Opens: 2", after);
        Assert.Contains("Watched: 00:00:42", after);
    }

    [Fact]
    public async Task RefreshShowsAProductRegisteredElsewhere()
    {
        using var host = Home();
        var products = new ProductService(new RequestProvider(), null, null);
        await products.RegisterSerialKey(new SerialkeyRegister { SerialKey = "LITR-0002-CCCC-DDDD", DeviceKey = "device-key-one", DeviceType = "WPF", Channel = 1 }, await Token());

        var refreshed = host.Send("tap Refresh");
        await products.UnRegisterSerialKey(new SerialkeyDeregister { SerialKey = "LITR-0002-CCCC-DDDD", DeviceKey = "device-key-one", DeviceType = "WPF" }, await Token());

        Assert.Contains("[Deregister]", refreshed.Split('\n').Single(l => l.Contains(": Literature 1")));
    }

    [Fact]
    public async Task AReloadStartsFromTheFirstProductAndMoreLoadsTheRestOnce()
    {
        await using var server = await ServerWith(seed =>
        {
            var activations = (JArray)seed["activations"];
            for (var i = 1; i <= 15; i++)
                activations.Add(new JObject { ["Id"] = 100 + i, ["ProductId"] = 100 + i, ["Name"] = $"Course {i}", ["ProductTitle"] = $"Course {i}", ["UserId"] = 1,
                    ["SerialKeySerial"] = $"KEY-{i}", ["Unregistered"] = true, ["ValidFrom"] = "2026-01-01T00:00:00", ["ValidTo"] = "2027-12-31T00:00:00" });
        });
        using var host = new HostSession(data);
        host.Start();

        var first = HostStartTests.SignIn(host);
        host.Send("item 1 Deregister");
        var reloaded = host.Send("answer Ok");
        host.Send("tap More");
        // The list waits two and a half seconds before it loads a page.
        Thread.Sleep(3000);
        var more = host.Send("page");
        host.Send("tap More");
        Thread.Sleep(3000);
        var again = host.Send("page");

        Assert.Contains("item 12:", first);
        Assert.DoesNotContain("item 13:", first);
        Assert.Contains("item 12:", reloaded);
        Assert.DoesNotContain("item 13:", reloaded);
        Assert.Contains("item 17:", more);
        Assert.Contains("More (disabled)", more);
        Assert.DoesNotContain("item 18:", again);
    }

    [Fact]
    public async Task NewerMandatoryVersionLeadsToTheUpdateScreen()
    {
        await using var server = await ServerWith(seed =>
        {
            seed["versions"][0]["WindowsAppVersion"] = "9.0.0";
            seed["versions"][0]["MandatoryUpdate"] = true;
        });
        using (var first = new HostSession(data))
        {
            first.Start();
            HostStartTests.SignIn(first);
            first.Send("quit");
        }
        // The last check a day or more ago, so this start checks again.
        FreshIOC.Container.Resolve<ISettingsService>().ServerDate = DateTime.Now.AddDays(-2);
        using var host = new HostSession(data);

        var start = host.Start();
        var update = host.Send("answer OK");

        Assert.Contains("alert: Important Update: A new version 9.0.0 is available.", start);
        Assert.StartsWith("== AppUpdatePage ==", update);
    }

    /// <summary>A server of its own over a copy of the seed that <paramref name="change"/> alters; the app is pointed at it.</summary>
    static async Task<WebApplication> ServerWith(Action<JObject> change)
    {
        var seed = JObject.Parse(File.ReadAllText("seed.json"));
        change(seed);
        var path = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid() + ".json");
        File.WriteAllText(path, seed.ToString());
        var server = await StubServer.Start("http://127.0.0.1:0", path);
        Environment.SetEnvironmentVariable("OBROZA_API_URL", server.Urls.First() + "/");
        return server;
    }
}
