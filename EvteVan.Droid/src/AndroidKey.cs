/*
 * Reads two string values from the app's manifest meta-data and returns them to the shared Forms
 * code. The Forms code finds this class through the DependencyService registration below. Each
 * call looks up the ApplicationInfo again with the MetaData flag, and nothing is cached between
 * calls.
 */
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;


[assembly: Xamarin.Forms.Dependency(typeof(EvteVan.Droid.AndroidKey))]
namespace EvteVan.Droid
{
    public class AndroidKey : EvteVan.Interfaces.IAppKey
    {
        public string GetMixpanelKey()
        {
            Context context = Android.App.Application.Context;
            // Both keys come from the application meta-data in the manifest. A missing key gives
            // null.
            ApplicationInfo ai = context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData);
            string mixpanelKey = ai.MetaData.GetString("mixpanelKey");

            return mixpanelKey;
        }

        public string GetGoogleOAuthKey()
        {
            Context context = Android.App.Application.Context;
            ApplicationInfo ai = context.PackageManager.GetApplicationInfo(context.PackageName, PackageInfoFlags.MetaData);
            // This is the same lookup as GetMixpanelKey; only the meta-data name differs.
            string googlOAuthKey = ai.MetaData.GetString("googleOAuthKey");

            return googlOAuthKey;
        }
    }
}
