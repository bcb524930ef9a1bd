using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ObroZa.Host;
using Xunit;

namespace ObroZa.Tests;

/// <summary>The shop account screens (sign-in with a password or an SMS code, register, forgot password) through the
/// host, against the server stand-in; the codes are read from what the server prints.</summary>
public sealed class ShopAccountTests : IClassFixture<ServerFixture>, IDisposable
{
    const string MainTabs = "tabs: [Shop] | Our Services | Activation | Local | Account | Resources";
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new();
    readonly HostSession host = new(Path.Combine(Path.GetTempPath(), "obroza-" + Guid.NewGuid()));

    public ShopAccountTests(ServerFixture server)
    {
        Environment.SetEnvironmentVariable("OBROZA_API_URL", server.App.Urls.First() + "/");
        Console.SetOut(TextWriter.Synchronized(printed));
        host.Start();
    }

    string Send(params string[] commands) => string.Concat(commands.Select(host.Send));

    /// <summary>The page printed last.</summary>
    static string Top(string output) => output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));

    string CodeFor(string phone) => Regex.Matches(printed.ToString(), $@"code for {phone}: (\d+)").Last().Groups[1].Value;

    [Fact]
    public void WrongPasswordAndEmptyPhoneAreRefused()
    {
        var wrong = Send("open ShopLoginPageModel", "type Username maria@example.com", "type Password not-her-password", "tap Sign in");
        var empty = Send("answer OK", "tap Password or SMS code", "type Username", "tap Sign in");

        Assert.Contains("alert: Sign in: Wrong password [OK]", wrong);
        Assert.Contains("alert: Sign in: Enter your phone number. [OK]", empty);
    }

    [Fact]
    public void SmsCodeSignInRefusesAWrongCodeAndTakesThePrintedOne()
    {
        Send("open ShopLoginPageModel", "tap Password or SMS code", "type Username 3001234567", "tap Sign in");

        var wrong = Send("type Code 000000", "tap Verify");
        var right = Send("answer Try again", "type Code " + CodeFor("3001234567"), "tap Verify");

        Assert.Contains("alert: Sign in: The code is not valid. [Try again]", wrong);
        Assert.Contains(MainTabs, right);
    }

    [Fact]
    public void RegisteredAccountIsConfirmedByCodeAndSignsIn()
    {
        Send("open ShopLoginPageModel", "tap Register");
        var taken = Send("type Email maria@example.com", "type Phone 3007770000", "type Password p1", "type ConfirmPassword p1", "tap Register");
        Send("answer OK", "type FirstName Ana", "type LastName Ruiz", "type Email ana@example.com", "type Phone 3009876543",
            "type Password ana-pass-2", "type ConfirmPassword ana-pass-2", "tap Register");

        var confirmed = Send("type Code " + CodeFor("3009876543"), "tap Verify");
        var signedIn = Send("open ShopLoginPageModel", "type Username ana@example.com", "type Password ana-pass-2", "tap Sign in");
        var notMade = Send("open ShopLoginPageModel", "type Username 3007770000", "type Password p1", "tap Sign in");

        Assert.Contains("alert: Error: ", taken);
        Assert.StartsWith("== ShopRegisterPage ==", Top(taken));
        Assert.Contains("alert: Sign in: No such customer [OK]", notMade);
        Assert.Contains("tabs: [Our Services] | Activation", confirmed);
        Assert.Contains(MainTabs, signedIn);
    }

    [Fact]
    public void ShopWebPagesShowTheirAddresses()
    {
        var forgot = Send("open ShopLoginPageModel", "tap Forgot password");
        var shop = Send("open ShopPageModel");

        Assert.StartsWith("== ShopForgotPasswordPage ==", Top(forgot));
        Assert.Contains("web: https://account.shop.example/shop?channelId=0", shop);
    }

    public void Dispose()
    {
        host.Dispose();
        Console.SetOut(console);
    }
}
