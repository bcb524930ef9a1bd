using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Database;
using ObroZa.Host;
using Xunit;

namespace ObroZa.Tests;

/// <summary>The viewers and players (online video, downloaded video and HTML, protected PDF, the Offline tab) through the host.</summary>
public class PlayerTests : IClassFixture<ServerFixture>, IDisposable
{
    const string Physics = "{\"Id\":11,\"ProductId\":1,\"Name\":\"Physics 1\",\"TenantId\":156,\"SerialKeyOpens\":5,\"SerialKeyWatchTime\":2,\"SerialKeySerial\":\"PHYS-0001-AAAA-BBBB\"}";
    static readonly HttpClient Http = new();
    readonly string data = Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid());
    readonly string server;

    public PlayerTests(ServerFixture fixture)
    {
        server = fixture.App.Urls.First() + "/";
        Environment.SetEnvironmentVariable("OBROZA_API_URL", server);
        Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", "device-key-one");
    }

    public void Dispose() => Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", null);

    /// <summary>A new start after the seed user signed in on the device that Physics is registered on.</summary>
    HostSession SignedIn() => HostStartTests.SignedInStart(data);

    /// <summary>The online player's init data, as M3U8OnClick builds it, for the Physics lesson in the server's storage.</summary>
    string Online(string product = Physics) =>
        "{\"$type\":\"M3U8PlayDetails\",\"activeProduct\":" + product + ",\"activeContent\":{\"Id\":1006,\"ProductId\":1,\"DurationInSeconds\":120}," +
        $"\"signedM3U8Url\":\"{server}vod-media/physics/lesson1/index.m3u8\",\"signedFileKeyUrl\":\"{server}vod-media/physics/lesson1/file.key\",\"IV\":\"0x01\"}}";

    static string Members(string content, string filePath) =>
        "{\"$type\":\"PlayMembers\",\"product\":" + Physics + ",\"content\":" + content + ",\"filePath\":\"" + filePath + "\"}";

    [Fact]
    public void OnlinePlayerFetchesItsPlaylistAndPutsTheKeyAddressInIt()
    {
        using var host = SignedIn();

        var page = host.Send("open M3U8PlayVideoPageModel " + Online());
        host.Send("back");
        var missing = host.Send("open M3U8PlayVideoPageModel " + Online().Replace("index.m3u8", "missing.m3u8"));

        Assert.Contains($"URI=\"{server}vod-media/physics/lesson1/file.key\",IV=0x01", page);
        Assert.DoesNotContain("alert:", page);
        Assert.Contains("alert: Failed:", missing);
        Assert.Contains("== M3U8PlayVideoPage ==", missing);
    }

    [Fact]
    public void OnlinePlayerRefusesWhenNoWatchTimeOrOpensAreLeft()
    {
        using var host = SignedIn();

        Assert.Contains("alert: Validation: Você assistiu 00:00:00 de 00:00:00 em conteúdo.",
            host.Send("open M3U8PlayVideoPageModel " + Online(Physics.Replace("\"SerialKeyWatchTime\":2", "\"SerialKeyWatchTime\":0"))));
        host.Send("back");
        Assert.Contains("alert: Content: -1 de 0 opens restantes.",
            host.Send("open M3U8PlayVideoPageModel " + Online(Physics.Replace("\"SerialKeyOpens\":5", "\"SerialKeyOpens\":0"))));
    }

    [Fact]
    public void LeavingTheOnlinePlayerBeforeThirtySecondsCountsNoOpen()
    {
        using var host = SignedIn();
        var opened = host.Send("open M3U8PlayVideoPageModel " + Online());

        var left = host.Send("back");

        Assert.StartsWith("== M3U8PlayVideoPage ==", opened);
        Assert.StartsWith("== HomePage ==", left);
        Assert.Null(FreshIOC.Container.Resolve<ILocalDataService>().GetAnalyticsDetailsById(1006, 1, 1, 11));
    }

    [Fact]
    public async Task DownloadedVideoAndHtmlAreServedByTheirLocalServers()
    {
        using var host = SignedIn();
        var video = Path.Combine(data, "intro.mp4");
        File.WriteAllBytes(video, await Http.GetByteArrayAsync(server + "Files/intro.mp4"));
        var html = Path.Combine(data, "syllabus.html");
        File.WriteAllBytes(html, await Http.GetByteArrayAsync(server + "Files/syllabus.html"));

        Assert.Contains("web: http://localhost:9951/", host.Send("open MP4PlayVideoPageModel " + Members("{\"Id\":1001,\"ProductId\":1}", video)));
        Assert.Equal(File.ReadAllBytes(video), await Http.GetByteArrayAsync("http://localhost:9951/"));
        host.Send("back");
        var second = Path.Combine(data, "second.mp4");
        File.WriteAllText(second, "second video");
        host.Send("open MP4PlayVideoPageModel " + Members("{\"Id\":1006,\"ProductId\":1}", second));
        Assert.Equal("second video", await Http.GetStringAsync("http://localhost:9951/"));
        host.Send("back");
        Assert.Contains("web: http://127.0.0.1:4300", host.Send("open BrowserPageModel " + Members("{\"Id\":2002,\"ProductId\":1}", html)));
        Assert.Equal(File.ReadAllText(html), await Http.GetStringAsync("http://127.0.0.1:4300/"));
        Assert.Equal(1, FreshIOC.Container.Resolve<ILocalDataService>().GetAnalyticsDetailsById(2002, 1, 1, 11).OpensDetails);
    }

    /// <summary>A container of the host's kind (a zip archive) holding one PDF of the product with the given id and name.</summary>
    string Container(int productId, string productName)
    {
        var path = Path.Combine(Directory.CreateDirectory(Path.Combine(data, "picks")).FullName, productId + ".lorviza");
        using var archive = ZipFile.Open(path, ZipArchiveMode.Create);
        archive.Comment = "{\"filename\":\"paper.pdf\"}";
        var pdf = archive.CreateEntry("paper.pdf");
        pdf.LastWriteTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
        using (var writer = new StreamWriter(pdf.Open()))
            writer.Write("%PDF-1.4\n%%EOF\n");
        using (var writer = new StreamWriter(archive.CreateEntry("digest.comment").Open()))
            writer.Write($"{{\"ContentId\":{productId},\"ProductCode\":1005,\"ContentType\":\"pdf\",\"FileName\":\"paper.pdf\",\"ProductName\":\"{productName}\"}}");
        return path;
    }

    [Fact]
    public void OfflineTabOpensAPickedContainersPdfAndSaveRewritesItsEntry()
    {
        using var host = SignedIn();
        host.Send("tab Offline");
        host.Send("pick " + Container(1, "Physics 1"));

        Assert.Contains("pdf: 15 bytes", host.Send("tap Open content"));
        host.Send("tap Save");
        host.Send("answer RxdpfnmButton2210");
        host.Send("back");

        using var saved = ZipFile.OpenRead(Path.Combine(data, "cache", "Picked", "1.lorviza"));
        Assert.NotEqual(2020, saved.GetEntry("paper.pdf").LastWriteTime.Year);
        Assert.Equal("%PDF-1.4\n%%EOF\n", new StreamReader(saved.GetEntry("paper.pdf").Open()).ReadToEnd());
    }

    [Fact]
    public void OfflineTabSendsAFileOfAProductTheUserLacksToNewActivation()
    {
        using var host = SignedIn();
        host.Send("tab Offline");
        host.Send("pick " + Container(3, "Chemistry 1"));

        Assert.Contains("alert: Activation: The product Chemistry 1 of the file paper.pdf needs to be activated first.", host.Send("tap Open content"));
        Assert.Contains("== NewActivationPage ==", host.Send("answer Cancel"));
    }
}
