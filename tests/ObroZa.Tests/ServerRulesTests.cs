using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using ObroZa.Models;
using ObroZa.NopModels;
using ObroZa.NopModels.QuareFen;
using ObroZa.NopServices;
using ObroZa.Server;
using ObroZa.Services.NewActivation;
using ObroZa.Services.Products;
using ObroZa.Services.RequestProvider;
using Xunit;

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

/// <summary>The rules that sign-in, activation and device jobs rest on, through the app's own services.</summary>
public class ServerRulesTests : IClassFixture<ServerFixture>
{
    static readonly Guid SeedUser = Guid.Parse("6c1f3d2e-8a47-4b5e-9d10-2f7a6b3c9e01");
    readonly RequestProvider provider = new();

    async Task<string> Token() => (await new NopAuthService(provider).GetToken(new GenerateTokenRequest { NopGuid = SeedUser })).Token.Token;

    [Fact]
    public async Task SerialKeyAndCouponActivationAreRefused()
    {
        var token = await Token();
        var activation = new ProductActivationService(provider);

        var key = await Assert.ThrowsAsync<HttpRequestExceptionEx>(() =>
            activation.ActivateSerialKey(new SerialKeyActivation { UserId = 1, SerialKey = "PHYS-0001-AAAA-BBBB" }, token));
        var coupon = await Assert.ThrowsAsync<HttpRequestExceptionEx>(() =>
            activation.ActivateCouponCode(new ActivateCouponCode { CouponCode = "FREE-2026" }, token));

        Assert.Equal(HttpStatusCode.BadRequest, key.HttpCode);
        Assert.Equal(HttpStatusCode.BadRequest, coupon.HttpCode);
    }

    [Fact]
    public async Task WrongPasswordOrCodeIsRefused()
    {
        var nop = new NopAuthService(provider);

        var wrongPassword = await nop.NopApi_SignIn(new SignInModel(true) { Credential = "maria@example.com", Password = "not-her-password" });
        await nop.NopApi_SendOTP(new SMSCodeVerificationModel { CustomerId = 501, PhoneNumber = "3001234567" });
        var wrongCode = await nop.NopApi_SignIn(new SignInModel { Credential = "3001234567", OTP = "not-the-code" });
        var rightPassword = await nop.NopApi_SignIn(new SignInModel(true) { Credential = "maria@example.com", Password = "maria-pass-1" });

        Assert.False(wrongPassword.success);
        Assert.False(wrongCode.success);
        Assert.True(rightPassword.success);
    }

    [Fact]
    public async Task CallWithoutValidTokenIsRefused()
    {
        var products = new ProductService(provider, null, null);

        var refused = await Assert.ThrowsAsync<HttpRequestExceptionEx>(() => products.GetActivatedProducts("not-a-token"));

        Assert.Equal(HttpStatusCode.Unauthorized, refused.HttpCode);
        Assert.Equal(2, (await products.GetActivatedProducts(await Token())).Count);
    }

    [Fact]
    public async Task DeviceSlotIsTakenAndReleased()
    {
        var token = await Token();
        var activation = new ProductActivationService(provider);
        var created = await activation.WithinDeviceCreateCall1(
            new Device1 { ActivationId = 12, UserId = 1, SerialKeyId = 72, Device1Key = "desktop", Device1Type = 1, IsDevice1InUse = true }, token);
        UpdateDevice2 Slot2(string key, bool inUse) => new()
        {
            Id = created.EntityId, ActivationId = 12, UserId = 1, SerialKeyId = 72, Device2Key = key,
            IsDevice1InUse = true, IsDevice2InUse = inUse, IsDevice3InUse = false, IsDevice4InUse = false, IsDevice5InUse = false,
        };

        Assert.Equal(created.EntityId, await activation.WithinDeviceUpdateCall1(token, Slot2("laptop", true)));
        await Assert.ThrowsAsync<HttpRequestExceptionEx>(() => activation.WithinDeviceUpdateCall1(token, Slot2("phone", true)));
        await activation.WithinDeviceUpdateCall1(token, Slot2("laptop", false));
        await activation.WithinDeviceUpdateCall1(token, Slot2("phone", true));

        var slot = (await activation.GetWithinDevices(1, token)).Single(d => d.Id == created.EntityId);
        Assert.True(slot.IsDevice2InUse);
        Assert.Equal("phone", slot.Device2Key);
    }
}
