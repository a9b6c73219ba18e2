// Stands in for Xamarin.Auth, the sign-in with Google (a service; not served by any registry
// here). It keeps what the app hands it, for a test or the device stand-in to read, and never signs
// anyone in by itself: presenting a login reports through Error that no Google account can be
// reached on this device. Only a redirect handed to OnPageLoading that carries a token completes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account(IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties);
        }

        public Dictionary<string, string> Properties { get; }
    }

    /// <summary>
    /// The accounts kept on this device by service id, shared by every store as on a phone.
    /// </summary>
    public class AccountStore
    {
        static readonly Dictionary<string, List<Account>> accounts = new Dictionary<string, List<Account>>();

        public static AccountStore Create() => new AccountStore();

        public void Save(Account account, string serviceId)
        {
            lock (accounts)
            {
                if (!accounts.TryGetValue(serviceId, out var list))
                    accounts[serviceId] = list = new List<Account>();
                list.Add(account);
            }
        }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (accounts)
                return accounts.TryGetValue(serviceId, out var list) ? list.ToList() : new List<Account>();
        }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public Account Account { get; }

        public bool IsAuthenticated => Account != null;
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class OAuth2Authenticator
    {
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl,
                                   Uri accessTokenUrl, Func<IDictionary<string, string>, Task<string>> getUsernameAsync,
                                   bool isUsingNativeUI)
        {
            ClientId = clientId;
            Scope = scope;
            AuthorizeUrl = authorizeUrl;
            RedirectUrl = redirectUrl;
        }

        public string ClientId { get; }

        public string Scope { get; }

        public Uri AuthorizeUrl { get; }

        public Uri RedirectUrl { get; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        /// <summary>
        /// The redirect the sign-in lands on: an access token in its query or fragment completes
        /// the sign-in with an account holding the redirect's values; anything else is an error.
        /// </summary>
        public void OnPageLoading(Uri url)
        {
            var values = new Dictionary<string, string>();
            foreach (var pair in (url.Query.TrimStart('?') + "&" + url.Fragment.TrimStart('#')).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                values[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
            if (values.ContainsKey("access_token"))
                Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(new Account(values)));
            else
                OnError(values.TryGetValue("error", out var error) ? error : "The sign-in returned no access token.");
        }

        internal void OnError(string message) => Error?.Invoke(this, new AuthenticatorErrorEventArgs(message));
    }

    /// <summary>
    /// A request made for a signed-in account: it carries the account's access token.
    /// </summary>
    public class OAuth2Request
    {
        static readonly HttpClient http = new HttpClient();

        readonly string method;
        readonly Uri url;
        readonly IDictionary<string, string> parameters;
        readonly Account account;

        public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
        {
            this.method = method;
            this.url = url;
            this.parameters = parameters;
            this.account = account;
        }

        public async Task<Response> GetResponseAsync()
        {
            var target = parameters == null
                ? url
                : new Uri(url + (url.Query.Length > 0 ? "&" : "?")
                          + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))));
            var request = new HttpRequestMessage(new HttpMethod(method), target);
            if (account != null && account.Properties.TryGetValue("access_token", out var token))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return new Response(await http.SendAsync(request));
        }
    }

    public class Response
    {
        readonly HttpResponseMessage message;

        internal Response(HttpResponseMessage message)
        {
            this.message = message;
        }

        public Task<string> GetResponseTextAsync() => message.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Settings of the browser tab a login opens. No tab opens here; the setting is only kept.
    /// </summary>
    public static class CustomTabsConfiguration
    {
        public static string CustomTabsClosingMessage { get; set; }
    }
}

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        /// <summary>
        /// There is no browser and no Google account on this device, so the login fails at once
        /// through the authenticator's Error and the app's own error path runs.
        /// </summary>
        public void Login(OAuth2Authenticator authenticator) =>
            authenticator.OnError($"No Google account can be reached on this device ({authenticator.AuthorizeUrl.Host}).");
    }
}
