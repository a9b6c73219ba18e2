/*
 * Receives the OAuth redirect URL opened through the custom scheme and hands it to the
 * authenticator. The Android data URI is turned into a System.Uri because the authenticator takes
 * a .NET URI. The activity then relaunches MainActivity with ClearTop and SingleTop, which brings
 * an existing instance forward, and finishes itself.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using EvteVan.Helpers;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;

namespace EvteVan.Droid
{
    // Use a launch mode of SingleTop so that we can have the custom url load the app or foreground the app
    // if it is already loaded.
    [Activity(
        Label = "CustomUrlSchemeInterceptorActivity",
        NoHistory = true,
        LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    [IntentFilter
        (
           new[] { Android.Content.Intent.ActionView },
           Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
           DataSchemes = new[] { "com.googleusercontent.apps.YOUR_GOOGLE_CLIENT_ID" } ,
           DataPath = "/oauth2redirect"
        )
    ]
    public class CustomUrlSchemeInterceptorActivity : Activity
    {
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var uri_android = Intent.Data;

            var uri_netfx = new System.Uri(uri_android.ToString());

            CustomTabsConfiguration.CustomTabsClosingMessage = null;

            // The authenticator that started sign-in must already be stored in AuthenticationState
            // to receive the redirect URL.
            AuthenticationState.Authenticator.OnPageLoading(uri_netfx);

            var intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);

            Finish();
        }
    }
}
