// Part of the server stand-in: the content files of the seed. A content of the seed that names a "File" gets its
// address (ContentUrl) on this server, and GET /Files/{name} serves that file from the "files" folder beside the seed.
using Newtonsoft.Json.Linq;

namespace ObroZa.Server;

static class ContentFiles
{
    public static void Map(WebApplication app, Store s) =>
        app.MapGet("/Files/{name}", (string name) =>
        {
            var path = Path.Combine(s.Files, Path.GetFileName(name));
            return File.Exists(path) ? Results.File(path, "application/octet-stream") : Results.NotFound();
        });

    /// <summary>The content with the address of its file on this server, when it names one.</summary>
    public static JObject WithUrl(JObject content, HttpContext http)
    {
        if (content["File"] is not { Type: JTokenType.String } file)
            return content;
        var copy = (JObject)content.DeepClone();
        copy["ContentUrl"] = $"{http.Request.Scheme}://{http.Request.Host}/Files/{Uri.EscapeDataString((string)file)}";
        return copy;
    }
}
