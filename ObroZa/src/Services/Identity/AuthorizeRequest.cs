/*
 * Builds an authorization URL by appending URL-encoded key/value pairs as a query string to a
 * fixed endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroZa.Services.Identity
{
    public class AuthorizeRequest
    {
        private readonly Uri _authorizeEndpoint;

        public AuthorizeRequest(string authorizeEndpoint)
        {
            _authorizeEndpoint = new Uri(authorizeEndpoint);
        }

        public string Create(IDictionary<string, string> values)
        {
            // Keys and values are encoded separately, so an empty dictionary yields the endpoint
            // followed by a bare question mark.
            var parameters = string.Join("&", values.Select(a => String.Format("{0}={1}", System.Net.WebUtility.UrlEncode(a.Key), System.Net.WebUtility.UrlEncode(a.Value))).ToArray());

            return string.Format("{0}?{1}", _authorizeEndpoint.AbsoluteUri, parameters);
        }
    }
}
