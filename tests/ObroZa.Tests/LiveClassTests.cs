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
public class LiveClassTests : IClassFixture<ServerFixture>, IDisposable
{
    const string Literature = "{\"$type\":\"PlayMembers\",\"product\":{\"Id\":12,\"ProductId\":2,\"Name\":\"Literature 1\",\"TenantId\":156}," +
                              "\"productRetrive\":{\"EntityId\":\"2\"},\"content\":{\"Id\":2001,\"Name\":\"reader\"}}";
    readonly string data = Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid());
    readonly string deviceKey = Environment.GetEnvironmentVariable("OBROZA_DEVICE_KEY");

    public LiveClassTests(ServerFixture server)
    {
        Environment.SetEnvironmentVariable("OBROZA_API_URL", server.App.Urls.First() + "/");
        Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", "device-key-one");
    }

    public void Dispose() => Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", deviceKey);

    /// <summary>A new start after the seed user signed in: Home lists Physics 1 and Literature 1, the live class.</summary>
    HostSession SignedIn()
    {
        var host = HostStartTests.SignedInStart(data);
        Assert.Contains("item 2: Literature 1", host.Send("page"));
        return host;
    }

    static HomePageModel Home => (HomePageModel)TextRenderer.TopPage(Application.Current).BindingContext;

    /// <summary>Registers the live class on this device, changes it as asked, taps its join button, and deregisters it again.</summary>
    static string RegisteredAndJoined(HostSession host, Action<Product> change = null)
    {
        host.Send("item 2 Register");
        host.Send("answer OK");
        change?.Invoke(Home.Products.Single(p => p.Name == "Literature 1"));
        var joined = host.Send("item 2 Live class");
        host.Send("item 2 Deregister");
        host.Send("answer Ok");
        return joined;
    }

    [Fact]
    public void JoiningTheLiveClassFromHomeOpensItsMeetingAddress()
    {
        using var host = SignedIn();

        Assert.Contains("open: https://meet.example/literature-live-1", RegisteredAndJoined(host));
    }

    [Fact]
    public async Task JoiningIsRefusedOnAnotherDeviceAndOutsideTheClassTimes()
    {
        using var host = SignedIn();
        var products = FreshIOC.Container.Resolve<IProductService>();
        var token = FreshIOC.Container.Resolve<ISettingsService>().AuthAccessToken;
        await products.RegisterSerialKey(new SerialkeyRegister { SerialKey = "LITR-0002-CCCC-DDDD", DeviceKey = "device-key-two" }, token);
        host.Send("tap Refresh");
        var onOtherDevice = host.Send("item 2 Live class");
        await products.UnRegisterSerialKey(new SerialkeyDeregister { SerialKey = "LITR-0002-CCCC-DDDD", DeviceKey = "device-key-two" }, token);
        host.Send("tap Refresh");
        var afterTheLastDay = RegisteredAndJoined(host, live => live.ProductBatchEndDate = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));

        Assert.Contains("alert: Cambio de dispositivo", onOtherDevice);
        // After the last day the code shows its refusal alert, whose texts are hidden strings (empty here); Xamarin.Forms
        // refuses an alert with an empty button, and the host prints that.
        Assert.StartsWith("error: Value cannot be null. (Parameter 'cancel')", afterTheLastDay);
        Assert.DoesNotContain("open:", onOtherDevice + afterTheLastDay);
    }

    [Fact]
    public void ConferencePagesShowAProductThatFailsToLoadTwice()
    {
        using var host = SignedIn();

        const string refused = "alert: Alert: {\"Error\":{\"Code\":\"NotFound\",\"Message\":\"No such product\"}}";
        Assert.StartsWith(refused, host.Send("open ConfPageModel {\"$type\":\"Product\",\"ProductId\":999}"));
        Assert.StartsWith(refused, host.Send("open HLSPlayConfPage {\"$type\":\"Product\",\"ProductId\":999}"));
    }

    [Fact]
    public void TagsAndQueryOnAContentAreHeldAndTheTagListSearchFindsTheTag()
    {
        using var host = SignedIn();

        host.Send("open ContentTagPageModel " + Literature);
        host.Send("type Tag chapter-2 summary");
        host.Send("tap Submit");
        host.Send("open ContentTagPageModel " + Literature);
        host.Send("tap Submit");
        host.Send("open TagListPageModel");
        host.Send("type Search CHAPTER");
        var tags = host.Send("tap Search");
        host.Send("type Search");
        var all = host.Send("tap Search");
        host.Send("back");
        host.Send("open AskQueryPageModel " + Literature);
        host.Send("type Query What does chapter 2 argue?");
        var query = host.Send("tap Submit");

        Assert.Contains("item 1: chapter-2 summary", tags);
        Assert.DoesNotContain("item 2", tags);
        Assert.Contains("item 2", all);
        Assert.Contains("alert: Submit Query: Your query has been submitted.", query);
    }

    [Fact]
    public void DiscussionOpensFromHomeWithItsAddressOnlyForAProductThatHasOne()
    {
        using var host = SignedIn();

        var physics = host.Send("item 1 Discussion");
        var discussion = host.Send("item 2 Discussion");

        Assert.Contains("item 1 has no button \"Discussion\"", physics);
        Assert.Contains("== ShowDiscussionPage ==", discussion);
        Assert.Contains("&UserId=1&UserName=maria@example.com&Email=maria@example.com&AppId=156&DiscussionCode=41&", discussion);
    }
}
