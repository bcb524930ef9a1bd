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
        readonly List<WebModuleBase> _webModules = new List<WebModuleBase>();

        /// <summary>Listens on <paramref name="urlPrefix"/> (a trailing slash is added when missing).</summary>
        public WebServer(HttpListenerMode mode, string urlPrefix)
        {
            _listener.Prefixes.Add(urlPrefix.EndsWith("/") ? urlPrefix : urlPrefix + "/");
        }

        public WebServer WithModule(WebModuleBase module)
        {
            _webModules.Add(module);
            return this;
        }

        public WebServer WithWebApi(string baseRoute, Action<WebApiModule> configure)
        {
            var module = new WebApiModule(baseRoute);
            configure(module);
            _modules.Add(module);
            return this;
        }

        /// <summary>Serves requests until cancelled or disposed: the first module whose base route starts the request's
        /// path answers it. The controllers declare no routes, so a request that no module takes gets 404.</summary>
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
                    _ = Answer(context);
                }
            }
        }

        async Task Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var module = _webModules.Find(m => path.StartsWith(m.BaseRoute, StringComparison.Ordinal));
            try
            {
                if (module == null)
                    context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                else
                    await module.HandleRequestAsync(new HttpContext(context, "/" + path.Substring(module.BaseRoute.Length).TrimStart('/'))).ConfigureAwait(false);
            }
            catch (Exception)
            {
                context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
            }
            context.Response.Close();
        }

        public void Dispose() => _listener.Close();
    }

    /// <summary>A request as a module sees it: the path under the module's base route, the request and the response.</summary>
    public interface IHttpContext
    {
        string RequestedPath { get; }

        HttpListenerRequest Request { get; }

        HttpListenerResponse Response { get; }
    }

    sealed class HttpContext : IHttpContext
    {
        readonly HttpListenerContext _context;

        public HttpContext(HttpListenerContext context, string requestedPath)
        {
            _context = context;
            RequestedPath = requestedPath;
        }

        public string RequestedPath { get; }

        public HttpListenerRequest Request => _context.Request;

        public HttpListenerResponse Response => _context.Response;
    }

    /// <summary>A module of the server, answering the requests under its base route.</summary>
    public abstract class WebModuleBase
    {
        protected WebModuleBase(string baseRoute) => BaseRoute = baseRoute;

        public string BaseRoute { get; }

        public Task HandleRequestAsync(IHttpContext context) => OnRequestAsync(context);

        protected abstract Task OnRequestAsync(IHttpContext context);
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
