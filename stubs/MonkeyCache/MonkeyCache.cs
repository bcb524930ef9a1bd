// Stand-in for the MonkeyCache package (not served here): the cache interface the app's files name, with the members they call.
using System;

namespace MonkeyCache
{
    public interface IBarrel
    {
        /// <summary>The stored value of <paramref name="key"/>, expired or not; default when nothing is stored.</summary>
        T Get<T>(string key);

        /// <summary>Stores <paramref name="data"/> under <paramref name="key"/>, replacing what was there, until now + <paramref name="expireIn"/>.</summary>
        void Add<T>(string key, T data, TimeSpan expireIn);

        /// <summary>True when the entry's time has passed, or when nothing is stored under the key.</summary>
        bool IsExpired(string key);

        /// <summary>Removes the entries of the keys given.</summary>
        void Empty(params string[] key);
    }
}
