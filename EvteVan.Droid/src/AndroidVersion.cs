/*
 * Returns the installed package's version name and version code to the shared Forms code through
 * the DependencyService registration, reading PackageInfo again on each call.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;

[assembly: Xamarin.Forms.Dependency(typeof(EvteVan.Droid.AndroidVersion))]
namespace EvteVan.Droid
{
    public class AndroidVersion : EvteVan.Interfaces.IAppVersion
    {
        public string GetVersion()
        {
            Context context = Android.App.Application.Context;
            // Flags 0 is enough here because only VersionName and VersionCode are read.
            PackageInfo pi = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            string version = pi.VersionName;

            return version;
        }

        public string GetBuild()
        {
            Context context = Android.App.Application.Context;
            PackageInfo pi = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            // VersionCode is an integer, so the build comes back as its decimal text; for example,
            // 42 becomes "42".
            string build = pi.VersionCode.ToString();

            return build;
        }
    }
}
