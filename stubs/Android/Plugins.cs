// Stands in for the Android halves of the plugins that MainActivity starts: Rg.Plugins.Popup, FFImageLoading,
// ImageCircle, Plugin.CurrentActivity, Plugin.Permissions, Acr.UserDialogs, Xamarin.Auth, Fabric and Crashlytics.
// Each keeps what it is handed; crash reporting is not rebuilt.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static Context Context { get; private set; }

        public static void Init(Context context, Bundle bundle) => Context = context;
    }
}

namespace FFImageLoading.Forms.Droid
{
    public static class CachedImageRenderer
    {
        public static bool? FastRenderer { get; private set; }

        public static void Init(bool? enableFastRenderer) => FastRenderer = enableFastRenderer;
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public static class ImageCircleRenderer
    {
        public static int Inits { get; private set; }

        public static void Init() => Inits++;
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; set; }

        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Dictionary<string, Permission> Results { get; } = new Dictionary<string, Permission>();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            for (int i = 0; i < permissions.Length; i++)
                Results[permissions[i]] = grantResults[i];
        }
    }
}

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static Func<Activity> TopActivity { get; private set; }

        public static void Init(Func<Activity> topActivityFactory) => TopActivity = topActivityFactory;
    }
}

namespace Xamarin.Auth.Presenters.XamarinAndroid
{
    public static class AuthenticationConfiguration
    {
        public static Activity Activity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}

namespace Fabric
{
    public static class Fabric
    {
        public static List<object> Kits { get; } = new List<object>();

        public static void With(Context context, params object[] kits) => Kits.AddRange(kits);
    }
}

namespace Crashlytics
{
    public class Crashlytics
    {
        public static bool ManagedExceptions { get; private set; }

        /// <summary>
        /// The argument is ignored and no handler is installed; the call only records that it was
        /// made.
        /// </summary>
        public static void HandleManagedExceptions(bool displayStackTrace) => ManagedExceptions = true;
    }
}
