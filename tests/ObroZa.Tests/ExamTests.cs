using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Host;
using ObroZa.Models;
using ObroZa.Services.Exam;
using ObroZa.Services.Settings;
using Xunit;

namespace ObroZa.Tests;

/// <summary>MCQ and theory exams of Physics' Exams module through the host, each test against a server of its own (attempts change).</summary>
public class ExamTests : IAsyncLifetime
{
    const int McqAttempt = 1, TheoryAttempt = 2;
    readonly ServerFixture server = new();
    readonly string data = Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid());
    readonly string sheet = Path.Combine(Path.GetTempPath(), $"sheet-{Guid.NewGuid()}.pdf");

    public async Task InitializeAsync()
    {
        await server.InitializeAsync();
        Environment.SetEnvironmentVariable("OBROZA_API_URL", server.App.Urls.First() + "/");
        // The device the seed's Physics activation is registered on.
        Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", "device-key-one");
        File.Copy(Path.Combine(AppContext.BaseDirectory, "files", "answers.pdf"), sheet);
    }

    public async Task DisposeAsync()
    {
        Environment.SetEnvironmentVariable("OBROZA_DEVICE_KEY", null);
        File.Delete(sheet);
        await server.DisposeAsync();
    }

    static ITheoryExamService Exams => FreshIOC.Container.Resolve<ITheoryExamService>();

    static string Token => FreshIOC.Container.Resolve<ISettingsService>().AuthAccessToken;

    static Task<StudentSheetDetail> Sheet() => Exams.RetriveUploadedFile(Token, TheoryAttempt);

    /// <summary>A new start after the seed user signed in (in the first start of the test), on Physics' Exams module (item 1 the MCQ exam, item 2 the theory paper).</summary>
    HostSession ExamsModule()
    {
        HostSession host;
        if (!Directory.Exists(data))
            host = HostStartTests.SignedInStart(data);
        else
            (host = new HostSession(data)).Start();
        host.Send("item 1");
        host.Send("item 2");
        return host;
    }

    /// <summary>The theory paper's answer sheet screen, the sheet picked.</summary>
    HostSession SheetPicked(int? status = null)
    {
        var host = ExamsModule();
        if (status is { } s)
            Exams.ChangeStatus(Token, new TheorypaperStatusUpdate { ExamAttemptId = TheoryAttempt, Status = s }).Wait();
        host.Send("item 2 Exam");
        host.Send("tap Upload answer sheet");
        host.Send("pick " + sheet);
        host.Send("tap Pick file");
        return host;
    }

    [Fact]
    public void TheFinishedMcqAttemptOpensItsReport()
    {
        using var host = ExamsModule();

        Assert.Contains("exam report window: content 1004, product 11", host.Send("item 1 Result"));
    }

    [Fact]
    public async Task AnOpenMcqAttemptTakesNoNewAttemptAndHasNoReport()
    {
        using var host = ExamsModule();
        await Exams.ChangeStatus(Token, new TheorypaperStatusUpdate { ExamAttemptId = McqAttempt, Status = 1 });

        var exam = host.Send("item 1 Exam");
        host.Send("answer OK");
        var result = host.Send("item 1 Result");

        Assert.Contains("alert: Exam already attempted", exam);
        Assert.Contains("alert: Information: The result is shown once the exam is completed.", result);
        Assert.DoesNotContain("window", exam + result);
    }

    [Fact]
    public void TheTheoryPaperOpensItsQuestionPaperAndModelAnswerAndCancelClosesIt()
    {
        using var host = ExamsModule();
        host.Send("item 2 Exam");

        Assert.Matches("pdf viewer: .*paper.pdf", host.Send("tap Question paper"));
        Assert.Matches("pdf viewer: .*answers.pdf", host.Send("tap Model answer"));
        Assert.Matches("^== Physics 1 ==(.|\n)*item 2: Mechanics paper", host.Send("tap Cancel"));
    }

    [Fact]
    public async Task AnAnswerSheetIsUploadedCheckedAndDeleted()
    {
        using var host = SheetPicked();

        var uploaded = host.Send("tap Upload");
        host.Send("answer Ok");
        var held = await new HttpClient().GetByteArrayAsync((await Sheet()).StudentSheet);
        host.Send("tap Check uploaded paper");
        Thread.Sleep(1200);
        var check = host.Send("page");
        var deleted = host.Send("tap Delete uploaded paper");

        Assert.Contains("alert: Uploaded: Your file is successfully uploaded", uploaded);
        Assert.Equal(File.ReadAllBytes(sheet), held);
        Assert.Contains("pdf viewer: ", check);
        Assert.Contains("alert: Deleted", deleted);
        Assert.Null((await Sheet()).StudentSheet);
    }

    [Fact]
    public async Task CompletingThePaperChangesItsStatusAndTheReportShowsIt()
    {
        using var host = SheetPicked();
        host.Send("tap Upload");
        host.Send("answer Ok");

        var completed = host.Send("tap Complete");
        host.Send("answer Ok");
        host.Send("back");
        var report = host.Send("tap Report");

        Assert.Contains("alert: Completed", completed);
        Assert.Equal(4, (await Exams.GetTheoryExam(Token, 1005, 11)).Single().ExamAttempts.Single().EStatus);
        Assert.Contains("attempt 1: status 4", report);
    }

    [Fact]
    public async Task AnUploadOverTenMegabytesOrOfARefusedTypeIsNotSent()
    {
        var svg = Path.ChangeExtension(sheet, ".svg");
        var large = Path.ChangeExtension(sheet, ".large.pdf");
        File.Copy(sheet, svg);
        using (var f = File.Create(large))
            f.SetLength(10 * 1024 * 1024 + 1);
        try
        {
            using var host = ExamsModule();
            host.Send("item 2 Exam");
            host.Send("tap Upload answer sheet");
            host.Send("pick " + svg);
            var refused = host.Send("tap Pick file");
            var none = host.Send("tap Upload");
            host.Send("answer Ok");
            host.Send("pick " + large);
            host.Send("tap Pick file");
            var over = host.Send("tap Upload");

            Assert.DoesNotContain("picked:", refused);
            Assert.Contains("alert: File Not Selected", none);
            Assert.Contains("alert: 10 MB Exceed", over);
            Assert.Null((await Sheet()).StudentSheet);
        }
        finally
        {
            File.Delete(svg);
            File.Delete(large);
        }
    }

    [Fact]
    public async Task AClosedOrFinishedAttemptTakesNoNewSheet()
    {
        string closed, finished;
        using (var host = SheetPicked(status: 6))
            closed = host.Send("tap Upload");
        using (var host = SheetPicked(status: 7))
            finished = host.Send("tap Upload");

        Assert.Contains("alert: Upload Closed", closed);
        Assert.Contains("alert: File Not Found: Uploaded file is not found in server", finished);
        Assert.Null((await Sheet()).StudentSheet);
    }
}
