/*
 * Sends the app's HTTP requests to the Salesforce and Mulesoft APIs. The Salesforce forms carry a
 * bearer token and return a SalesforceWrapper; the Mulesoft forms carry basic-auth credentials
 * ("user:password") and return the parsed JSON reply, or the error text when the call failed.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PrideRia.Core.Helpers;
using PrideRia.Core.Models;

namespace PrideRia.Core.Controllers
{
    /// <summary>
    /// Each request gets its own HttpClient, created and disposed inside Send or GetBytes, and
    /// every address passes through SettingsController.ApplyServerUrl before it is sent.
    /// </summary>
    public class ApiController
    {
        #region Fields

        private const string JSON_CONTENT_TYPE = "application/json";
        private const int DEFAULT_TIMEOUT_SECONDS = 100;

        #endregion

        #region Mulesoft

        /// <summary>
        /// The overloads are told apart only by parameter count and type: three strings, plus an
        /// optional int, reach the basic-auth form that returns dynamic. Four strings reach the
        /// bearer-token form that returns SalesforceWrapper.
        /// </summary>
        public Task<dynamic> Post(string url, string body, string credentials)
        {
            return Post(url, body, credentials, DEFAULT_TIMEOUT_SECONDS);
        }

        /// <summary>
        /// The runtime type of the result varies: a parsed JToken on a 2xx reply and a string
        /// otherwise, so callers must check what they got before using it.
        /// </summary>
        public async Task<dynamic> Post(string url, string body, string credentials, int timeoutSeconds)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, SettingsController.ApplyServerUrl(url))
                {
                    Content = new StringContent(body, Encoding.UTF8, JSON_CONTENT_TYPE)
                };
                // The whole credentials string is UTF-8 encoded and then Base64 encoded, so it
                // must already hold the user and password joined as the Basic scheme expects.
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
                var (status, content) = await Send(request, timeoutSeconds).ConfigureAwait(false);
                if (status < 200 || status > 299)
                {
                    // A non-2xx reply is flattened into text, for example "404: Not found" for
                    // status 404 with the body "Not found".
                    return $"{status}: {content}";
                }
                // An empty or non-JSON body on a 2xx reply makes Parse throw, and the catch below
                // then returns the exception message instead.
                return JToken.Parse(content);
            }
            catch (Exception e)
            {
                // Timeouts and network failures also end here, so a caller gets a message string
                // instead of an exception.
                return e.Message;
            }
        }

        #endregion

        #region Salesforce

        public Task<SalesforceWrapper> Get(string url, string accessToken, string clientId)
        {
            return SendForWrapper(new HttpRequestMessage(HttpMethod.Get, SettingsController.ApplyServerUrl(url)), accessToken, DEFAULT_TIMEOUT_SECONDS);
        }

        public Task<SalesforceWrapper> Post(string url, string body, string accessToken, string clientId)
        {
            return Post(url, body, accessToken, clientId, DEFAULT_TIMEOUT_SECONDS);
        }

        public Task<SalesforceWrapper> Post(string url, string body, string accessToken, string clientId, int timeoutSeconds)
        {
            return SendForWrapper(CreatePost(url, body, JSON_CONTENT_TYPE), accessToken, timeoutSeconds);
        }

        public Task<SalesforceWrapper> Post(string url, string body, string contentType, string accessToken, string clientId)
        {
            return SendForWrapper(CreatePost(url, body, contentType), accessToken, DEFAULT_TIMEOUT_SECONDS);
        }

        /// <summary>
        /// The file at the address, or null when it could not be had.
        /// </summary>
        public async Task<byte[]> GetBytes(string url, string accessToken, string clientId)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, SettingsController.ApplyServerUrl(url));
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                using (var client = new HttpClient())
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    // A non-success status and an exception both give null, so callers cannot tell
                    // them apart. This path sets no timeout of its own, unlike Send.
                    return response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false) : null;
                }
            }
            catch (Exception e)
            {
                HelperMethods.ReportSilentError("GetBytes:Failed", e);
                return null;
            }
        }

        private static HttpRequestMessage CreatePost(string url, string body, string contentType)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, SettingsController.ApplyServerUrl(url));
            // StringContent sets a text/plain type with a UTF-8 charset, and the next line
            // replaces it with the given type. A null body is sent as empty content.
            request.Content = new StringContent(body ?? "", Encoding.UTF8);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            return request;
        }

        private static async Task<SalesforceWrapper> SendForWrapper(HttpRequestMessage request, string accessToken, int timeoutSeconds)
        {
            // Without a token the request goes out with no Authorization header.
            if (!string.IsNullOrEmpty(accessToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            }
            try
            {
                var (status, content) = await Send(request, timeoutSeconds).ConfigureAwait(false);
                if (status >= 200 && status <= 299)
                {
                    // A blank body, such as on a 204 reply, leaves SuccessContent null, which
                    // callers reading its members must allow for.
                    return new SalesforceWrapper
                    {
                        IsSuccess = true,
                        Code = status,
                        SuccessContent = string.IsNullOrWhiteSpace(content) ? null : JsonConvert.DeserializeObject<JToken>(content)
                    };
                }
                // The message is the reply body, or the status as text when the body is empty, for
                // example "401". SalesforceApiController.Post searches this text for
                // INVALID_SESSION_ID to decide on a token refresh.
                return new SalesforceWrapper { IsSuccess = false, Code = status, ErrorContent = new ErrorContent { Message = string.IsNullOrEmpty(content) ? status.ToString() : content } };
            }
            catch (Exception e)
            {
                // Code 0 marks a failure with no HTTP status, such as a timeout, a lost connection
                // or a 2xx body that is not valid JSON.
                return new SalesforceWrapper { IsSuccess = false, Code = 0, ErrorContent = new ErrorContent { Message = e.Message } };
            }
        }

        #endregion

        /// <summary>
        /// Reads the body as a string whatever the status, so error bodies reach the callers. A
        /// timeout or connection failure throws out of here into the callers' catch blocks.
        /// </summary>
        private static async Task<(int, string)> Send(HttpRequestMessage request, int timeoutSeconds)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(timeoutSeconds) })
            using (var response = await client.SendAsync(request).ConfigureAwait(false))
            {
                return ((int)response.StatusCode, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
        }
    }
}
