// Part of the server stand-in: the content files of the seed. A content of the seed that names a "File" gets its
// address (ContentUrl) on this server and the file's size (FileSize), the papers of a theory exam their addresses, and
// GET /Files/{name} serves that file from the "files" folder beside the seed.
using Newtonsoft.Json.Linq;

namespace ObroZa.Server;

static class ContentFiles
{
    public static void Map(WebApplication app, Store s) =>
        app.MapGet("/Files/{name}", (string name) =>
        {
            var path = PathOf(s, name);
            return File.Exists(path) ? Results.File(path, "application/octet-stream") : Results.NotFound();
        });

    /// <summary>Where the file of the given name lies: in the "files" folder, whatever folders the name gives.</summary>
    static string PathOf(Store s, string name) => Path.Combine(s.Files, Path.GetFileName(name));

    /// <summary>The content with the address and size of its file on this server, when it names one.</summary>
    public static JObject WithUrl(JObject content, HttpContext http, Store s)
    {
        var copy = (JObject)content.DeepClone();
        string Url(JToken file) => $"{http.Request.Scheme}://{http.Request.Host}/Files/{Uri.EscapeDataString((string)file)}";
        if (content["File"] is { Type: JTokenType.String } file)
        {
            copy["ContentUrl"] = Url(file);
            if (new FileInfo(PathOf(s, (string)file)) is { Exists: true } info)
                copy["FileSize"] = info.Length;
        }
        // A theory exam's question paper and model answer, when the seed names their files.
        foreach (var paper in new[] { "ExamQuestionPaperFile", "ExamModelAnswerFile" })
            if (content[paper] is { Type: JTokenType.String } name)
                copy[paper] = Url(name);
        return copy;
    }
}
