using EmbedIO.WebApi;

namespace ObroZa.Controllers
{
    /// <summary>
    /// The controller of the local web API that the web players call on port 5476. The files hold
    /// no route of it, so it serves none.
    /// </summary>
    public class PlayController : WebApiController
    {
    }
}
