using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ObroZa.Services.RequestProvider
{
    /// <summary>
    /// JSON over HTTP. Relative URIs are resolved against GlobalSetting.BaseUrl; a token, when
    /// given, goes as a bearer token; a status other than success is raised as
    /// HttpRequestExceptionEx with its status and body.
    /// </summary>
    public class RequestProvider : IRequestProvider
    {
        private static readonly HttpClient _client = new HttpClient();

        public Task<TResult> GetAsync<TResult>(string uri, string token = "")
            => SendAsync<TResult>(HttpMethod.Get, uri, null, token);

        public Task<TResult> PostAsync<TResult>(string uri, TResult data, string token = "", string header = "")
            => SendAsync<TResult>(HttpMethod.Post, uri, JsonConvert.SerializeObject(data), token);

        public Task<TResult> PostAsync<TResult, T>(string uri, T data, string token = "", string header = "")
            => SendAsync<TResult>(HttpMethod.Post, uri, JsonConvert.SerializeObject(data), token);

        /// <summary>
        /// The body is sent as given, with the client's id and secret as basic credentials.
        /// </summary>
        public Task<TResult> PostAsync<TResult>(string uri, string data, string clientId, string clientSecret)
            => SendAsync<TResult>(HttpMethod.Post, uri, data, null,
                new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret))));

        /// <summary>
        /// Posts no body; urlComplements is appended to the URI as one more path segment.
        /// </summary>
        public Task<TResult> PostAsync<TResult>(string uri, string urlComplements)
            => SendAsync<TResult>(HttpMethod.Post, uri + "/" + Uri.EscapeDataString(urlComplements ?? ""), null, null);

        public Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "")
            => SendAsync<TResult>(HttpMethod.Put, uri, JsonConvert.SerializeObject(data), token);

        public Task DeleteAsync(string uri, string token = "")
            => SendAsync<object>(HttpMethod.Delete, uri, null, token);

        public Task<TResult> PostAsyncV2<TResult>(string uri, string data, string token = "")
            => SendAsync<TResult>(HttpMethod.Post, uri, data, token);

        private static async Task<TResult> SendAsync<TResult>(HttpMethod method, string uri, string json, string token, AuthenticationHeaderValue authorization = null)
        {
            using var request = new HttpRequestMessage(method, new Uri(new Uri(GlobalSetting.BaseUrl), uri));
            request.Headers.Authorization = string.IsNullOrEmpty(token) ? authorization : new AuthenticationHeaderValue("Bearer", token);
            if (json != null)
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            using var response = await _client.SendAsync(request);
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestExceptionEx(response.StatusCode, body);
            }
            return JsonConvert.DeserializeObject<TResult>(body);
        }
    }
}
