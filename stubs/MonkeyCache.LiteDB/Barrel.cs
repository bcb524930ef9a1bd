// Stand-in for the MonkeyCache.LiteDB package (not served here): a working barrel over the served LiteDB,
// one file under the app-data cache folder; values are kept as JSON text with their expiry.
using System;
using System.IO;
using LiteDB;
using MonkeyCache;
using Newtonsoft.Json;

namespace MonkeyCache.LiteDB
{
    public class Barrel : IBarrel
    {
        /// <summary>Names the barrel's folder; read when <see cref="Current"/> is first made.</summary>
        public static string ApplicationId { get; set; }

        /// <summary>The database password; read when <see cref="Current"/> is first made. Null or empty: not encrypted.</summary>
        public static string EncryptionKey { get; set; }

        static Barrel current;

        public static IBarrel Current => current ?? (current = new Barrel());

        readonly LiteDatabase database;

        Barrel()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, ApplicationId ?? "")).FullName;
            database = new LiteDatabase(new ConnectionString
            {
                Filename = Path.Combine(folder, "Barrel.db"),
                Password = string.IsNullOrEmpty(EncryptionKey) ? null : EncryptionKey,
                Connection = ConnectionType.Shared
            });
        }

        class Entry
        {
            public string Id { get; set; }
            public string Contents { get; set; }
            public DateTime ExpirationDate { get; set; }
        }

        ILiteCollection<Entry> Entries => database.GetCollection<Entry>("Entries");

        public T Get<T>(string key)
        {
            var entry = Entries.FindById(key);
            return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Contents);
        }

        public void Add<T>(string key, T data, TimeSpan expireIn) =>
            Entries.Upsert(new Entry { Id = key, Contents = JsonConvert.SerializeObject(data), ExpirationDate = DateTime.UtcNow.Add(expireIn) });

        public void Empty(params string[] key)
        {
            foreach (var k in key)
                Entries.Delete(k);
        }

        public bool IsExpired(string key)
        {
            var entry = Entries.FindById(key);
            return entry == null || entry.ExpirationDate < DateTime.UtcNow;
        }
    }
}
