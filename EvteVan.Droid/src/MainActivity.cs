/*
 * Starts the app. It sets the toolbar and tab layouts, initializes Forms and the plugins,
 * registers Android implementations of shared services, records the screen size in
 * density-independent units, and loads the Forms App. Order matters: layouts are set before
 * base.OnCreate, Forms.SetFlags comes before Forms.Init, and services and screen size are set
 * before LoadApplication so the App can use them. Permission results are forwarded to the
 * permissions plugin.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using EvteVan.Interfaces;
using Rg.Plugins.Popup;
using System.Net;
using System.Net.Security;
using Xamarin.Forms.Platform.Android;

namespace EvteVan.Droid
{
    [Activity(Label = "Jalralio", Theme = "@style/MyTheme",
        MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // The handler goes on a static delegate, so every OnCreate adds one more. Each accepts
            // a certificate only when no SSL policy errors are reported.
            ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            base.OnCreate(bundle);

            //PopUp initialization
            Popup.Init(this, bundle);

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);

            Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
 
            Xamarin.Forms.Forms.Init(this, bundle);
            Acr.UserDialogs.UserDialogs.Init(() => (Activity)Xamarin.Forms.Forms.Context);

            FFImageLoading.Forms.Droid.CachedImageRenderer.Init(enableFastRenderer: true);
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();

            // Jalralio.Common
            Jalralio.Common.ServiceContainer.Register<Jalralio.Common.Interfaces.IBusinessPlanManager>(new BusinessPlanManager_Droid());

            Jalralio.Common.ServiceContainer.Register<ILocalize>(new Localize());

            Jalralio.Common.ServiceContainer.Register<Jalralio.Common.Interfaces.IHashy>(new Hashy_Droid());
            Jalralio.Common.ServiceContainer.Register<Jalralio.Common.IDialogs>(new Dialogs_Droid());
            Jalralio.Common.ServiceContainer.Register<Jalralio.Common.IEmailValidator>(new EmailValidator_Droid());

            Jalralio.Common.ServiceContainer.Register<IDeviceUri>(new DeviceUri_Droid());

            float density = Resources.DisplayMetrics.Density;

            // Converts pixels to dp: 1080 px at density 3 gives (1080 - 0.5) / 3 ≈ 359.8. The
            // carousel renderer chooses its page margins from ScreenHeight.
            App.ScreenWidth = (Resources.DisplayMetrics.WidthPixels - 0.5f) / density;
            App.ScreenHeight = (Resources.DisplayMetrics.HeightPixels - 0.5f) / density;

            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;

            // Initialize Fabric with the debug-enabled Crashlytics
            Fabric.Fabric.With(this, new Crashlytics.Crashlytics());

            // Enable catching managed exceptions as fatal crashes
            Crashlytics.Crashlytics.HandleManagedExceptions(true);

            Xamarin.Auth.Presenters.XamarinAndroid.AuthenticationConfiguration.Init(this, bundle);

            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Hands results to the permissions plugin so its pending requests complete; the base
            // method is not called.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
