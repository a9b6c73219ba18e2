/*
 * Sends the app's JSON requests to the backend through one shared HttpClient and maps failures to
 * false, null or default values instead of letting them propagate. Every request builds its
 * address with the static helpers at the bottom, which read AuthToken and FunctionCode at call
 * time, so setting those fields changes every later request. The GET helpers and both Post methods
 * retry only on TaskCanceledException, using Polly with exponential back-off. PutJsonAsync is the
 * only method here that reads the response body for an UpdateException, and it lets that exception
 * through to callers. LoginResponse is the model for the login reply.
 */
using Jalralio.Common.Models;
using EvteVan.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Polly;
using System;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalralio.Azure.Api
{
    public static class Http
    {
        /// <summary>
        /// Created on first read of Instance and then reused, so the default headers below are set
        /// once and sent with every request.
        /// </summary>
        private static HttpClient client;

        public static HttpClient Instance
        {
            get
            {
                if (client == null)
                {
                    var appVersion = DependencyService.Get<IAppVersion>();

                    // Gzip and deflate are turned on only when the handler reports support, so
                    // response bodies arrive already decompressed.
                    HandlerHeader handler = new HandlerHeader();
                    if (handler.SupportsAutomaticDecompression)
                        handler.AutomaticDecompression =
                            System.Net.DecompressionMethods.GZip |
                            System.Net.DecompressionMethods.Deflate;

                    client = new HttpClient(handler);
                    // These default headers go on each request made through Instance, telling the
                    // backend that the client accepts JSON and which app version and runtime
                    // platform it is.
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("APP_VERSION", appVersion.GetVersion());
                    client.DefaultRequestHeaders.Add("APP_PLATFORM", Device.RuntimePlatform);
                }
                return client;
            }
        }
        public static Guid Id = Guid.Empty;


		/// <summary>
		/// Read by the URL helpers each time they run, so a token set after login applies to all
		/// later calls.
		/// </summary>
		public static string AuthToken = String.Empty;

		/// <summary>
		/// Added as the code query parameter only by AppendFunctionCode and
		/// AppendFunctionCodeWithToken, which means only the Post methods send it.
		/// </summary>
		public static string FunctionCode { get; set; } = "YOUR_FUNCTION_CODE";
        public static string BaseUrl = "https://backend.example/";
        public static string BlobStorageUrl = "https://assets.example/profile-picture/";

        //Put Function
        public static async Task<bool> PutJsonAsync(string uri, string body)
        {
            try
            {
                // The auth token is added but no api version, and there is no retry here, unlike
                // the GET helpers.
                var response = await Instance.PutAsync(AppendAuthToken(BaseUrl + uri), new StringContent(body, Encoding.UTF8, "application/json"));
                string responseString = await response.Content.ReadAsStringAsync();
                // The body is read even on failure so it can be checked before the status is
                // returned.
                NeedsUpdate.CreateException(responseString);

                return response.IsSuccessStatusCode;
            }
            catch(UpdateException uex)
            {
                // An UpdateException is raised again so callers can tell it apart from every other
                // failure, which becomes false.
                throw new UpdateException();
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        //For Analysis
        public static async Task<HttpResponseMessage> PutJsonAsyncAnalysis(string uri, string body)
        {
            try
            {
                // Returns the raw response whatever its status so callers can inspect it, and
                // returns null only when the request itself throws.
                return await Instance.PutAsync(AppendAuthToken(BaseUrl + uri), new StringContent(body, Encoding.UTF8, "application/json"));
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //Get Function
        public static async Task<T> Get<T>(string url) where T : class
        {
            try
            {
                // Polly retries only on TaskCanceledException, which HttpClient throws on a
                // timeout. It waits 2, 4 and then 8 seconds (2^attempt), so a call can be tried up
                // to 4 times. For example, url "items" requests BaseUrl +
                // "items?auth_token=<token>&api=2".
                string response = await Policy
                    .Handle<System.Threading.Tasks.TaskCanceledException>()
                    .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                    .ExecuteAsync(async () => await Instance.GetStringAsync(AppendAPIversion(AppendAuthToken(BaseUrl + url))));

                // A network error or a JSON error both end in the catch and return null, since T
                // is a class.
                return JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception e)
            {
                return default(T);
            }
        }

        public static async Task<JObject> GetAsJObject(string url)
        {
            try
            {
                //Auth Token and Api-Version
                string modifiedUrl = AppendAPIversion(AppendAuthToken(BaseUrl + url));

                string response = await Policy
                    .Handle<System.Threading.Tasks.TaskCanceledException>()
                    .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                    .ExecuteAsync(async () => await Instance.GetStringAsync(modifiedUrl));

                // JObject.Parse throws if the body is not a JSON object, such as an array, and
                // that case also returns null.
                return JObject.Parse(response);
            }
            catch (Exception e)
            {
                return null;
			}
		}
		/// <summary>
        /// Only valid for Update Controller
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static async Task<HttpResponseMessage> GetAsyncWithToken(string url)
        {
			try
            {
                //Append Token And Api Version
                String modifiedUrl = AppendAPIversion(AppendAuthToken(BaseUrl + url));
                // No retry here, and the response comes back for any status, so callers must check
                // IsSuccessStatusCode.
                return await Instance.GetAsync(modifiedUrl);
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        public static async Task<HttpResponseMessage> PostAsyncWithToken(string url, HttpContent stringContent)
        {
            try
            {
                //Append Token And Api Version
                String modifiedUrl = AppendAPIversion(AppendAuthToken(BaseUrl + url));
                // The content is passed through as given, so the caller chooses its media type and
                // encoding.
                return await Instance.PostAsync(modifiedUrl, stringContent);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //Post Function
        public static async Task<bool> Post(string url, string contentAsJson)
        {
            try
            {
                //Create String Content
                var content = new StringContent(contentAsJson, Encoding.UTF8, "application/json");

                // The url is used as given, without BaseUrl, so callers pass a full address. It
                // gets the token as the Authorization parameter and the function code instead of
                // auth_token and api.
                var response = await Policy
                    .Handle<System.Threading.Tasks.TaskCanceledException>()
                    .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                    .ExecuteAsync(async () => await Instance.PostAsync(AppendFunctionCodeWithToken(url), content));
                
                if (!response.IsSuccessStatusCode)
                {
                    var errResponse = await response.Content.ReadAsStringAsync();
                }
                // Only success or failure leaves this method. Any retries have already run by this
                // point.
                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static async Task<T> Post<T>(string url, string contentAsJson) where T : class
        {
            try
            {
                //Create Content For Request
                var content = new StringContent(contentAsJson, Encoding.UTF8, "application/json");

                var response = await Policy
                    .Handle<System.Threading.Tasks.TaskCanceledException>()
                    .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                    .ExecuteAsync(async () => await Instance.PostAsync(AppendFunctionCodeWithToken(url), content));

                var temp = await response.Content.ReadAsStringAsync();
                // On a failed status, or on any exception, control falls through to return null.
                if (response.IsSuccessStatusCode)
                {
                    string resp = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(resp);
                }
            }
            catch
            {
            }

            return default(T);
        }

        /// <summary>
        /// For example, "a" becomes "a?code=X" and "a?b=1" becomes "a?b=1&amp;code=X".
        /// </summary>
        public static string AppendFunctionCode(String url)
        {
            if (url.Contains("?"))
                return url + "&code=" + FunctionCode;
            else
                return url + "?code=" + FunctionCode;
        }

        public static string AppendFunctionCodeWithToken(String url)
        {
            var separator = url.Contains("?") ? "&" : "?";

            // With no token, only the function code is added, so requests made before login still
            // carry it.
            if(string.IsNullOrEmpty(AuthToken))
                return url + separator + "code=" + FunctionCode;

            // For example, "a?b=1" with token T becomes "a?b=1&Authorization=T&code=X".
            return url + separator + "Authorization=" + AuthToken + "&code=" + FunctionCode;
        }

        public static string AppendAuthToken(String uri)
        {

            // Append with '?' or '&' depending on uri already containing parameter
            uri = uri.Contains("?") ? uri + "&" : uri + "?";

            // The parameter is always added, even when no token is set. Because it checks for "?",
            // it can be called on a url that already has a query string.
            return uri + "auth_token=" + AuthToken;
        }
        public static string AppendAPIversion(String uri)
        {

            // Append with '?' or '&' depending on uri already containing parameter
            uri = uri.Contains("?") ? uri + "&" : uri + "?";

            // Applied after AppendAuthToken, so it always joins with "&", giving
            // "...?auth_token=T&api=2".
            return uri + "api=2";
        }
    }

    /// <summary>
    /// Response object received from Login endpoint
    /// </summary>
    public class LoginResponse
    {
        /// <summary>
        /// Authentication token to be provided in all future requests
        /// </summary>
        [JsonProperty("AccessToken")]
        public string AccessToken { get; set; }
        /// <summary>
        /// Refresh token to get a new access token
        /// </summary>
        [JsonProperty("RefreshToken")]
        public string RefreshToken { get; set; }
        /// <summary>
        /// DateTime of expiration for access token
        /// </summary>
        [JsonProperty("Expiration")]
        public DateTime Expiration { get; set; }
        [JsonProperty("Salt")]
        public string Salt { get; set; }
        /// <summary>
        /// User information - e.g. user names, email etc. for user
        /// </summary>
        [JsonProperty("EntrepreneurProfile")]
        public UserProfile UserProfile { get; set; }
    }
}
