using System.IO;
using EvteVan.Droid;
using EvteVan.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Database_Droid))]
namespace EvteVan.Droid
{
    /// <summary>
    /// The local database lives in the app's files folder.
    /// </summary>
    public class Database_Droid : IDatabase
    {
        public string GetDbPath(string dbName)
        {
            return Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, dbName);
        }
    }
}
