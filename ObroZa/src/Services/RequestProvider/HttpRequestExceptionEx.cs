/*
 * Adds an HTTP status code to HttpRequestException. The two shorter constructors that take a code
 * chain to the three-argument one, and only that one assigns _code.
 */
using System;
using System.Net;
using System.Net.Http;

namespace ObroZa.Services.RequestProvider
{
    /// <summary>
    /// Callers can branch on HttpCode, for example HttpStatusCode.Unauthorized, without parsing the
    /// message text.
    /// </summary>
    public class HttpRequestExceptionEx : HttpRequestException
    {
        private readonly HttpStatusCode _code;
        public HttpStatusCode HttpCode => _code;

        /// <summary>
        /// Without a code, HttpCode stays at default(HttpStatusCode), the numeric value 0.
        /// </summary>
        public HttpRequestExceptionEx()
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code)
            : this(code, message: null, inner: null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message)
            : this(code, message, inner: null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner) : base(message, inner)
        {
            _code = code;
        }
    }
}
