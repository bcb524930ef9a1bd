// Part of the server stand-in: the content storage that the online videos are read from. Product/Retrieve hands the
// storage's access fields (SignedUrlVOD*) encrypted with the key that the seed names ("s3Key"), as the app decrypts them
// with App.S3Key (AES, ECB, PKCS7, the key's UTF-8 bytes); the endpoint is this server. GET /{bucket}/{key} (path-style,
// as a presigned address names an object) serves the object from the "storage" folder beside the seed.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ObroZa.Server;

static class Storage
{
    public static void Map(WebApplication app, Store s)
    {
        var root = Path.Combine(Path.GetDirectoryName(s.Files) ?? ".", "storage");
        if (!Directory.Exists(root))
            return;
        foreach (var bucket in Directory.GetDirectories(root).Select(Path.GetFileName))
            app.MapGet($"/{bucket}/{{**key}}", (string key) =>
            {
                var path = Path.GetFullPath(Path.Combine(root, bucket, key));
                return path.StartsWith(Path.Combine(root, bucket) + Path.DirectorySeparatorChar) && File.Exists(path)
                    ? Results.File(path, "application/octet-stream") : Results.NotFound();
            });
    }

    /// <summary>The Product/Retrieve entity with its storage fields encrypted under the seed's key.</summary>
    public static JObject WithStorage(JObject entity, Store s, string baseUrl)
    {
        if (entity["SignedUrlVODBucketName"] == null || string.IsNullOrEmpty(s.S3Key))
            return entity;
        var copy = (JObject)entity.DeepClone();
        foreach (var (plain, field) in new[] { ("AccessKey", "AccessKey"), ("SecretKey", "SecretKey"), ("BucketName", "BucketName"), ("EndpointUrl", "EndpointUrl") })
        {
            copy["SignedUrlVODEnc" + field] = Encrypt((string)entity["SignedUrlVOD" + plain] ?? baseUrl.TrimEnd('/'), s.S3Key);
            copy.Remove("SignedUrlVOD" + plain);
        }
        return copy;
    }

    static string Encrypt(string plain, string key)
    {
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(key);
        return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(plain), PaddingMode.PKCS7));
    }
}
