// Stand-in for the MonkeyCache package (not served here): the cache interface the app's files name.
namespace MonkeyCache
{
    public interface IBarrel { }
}
