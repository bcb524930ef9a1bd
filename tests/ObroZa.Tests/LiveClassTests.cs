using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Host;
using ObroZa.Models;
using ObroZa.PageModels;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using Xamarin.Forms;
using Xunit;

namespace ObroZa.Tests;

/// <summary>Live classes, tags, queries and discussions through the host, against the server stand-in.</summary>
public class LiveClassTests : IClassFixture<ServerFixture>
{
    const string Literature = "{\"$type\":\"PlayMembers\",\"product\":{\"Id\":12,\"ProductId\":2,\"Name\":\"Literature 1\",\"TenantId\":156}," +
                              "\"productRetrive\":{\"EntityId\":\"2\"},\"content\":{\"Id\":2001,\"Name\":\"reader\"}}";
    readonly string data = Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid());

    public LiveClassTests(ServerFixture server) => Environment.SetEnvironmentVariable("OBROZA_API_URL", server.App.Urls.First() + "/");

    /// <summary>A new start after the seed user signed in (and, if asked, registered the live class on this device).</summary>
    async Task<HostSession> SignedIn(bool registerLiveClass = false)
    {
        using (var first = new HostSession(data))
        {
            first.Start();
            HostStartTests.SignIn(first);
            if (registerLiveClass)
                await FreshIOC.Container.Resolve<IProductService>().RegisterSerialKey(
                    new SerialkeyRegister { SerialKey = "LITR-0002-CCCC-DDDD", DeviceKey = new DeviceService().Id() },
                    FreshIOC.Container.Resolve<ISettingsService>().AuthAccessToken);
            first.Send("quit");
        }
        var host = new HostSession(data);
        host.Start();
        return host;
    }

    static HomePageModel Home => (HomePageModel)TextRenderer.TopPage(Application.Current).BindingContext;

    /// <summary>What the join button of a product on Home runs (its command, on the main thread), and what the host printed.</summary>
    static string Join(HostSession host, Product product)
    {
        Device.BeginInvokeOnMainThread(() => Home.JoinMeetingViaHls.Execute(product));
        return host.Send("page");
    }

    [Fact]
    public async Task JoiningTheLiveClassFromHomeOpensItsMeetingAddress()
    {
        using var host = await SignedIn(registerLiveClass: true);

        Assert.Contains("open: https://meet.example/literature-live-1", Join(host, Home.Products.Single(p => p.Name == "Literature 1")));
    }

    [Fact]
    public async Task JoiningIsRefusedOnAnotherDeviceAndOutsideTheClassTimes()
    {
        using var host = await SignedIn(registerLiveClass: true);
        var live = Home.Products.Single(p => p.Name == "Literature 1");
        var elsewhere = Home.Products.Single(p => p.Name == "Physics 1");

        var onOtherDevice = Join(host, elsewhere);
        live.ProductBatchEndDate = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
        var afterTheLastDay = Join(host, live);

        Assert.Contains("alert: Cambio de dispositivo", onOtherDevice);
        Assert.DoesNotContain("open:", onOtherDevice + afterTheLastDay);
    }

    [Fact]
    public async Task LivePlayersShowTheAddressTheyBuildFromTheStream()
    {
        using var host = await SignedIn();
        InitialData.AMSURL1 = "https://live.example:5443/LiveApp";
        InitialData.StreamId = "physics-live-1";
        InitialData.Token = "play-token";
        InitialData.SERIALKEY = "LITR-0002-CCCC-DDDD";

        var hls = host.Send("open PlayHlsVideoByWebPlayerPageModel " + Literature);
        host.Send("back");
        var dash = host.Send("open PlayDashVideoByWebPlayerPageModel " + Literature);
        host.Send("back");
        var conference = host.Send("open ConfPageModel {\"$type\":\"Product\",\"Id\":12,\"ProductId\":2}");

        Assert.Contains("web: https://live.example:5443/LiveApp-hls?SessionToken=play-token&StreamId=physics-live-1&SerialKey=LITR-0002-CCCC-DDDD", hls);
        Assert.Contains("web: https://live.example:5443/LiveApp:/DRM/Dash/play?availabilityId=physics-live-1&token=play-token", dash);
        Assert.Contains("alert: Alert: No Url [OK]", conference);
    }

    [Fact]
    public async Task TagAndQueryOnAContentAreHeldAndTheTagListShowsTheTag()
    {
        using var host = await SignedIn();

        host.Send("open ContentTagPageModel " + Literature);
        host.Send("type Tag chapter-2 summary");
        host.Send("tap Submit");
        var tags = host.Send("open TagListPageModel");
        host.Send("back");
        host.Send("open AskQueryPageModel " + Literature);
        host.Send("type Query What does chapter 2 argue?");
        var query = host.Send("tap Submit");

        Assert.Contains("item 1: chapter-2 summary", tags);
        Assert.Contains("alert: Submit Query: Your query has been submitted.", query);
    }

    [Fact]
    public async Task DiscussionShowsTheAddressItIsOpenedWith()
    {
        using var host = await SignedIn();

        Assert.Contains("web: Discussions?Id=t&UserId=1&DiscussionCode=41", host.Send("open ShowDiscussionPageModel \"Discussions?Id=t&UserId=1&DiscussionCode=41\""));
    }
}
