/*
 * Declares generic asynchronous GET, POST, PUT and DELETE calls by URI, each typed by its result,
 * most with an optional token.
 */
using System.Threading.Tasks;

namespace ObroZa.Services.RequestProvider
{
    public interface IRequestProvider
    {
        Task<TResult> GetAsync<TResult>(string uri, string token = "");

        /// <summary>
        /// Posts data of the result type itself; the next overload lets request and result types
        /// differ.
        /// </summary>
        Task<TResult> PostAsync<TResult>(string uri, TResult data, string token = "", string header = "");

        Task<TResult> PostAsync<TResult, T>(string uri, T data, string token = "", string header = "");
        /// <summary>
        /// Takes a client id and secret instead of a token.
        /// </summary>
        Task<TResult> PostAsync<TResult>(string uri, string data, string clientId, string clientSecret);

        /// <summary>
        /// Posts no body; urlComplements travels in the URL.
        /// </summary>
        Task<TResult> PostAsync<TResult>(string uri, string urlComplements);

        Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "");

        Task DeleteAsync(string uri, string token = "");
        Task<TResult> PostAsyncV2<TResult>(string uri, string data, string token = "");
    }
}
