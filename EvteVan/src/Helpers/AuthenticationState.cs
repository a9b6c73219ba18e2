/*
 * Holds a single OAuth2 authenticator in a static field shared process-wide.
 */
using Xamarin.Auth;

namespace EvteVan.Helpers
{
    public class AuthenticationState
    {
        public static OAuth2Authenticator Authenticator;
    }
}
