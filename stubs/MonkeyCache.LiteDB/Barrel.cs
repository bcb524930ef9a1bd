// Stand-in for the MonkeyCache.LiteDB package (not served here): the barrel the app's files name.
namespace MonkeyCache.LiteDB
{
    public class Barrel { }
}
