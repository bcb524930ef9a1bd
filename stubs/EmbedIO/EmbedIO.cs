// Stand-in for the EmbedIO package (not served here): a web server over HttpListener with the members the app's files call.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using EmbedIO.WebApi;

namespace EmbedIO
{
    public enum HttpListenerMode { EmbedIO, Microsoft }

    public class WebServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly List<WebApiModule> _modules = new List<WebApiModule>();

        /// <summary>Listens on <paramref name="urlPrefix"/> (a trailing slash is added when missing).</summary>
        public WebServer(HttpListenerMode mode, string urlPrefix)
        {
            _listener.Prefixes.Add(urlPrefix.EndsWith("/") ? urlPrefix : urlPrefix + "/");
        }

        public WebServer WithWebApi(string baseRoute, Action<WebApiModule> configure)
        {
            var module = new WebApiModule(baseRoute);
            configure(module);
            _modules.Add(module);
            return this;
        }

        /// <summary>Serves requests until cancelled or disposed. The controllers declare no routes, so every request gets 404.</summary>
        public async Task RunAsync(CancellationToken cancellationToken = default)
        {
            _listener.Start();
            using (cancellationToken.Register(_listener.Stop))
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync().ConfigureAwait(false);
                    }
                    catch (Exception) when (!_listener.IsListening)
                    {
                        return;
                    }
                    context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                    context.Response.Close();
                }
            }
        }

        public void Dispose() => _listener.Close();
    }
}

namespace EmbedIO.WebApi
{
    public abstract class WebApiController { }

    public class WebApiModule
    {
        readonly List<Func<WebApiController>> _factories = new List<Func<WebApiController>>();

        public WebApiModule(string baseRoute) => BaseRoute = baseRoute;

        public string BaseRoute { get; }

        public WebApiModule WithController<TController>(Func<TController> factory) where TController : WebApiController
        {
            _factories.Add(factory);
            return this;
        }
    }
}
