// Part of the server stand-in: exam attempts (TheoryExamService, ProductService.AddExamResponse) and the answer sheets
// that the theory exam screen uploads, over the seed's "examAttempts". An upload is held as a temporary file until an
// attempt is updated with its name: the attempt then keeps it as its sheet, under the address GET /File/{name}.
using Newtonsoft.Json.Linq;

namespace ObroZa.Server;

static partial class Routes
{
    static void MapExams(WebApplication app, Store s, Action<string, bool, Func<Call, IResult>> post)
    {
        JObject Attempt(Call c, JToken id) => s.Where("examAttempts", "Id", id).FirstOrDefault(e => Store.Same(e["UserId"], c.UserId));
        IEnumerable<JObject> Attempts(Call c) => s.Where("examAttempts", "UserId", c.UserId);

        post("TheoryExam/List", true, c => Json(new
        {
            ExamAttempts = Attempts(c).Where(e => Store.Same(e["ContentId"], c["ContentId"]) && Store.Same(e["ActivationId"], c["ActivationId"])),
        }));
        post("ExamAttempt/List", true, c => List(new[] { JObject.FromObject(new { ExamAttempts = Attempts(c).Where(e => Matches(e, c.Filter)) }) }));
        post("ExamAttempt/Retrieve", true, c => Attempt(c, c["EntityId"]) is { } e ? Json(new { Entity = e }) : Refuse("NotFound", "No such exam attempt"));
        post("ExamAttempt/ChangeStatusAndQuestionNo", true, c =>
        {
            var e = Attempt(c, c["ExamAttemptId"]);
            if (e == null) return Refuse("NotFound", "No such exam attempt");
            e["EStatus"] = c["Status"];
            return Json(new { EntityId = e["Id"] });
        });
        post("ExamAttempt/Update", true, c =>
        {
            var e = Attempt(c, c["EntityId"]);
            if (e == null) return Refuse("NotFound", "No such exam attempt");
            var entity = (JObject)c.Entity.DeepClone();
            if (entity.Properties().FirstOrDefault(p => Key(p.Name) == "studentsheet") is { } sheet)
            {
                // A new sheet, or none, replaces the one the attempt kept.
                var kept = $"sheets/{e["Id"]}";
                foreach (var old in s.Uploads.Keys.Where(k => k.StartsWith(kept + ".") || k == kept).ToList())
                    s.Uploads.Remove(old);
                if (sheet.Value.Type == JTokenType.String)
                {
                    if (!s.Uploads.Remove((string)sheet.Value, out var bytes))
                        return Refuse("Validation", "No uploaded file has this name");
                    kept += Path.GetExtension((string)sheet.Value);
                    s.Uploads[kept] = bytes;
                    sheet.Value = $"{c.BaseUrl}File/{kept}";
                }
            }
            Merge(e, entity);
            return Json(new { EntityId = e["Id"] });
        });
        app.MapPost("/File/TemporaryUpload", async (HttpContext http) =>
        {
            var form = await http.Request.ReadFormAsync();
            var file = form.Files.FirstOrDefault();
            lock (s)
            {
                if (s.UserOf(http) == null) return Results.Unauthorized();
                if (file == null) return Refuse("Validation", "No file was sent");
                var name = $"temporary/{Guid.NewGuid():N}{Path.GetExtension(file.FileName)}";
                using var bytes = new MemoryStream();
                file.CopyTo(bytes);
                s.Uploads[name] = bytes.ToArray();
                return Json(new { TemporaryFile = name, Size = file.Length });
            }
        });
        app.MapGet("/File/{**name}", (string name) =>
        {
            lock (s)
                return s.Uploads.TryGetValue(name, out var bytes) ? Results.File(bytes, "application/octet-stream") : Results.NotFound();
        });
    }
}
