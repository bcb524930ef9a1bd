// Stand-in for the app's two servers, which can't be had here: its own API (the POST JSON routes in
// AppConstants and the services) and the shop's account API (api/UserApi/*, connect/token). It answers in
// the JSON shapes of the app's request and response models, over an in-memory store loaded from a seed
// file (--seed). Sign-in codes are made per request and printed on the console. Serial-key and coupon
// activation is the licence check: every key is refused.
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObroZa.Server;

public static class StubServer
{
    public static Task Main(string[] args) => Build(args).RunAsync();

    /// <summary>Starts the server in-process on url (port 0 takes a free one) over the seed file; the
    /// bound address is in the result's Urls. Dispose the result to stop it.</summary>
    public static async Task<WebApplication> Start(string url, string seedPath)
    {
        var app = Build(new[] { "--urls", url, "--seed", seedPath });
        await app.StartAsync();
        return app;
    }

    static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        Routes.Map(app, new Store(builder.Configuration["seed"]));
        return app;
    }
}

/// <summary>The collections of the seed file, each a JSON array, plus the tokens and codes handed out.</summary>
sealed class Store
{
    readonly JObject data;
    public readonly Dictionary<string, JObject> Tokens = new();
    public readonly Dictionary<string, string> Codes = new();
    public readonly Dictionary<string, byte[]> Uploads = new();

    /// <summary>The folder of the content files that the seed names: "files" beside the seed file.</summary>
    public readonly string Files;

    public Store(string seedPath)
    {
        data = seedPath == null ? new JObject() : JObject.Parse(File.ReadAllText(seedPath));
        Files = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(seedPath ?? ".")) ?? ".", "files");
    }

    /// <summary>The key that the storage fields of Product/Retrieve are encrypted with.</summary>
    public string S3Key => (string)data["s3Key"];

    public JArray this[string name] => (JArray)(data[name] ??= new JArray());

    public int NextId(string name, string key = "Id") =>
        this[name].Select(e => (int?)e[key] ?? 0).DefaultIfEmpty().Max() + 1;

    public IEnumerable<JObject> Where(string name, string key, object value) =>
        this[name].OfType<JObject>().Where(e => Same(Routes.Get(e, key), value));

    public JObject Find(string name, string key, object value) => Where(name, key, value).FirstOrDefault();

    public static bool Same(JToken a, object b) =>
        a != null && a.Type != JTokenType.Null && b != null &&
        string.Equals(a.ToString(), b is JToken t ? t.ToString() : b.ToString(), StringComparison.OrdinalIgnoreCase);

    public string NewToken(JObject user)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        Tokens[token] = user;
        return token;
    }

    public string NewCode(JObject user, string to)
    {
        var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        Codes[(string)user["NopGuid"]] = code;
        Console.WriteLine($"[server] code for {to}: {code}");
        return code;
    }

    /// <summary>True when code is the one last sent to this user; a code is good once.</summary>
    public bool TakeCode(JObject user, string code) =>
        user != null && !string.IsNullOrEmpty(code) && Codes.TryGetValue((string)user["NopGuid"], out var sent) &&
        sent == code && Codes.Remove((string)user["NopGuid"]);

    /// <summary>The user whose token comes as the bearer (or bare) Authorization value, a token query value
    /// or a {token} route segment.</summary>
    public JObject UserOf(HttpContext c)
    {
        var header = c.Request.Headers.Authorization.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        foreach (var t in new[] { header.LastOrDefault(), c.Request.Query["token"].ToString(), c.GetRouteValue("token") as string })
            if (!string.IsNullOrEmpty(t) && Tokens.TryGetValue(t, out var user)) return user;
        return null;
    }
}

sealed record Call(JObject Body, JObject User, HttpContext Http)
{
    public JToken this[string name] => Routes.Get(Body, name);
    public JObject Entity => this["Entity"] as JObject ?? new JObject();
    public JObject Filter => this["EqualityFilter"] as JObject ?? new JObject();
    public int UserId => (int)User["UserId"];
    public string BaseUrl => $"{Http.Request.Scheme}://{Http.Request.Host}/";
}

static partial class Routes
{
    public static JToken Get(JObject o, string name) =>
        o?.Properties().FirstOrDefault(p => Key(p.Name) == Key(name))?.Value;

    // Filter keys come as Activation_Id, ContentID, Tenant_ID: compared without case and underscores.
    static string Key(string name) => name.Replace("_", "").ToLowerInvariant();

    static IResult Json(object o, int status = 200) =>
        Results.Content(JsonConvert.SerializeObject(o), "application/json", statusCode: status);

    /// <summary>A Serenity-style error reply: the app's request provider throws on it with the text.</summary>
    static IResult Refuse(string code, string message) => Json(new { Error = new { Code = code, Message = message } }, 400);

    static IResult List(IEnumerable<JToken> entities)
    {
        var list = entities.ToList();
        return Json(new { Entities = list, TotalCount = list.Count, Skip = 0, Take = 0 });
    }

    static bool Matches(JObject e, JObject filter) =>
        filter.Properties().All(f => Store.Same(Get(e, f.Name), f.Value));

    static JObject Nop(bool success, string message, JObject user) => new()
    {
        ["success"] = success,
        ["message"] = message,
        ["customerid"] = user?["NopCustomerId"] ?? 0,
        ["customerguid"] = user?["NopGuid"] ?? Guid.Empty.ToString(),
        ["ResponseException"] = success ? null : message,
    };

    static JObject UserView(JObject u)
    {
        var view = (JObject)u.DeepClone();
        view.Remove("Password");
        view["MobilePhone"] = u["MobilePhoneNumber"];
        return view;
    }

    static void Merge(JObject into, JObject from)
    {
        foreach (var p in from.Properties().Where(p => Key(p.Name) != "id"))
            into[into.Properties().FirstOrDefault(q => Key(q.Name) == Key(p.Name))?.Name ?? p.Name] = p.Value;
    }

    public static void Map(WebApplication app, Store s)
    {
        ContentFiles.Map(app, s);
        Storage.Map(app, s);
        void Post(string route, bool auth, Func<Call, IResult> handle) =>
            app.MapPost("/" + route, async (HttpContext http) =>
            {
                var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
                var body = string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text) as JObject ?? new JObject();
                lock (s)
                {
                    var user = s.UserOf(http);
                    if (auth && user == null) return Results.Unauthorized();
                    return handle(new Call(body, user, http));
                }
            });

        JObject ByCredential(string credential) =>
            s.Find("users", "Email", credential) ?? s.Find("users", "MobilePhoneNumber", credential) ?? s.Find("users", "Username", credential);
        JObject Activation(Call c, object id) => s.Where("activations", "Id", id).FirstOrDefault(a => Store.Same(a["UserId"], c.UserId));
        JObject AddUser(string email, string displayName, string phone, string password, string nopGuid) =>
            (JObject)s["users"].AddAndReturn(new JObject
            {
                ["UserId"] = s.NextId("users", "UserId"), ["Username"] = email, ["DisplayName"] = displayName, ["Email"] = email,
                ["MobilePhoneNumber"] = phone, ["Password"] = password, ["TenantId"] = s["users"].First?["TenantId"] ?? 0,
                ["NopCustomerId"] = s.NextId("users", "NopCustomerId"), ["NopGuid"] = nopGuid ?? Guid.NewGuid().ToString(),
            });
        IResult Save(string collection, Call c)
        {
            var e = (JObject)c.Entity.DeepClone();
            e["Id"] = s.NextId(collection);
            e["UserId"] = c.UserId;
            s[collection].Add(e);
            return Json(new { EntityId = e["Id"] });
        }

        // The shop's account API (NopAuthService): a sign-in service, plain stand-in.
        Post("api/UserApi/PhoneNumberVerification", false, c =>
        {
            var u = s.Find("users", "MobilePhoneNumber", c["PhoneNumber"]);
            return Json(Nop(u != null, u == null ? "No customer has this phone number" : "", u));
        });
        Post("api/UserApi/SendSMSOTP", false, c =>
        {
            var u = s.Find("users", "NopCustomerId", c["CustomerId"]) ?? s.Find("users", "MobilePhoneNumber", c["PhoneNumber"]);
            if (u != null) s.NewCode(u, (string)u["MobilePhoneNumber"]);
            return Json(Nop(u != null, u == null ? "No customer has this phone number" : "", u));
        });
        Post("api/UserApi/SignIn", false, c =>
        {
            var u = ByCredential((string)c["Credential"]);
            var withCode = !string.IsNullOrEmpty((string)c["OTP"]);
            var ok = u != null && (withCode ? s.TakeCode(u, (string)c["OTP"]) : (string)c["Password"] == (string)u["Password"]);
            return Json(Nop(ok, ok ? "" : u == null ? "No such customer" : withCode ? "Wrong code" : "Wrong password", u));
        });
        Post("api/UserApi/Register", false, c =>
        {
            var phone = (string)Get(c["PhoneNumberConfirmation"] as JObject, "PhoneNumber");
            var email = (string)c["Email"];
            // The register reply has no success field: the app takes an error status as the refusal.
            if ((string)c["Password"] != (string)c["ConfirmPassword"]) return Refuse("Validation", "The passwords do not match");
            if (s.Find("users", "Email", email) != null || s.Find("users", "MobilePhoneNumber", phone) != null)
                return Refuse("Validation", "This email or phone number is already registered");
            var u = AddUser(email, $"{c["FirstName"]} {c["LastName"]}", phone, (string)c["Password"], null);
            var reply = Nop(true, "", u);
            reply["phonenumber"] = phone;
            reply["FirstName"] = c["FirstName"];
            reply["LastName"] = c["LastName"];
            reply["Email"] = email;
            reply["Password"] = c["Password"];
            reply["selectedcountrytwoletterisocode"] = Get(c["PhoneNumberConfirmation"] as JObject, "SelectedCountryTwoLetterIsoCode");
            return Json(reply);
        });
        Post("api/UserApi/AfterRegPhoneNumberVerification", false, c =>
        {
            var u = s.Find("users", "NopCustomerId", c["customerid"]);
            if (u != null) s.NewCode(u, (string)c["phonenumber"]);
            return Json(new
            {
                success = u != null, message = u == null ? "No such customer" : "", customerid = c["customerid"],
                selectedcountrytwoletterisocode = c["selectedcountrytwoletterisocode"], phonenumber = c["phonenumber"],
                waitingtimefornextresendcoderequestinseconds = 120, formactionname = "SubmitSMSCodeVerification",
            });
        });
        Post("api/UserApi/SubmitSMSCodeVerification", false, c =>
        {
            var u = s.Find("users", "NopCustomerId", c["CustomerId"]);
            var ok = s.TakeCode(u, (string)c["Code"]);
            if (ok) u["MobilePhoneVerified"] = true;
            var reply = Nop(ok, ok ? "" : "Wrong code", u);
            reply["IsSuccess"] = ok;
            return Json(reply);
        });
        Post("api/UserApi/SignUp", false, c =>
        {
            var u = s.Find("users", "NopGuid", c["NopGuid"]) ??
                    AddUser((string)c["Email"], (string)c["DisplayName"], null, null, (string)c["NopGuid"]);
            return Json(new { EntityId = u["UserId"] });
        });
        Post("connect/token", false, c =>
        {
            var u = s.Find("users", "NopGuid", c["NopGuid"]);
            return Json(new { Success = u != null, Token = u == null ? null : new { token = s.NewToken(u) } });
        });

        // Identity (IdentityService).
        Post("Client/ClientToken", false, c =>
        {
            var u = ByCredential((string)c["UserName"]);
            if (u == null || (string)c["Password"] != (string)u["Password"]) return Refuse("AuthenticationError", "Invalid username or password");
            return Json(new { AccessToken = s.NewToken(u), TokenType = "bearer" });
        });
        Post("User/GetUser", true, c => Json(new { Entity = UserView(c.User) }));
        Post("User/GetUser/{token}", true, c => Json(new { Entity = UserView(c.User) }));
        Post("Client/Clientregister", false, c =>
        {
            // The register screen reads Succeeded, and the messages of a refused field from ModelState.
            if (s.Find("users", "Email", c["Email"]) != null)
                return Json(new { Succeeded = false, ModelState = new { Email = new[] { "This email is already registered" } } });
            var u = AddUser((string)c["Email"], (string)c["DisplayName"], (string)c["MobileNumber"], (string)c["Password"], null);
            u["EmailVerificationCode"] = s.NewCode(u, (string)u["Email"]);
            u["SmsVerificationCode"] = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            Console.WriteLine($"[server] code for {u["MobilePhoneNumber"]}: {u["SmsVerificationCode"]}");
            return Json(new { Succeeded = true });
        });
        Post("User/ForgotPassword", false, c =>
        {
            var u = s.Find("users", "Email", c["Email"]);
            if (u == null) return Refuse("Validation", "No user has this email");
            s.NewCode(u, (string)u["Email"] + " (password reset)");
            return Json(new { });
        });
        Post("User/ChangePassword", true, c =>
        {
            if ((string)c["OldPassword"] != (string)c.User["Password"]) return Refuse("Validation", "The old password is wrong");
            if ((string)c["NewPassword"] != (string)c["ConfirmPassword"]) return Refuse("Validation", "The passwords do not match");
            c.User["Password"] = c["NewPassword"];
            return Json(new { });
        });

        // Products and contents (ProductService, ControlService).
        Post("Activation/List", true, c => List(s.Where("activations", "UserId", c.UserId).Select(a =>
        {
            var p = (JObject)a.DeepClone();
            p["ProductModuleS3FilePath"] = $"{c.BaseUrl}Product/{a["ProductId"]}/Modules";
            p["ProductS3FilePath"] = p["ContentsUrl"] = $"{c.BaseUrl}Product/{a["ProductId"]}/Contents";
            return p;
        })));
        Post("ActivationDetail/List", true, c =>
        {
            var a = Activation(c, Get(c.Filter, "ActivationId"));
            return List(a == null ? Enumerable.Empty<JToken>() : s.Where("contents", "ProductId", a["ProductId"]));
        });
        Post("Version/List", true, c => Json(new
        {
            Entity = new
            {
                ActivationsFilePath = c.User["ActivationsFilePath"], ActivationsFileVersion = c.User["ActivationsFileVersion"],
                DeviceDetailsFilePath = c.User["DeviceDetailsFilePath"], DeviceDetailsFileVersion = c.User["DeviceDetailsFileVersion"],
            },
            Entities = s["versions"],
        }));
        Post("ActivationDetail/RegisterSerialKey", true, c =>
        {
            var a = s.Where("activations", "SerialKeySerial", c["SerialKey"]).FirstOrDefault(x => Store.Same(x["UserId"], c.UserId));
            if (a == null) return Refuse("SerialKeyNotFound", "The serial key is not activated for this user");
            if ((bool?)a["Unregistered"] != true && !Store.Same(a["DeviceKey"], c["DeviceKey"]))
                return Refuse("DeviceInUse", "The serial key is registered on another device");
            foreach (var k in new[] { "DeviceKey", "SysInfo", "DeviceType", "PublicIpAddress", "Channel" }) a[k] = c[k];
            a["Unregistered"] = false;
            var e = (JObject)c.Body.DeepClone();
            e["IsAuthorized"] = true;
            return Json(new { Entity = e, EntityId = a["Id"] });
        });
        Post("ActivationDetail/DeregisterSerialKey", true, c =>
        {
            var a = s.Where("activations", "SerialKeySerial", c["SerialKey"]).FirstOrDefault(x => Store.Same(x["UserId"], c.UserId));
            if (a == null || !Store.Same(a["DeviceKey"], c["DeviceKey"]))
                return Refuse("DeviceNotRegistered", "The serial key is not registered on this device");
            a["Unregistered"] = true;
            a["DeviceKey"] = null;
            var e = (JObject)c.Body.DeepClone();
            e["IsAuthorized"] = false;
            return Json(new { Entity = e, EntityId = a["Id"] });
        });
        Post("Content/PublisherStreamStatus", true, c =>
        {
            var st = s.Find("streams", "StreamId", c["StreamId"]);
            if (st == null) return Refuse("NotFound", "No such stream");
            return Json(new { StreamStatus = st["StreamStatus"], IsHostJoined = st["IsHostJoined"], status = st["StreamStatus"] });
        });
        Post("Content/GetPlayToken", true, c => c["StreamId"] != null && s.Find("streams", "StreamId", c["StreamId"]) == null
            ? Refuse("NotFound", "No such stream")
            : Json(s.NewToken(c.User)));
        Post("Content/ContentQuery", true, c => Save("contentQueries", c));
        Post("ContentTag/Create", true, c => Save("contentTags", c));
        Post("ContentTag/List", true, c => List(s.Where("contentTags", "UserId", c.UserId).Where(t => Matches(t, c.Filter))));
        Post("ConfUserLog/Create", true, c => Save("confUserLogs", c));
        Post("ConfUserLog/Update", true, c =>
        {
            var log = s.Where("confUserLogs", "Id", c["EntityId"] ?? Get(c.Entity, "Id")).FirstOrDefault(l => Store.Same(l["UserId"], c.UserId));
            if (log == null) return Refuse("NotFound", "No such log");
            Merge(log, c.Entity);
            return Json(new { EntityId = log["Id"] });
        });
        Post("Product/Retrieve", true, c =>
        {
            var p = s.Find("productRetrieves", "EntityId", c["EntityId"]);
            return p == null ? Refuse("NotFound", "No such product") : Json(new { Entity = Storage.WithStorage(p, s, c.BaseUrl), EntityId = p["EntityId"] });
        });
        Post("Content/UpdateCourseCompletionPercentage", true, c =>
        {
            var a = Activation(c, c["EntityId"]);
            if (a == null) return Refuse("NotFound", "No such activation");
            a["CoursePercentage"] = Get(c.Entity, "completion_percentage");
            return Json(new { EntityId = a["Id"] });
        });
        app.MapGet("/Product/{productId}/Modules", (string productId) => { lock (s) return Json(s.Where("modules", "ProductId", productId)); });
        app.MapGet("/Product/{productId}/Contents", (string productId, HttpContext http) => { lock (s) return Json(s.Where("contents", "ProductId", productId).Select(c => ContentFiles.WithUrl(c, http, s))); });

        // Activation (ProductActivationService). Serial-key and coupon activation is the licence check: refused.
        Post("Activationlog/Create", false, c => Refuse("SerialKeyNotValid", "The serial key is not valid"));
        Post("ActivateCouponCode/Activate", false, c => Refuse("CouponCodeNotValid", "The coupon code is not valid"));
        Post("ActivateCouponCode/Retrieve", true, c => Refuse("NotFound", "No such coupon activation"));
        Post("ActivationDetail/GetSerialKeyDetailsV2", false, c =>
        {
            var a = s.Find("activations", "SerialKeySerial", c["SerialKey"]);
            return a == null
                ? Json(new { TenantId = 0, Publisher = (string)null, Code = 0, Error = new { Code = "SerialKeyNotFound", Message = "The serial key is not valid" } })
                : Json(new { TenantId = a["TenantId"], Publisher = a["TenantName"], Code = a["TenantId"] });
        });
        Post("Activationlog/Retrieve", true, c =>
        {
            var a = s.Where("activations", "ActivationLogId", c["EntityId"]).FirstOrDefault(x => Store.Same(x["UserId"], c.UserId));
            if (a == null) return Refuse("NotFound", "No such activation");
            return Json(new
            {
                Entity = new
                {
                    Id = a["ActivationLogId"], SerialKey = a["SerialKeySerial"], SysInfo = a["SerialKeySysInfo"], Channel = a["Channel"],
                    Status = a["SerialKeyEStatus"], ActivationId = a["Id"], TenantId = a["TenantId"], ProductId = a["ProductId"],
                    UserId = a["UserId"], DeviceType = a["DeviceType"], ValidFrom = a["ValidFrom"], ValidTo = a["ValidTo"],
                    SerialKeyId = a["SerialKeyId"], AllowedDevices = a["SerialKeyAllowedDevices"], DeviceKey = a["DeviceKey"],
                    ProductCode = a["ProductCode"], ProductName = a["Name"], SerialKeySerial = a["SerialKeySerial"],
                },
            });
        });
        IResult Verify(Call c, string codeKey, string verifiedKey)
        {
            var u = s.Find("users", "UserId", c["UserId"]);
            if (u == null || !Store.Same(u[codeKey], c["OTP"])) return Refuse("Validation", "Wrong code");
            u[verifiedKey] = true;
            u[codeKey] = null;
            return Json(new { Entity = new { UserId = u["UserId"] } });
        }
        Post("Client/ValidateClientMobileNo", true, c => Verify(c, "SmsVerificationCode", "MobilePhoneVerified"));
        Post("Client/ValidateClientEmail", true, c => Verify(c, "EmailVerificationCode", "EmailVerified"));
        Post("WithinDevices/List", true, c => List(s.Where("withinDevices", "UserId", c.UserId).Where(d => Matches(d, c.Filter))));
        Post("WithinDevices/CreateCall1", true, c =>
        {
            var a = Activation(c, Get(c.Entity, "ActivationId"));
            if (a == null) return Refuse("NotFound", "No such activation");
            if (s.Find("withinDevices", "ActivationId", a["Id"]) != null) return Refuse("Validation", "The devices of this activation are already recorded");
            var d = (JObject)c.Entity.DeepClone();
            d["Id"] = s.NextId("withinDevices");
            d["UserId"] = c.UserId;
            for (var n = 1; n <= 5; n++) d[$"IsDevice{n}InUse"] = n == 1;
            s["withinDevices"].Add(d);
            return Json(new { Entity = d, EntityId = d["Id"] });
        });
        Post("WithinDevices/UpdateCall1", true, c =>
        {
            var d = s.Where("withinDevices", "Id", c["EntityId"]).FirstOrDefault(x => Store.Same(x["UserId"], c.UserId));
            if (d == null) return Refuse("NotFound", "No such device record");
            for (var n = 1; n <= 5; n++)
                if (Get(c.Entity, $"Device{n}Key") is JToken key && key.Type != JTokenType.Null &&
                    (bool?)d[$"IsDevice{n}InUse"] == true && !Store.Same(d[$"Device{n}Key"], key))
                    return Refuse("DeviceInUse", $"Device slot {n} is in use by another device");
            Merge(d, c.Entity);
            return Json(new { EntityId = d["Id"], Entity = d["Id"] });
        });
        Post("HomeData/GetStudentUnblockData", true, c =>
        {
            var u = s.Find("unblocks", "ActivationId", c["ActivationId"]);
            return Json(new { StudentUnblockCount = u?["StudentUnblockCount"] ?? 0, StudentUnblockCountConsumed = u?["StudentUnblockCountConsumed"] ?? 0 });
        });
        Post("HomeData/UnablockAndRegisterSerialKey", true, c =>
        {
            var a = Activation(c, c["ActivationId"]);
            var u = s.Find("unblocks", "ActivationId", c["ActivationId"]);
            if (a == null || u == null || (int)u["StudentUnblockCountConsumed"] >= (int)u["StudentUnblockCount"])
                return Refuse("Validation", "No unblock is left for this activation");
            u["StudentUnblockCountConsumed"] = (int)u["StudentUnblockCountConsumed"] + 1;
            foreach (var k in new[] { "DeviceKey", "SysInfo", "DeviceType", "Channel" }) a[k] = c[k];
            a["Unblocked"] = true;
            a["Unregistered"] = false;
            return Json(new { Entity = new { SerialUsed = true, ActivationId = a["Id"], DeviceKey = a["DeviceKey"], StudentUnblockCount = u["StudentUnblockCount"], StudentUnblockCountConsumed = u["StudentUnblockCountConsumed"] }, EntityId = a["Id"] });
        });

        MapExams(app, s, Post);

        // Analytics (SyncService).
        Post("Analytics/ActivationDetail", true, c => Json(new
        {
            Entities = s.Where("analytics", "UserId", c.UserId).Where(e => Matches(e, c.Filter)),
        }));
        IResult Upload(string collection, Call c)
        {
            foreach (var e in (c["Entity"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var row = (JObject)e.DeepClone();
                row["UserId"] = c.UserId;
                s[collection].Add(row);
            }
            return Json(new { Entity = c["Entity"] });
        }
        Post("Analytics/AnalyticsLogGenerate", true, c => Upload("analyticsLogs", c));
        // The uploaded details add their opens and watch time to the consumed ones of their activation's content, which
        // Analytics/ActivationDetail hands back.
        Post("Analytics/AnalyticsDetailsGenerate", true, c =>
        {
            foreach (var d in (c["Entity"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var row = s.Where("analytics", "ActivationId", d["ActivationId"]).FirstOrDefault(e => Store.Same(e["ContentId"], d["ContentId"]))
                    ?? (JObject)s["analytics"].AddAndReturn(new JObject { ["Id"] = s.NextId("analytics"), ["ActivationId"] = d["ActivationId"],
                        ["ProductId"] = d["ProductId"], ["ContentId"] = d["ContentId"], ["TenantId"] = d["TenantId"], ["UserId"] = c.UserId });
                row["ConsumedOpens"] = ((long?)row["ConsumedOpens"] ?? 0) + ((long?)d["OpensDetails"] ?? 0);
                row["ConsumedWatchTime"] = ((long?)row["ConsumedWatchTime"] ?? 0) + ((long?)d["WatchTimeInSecondsDetails"] ?? 0);
            }
            return Json(new { Entity = c["Entity"] });
        });
    }

    static JToken AddAndReturn(this JArray array, JToken item)
    {
        array.Add(item);
        return item;
    }
}
