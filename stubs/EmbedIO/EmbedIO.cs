// Stand-in for the EmbedIO package (not served here): the web-server types the app's files name.
namespace EmbedIO
{
    public enum HttpListenerMode { EmbedIO, Microsoft }

    public class WebServer { }
}

namespace EmbedIO.WebApi
{
    public abstract class WebApiController { }
}
