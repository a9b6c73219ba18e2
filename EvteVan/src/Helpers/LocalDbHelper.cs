using System.Collections.Generic;
using System.Threading.Tasks;
using EvteVan.Interfaces;
using Jalralio.Common.enums;
using SQLite;
using Xamarin.Forms;

namespace EvteVan.Helpers
{
    /// <summary>
    /// The app's SQLite database: the signed-in user's settings and the local activity records.
    /// The work is done synchronously and handed back as finished tasks, so callers that block
    /// on the result (.Result on the UI thread) cannot deadlock.
    /// </summary>
    public class LocalDbHelper
    {
        private const string DatabaseName = "evtevan.db3";

        private static LocalDbHelper instance;

        public static LocalDbHelper Instance => instance ?? (instance = new LocalDbHelper());

        /// <summary>
        /// Work that continues off the main thread uses it too, so every use of the connection is serialised.
        /// </summary>
        private readonly object locker = new object();

        private SQLiteConnection connection;

        /// <summary>
        /// Opened on first use, so the platform has registered IDatabase by then.
        /// </summary>
        private SQLiteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    connection = new SQLiteConnection(DependencyService.Get<IDatabase>().GetDbPath(DatabaseName));
                    connection.CreateTable<AppUserSettingsModel>();
                    connection.CreateTable<Activities>();
                }
                return connection;
            }
        }

        public Task<bool> DoesActivityTypeExist(BpSection section)
        {
            lock (locker)
            {
                return Task.FromResult(Connection.Table<Activities>().Where(a => a.Section == section).Count() > 0);
            }
        }

        public Task SaveActivityLocally(Activities activity)
        {
            lock (locker)
            {
                Connection.Insert(activity);
            }
            return Task.CompletedTask;
        }

        public Task<List<Activities>> GetAllActivitiesAsync()
        {
            lock (locker)
            {
                return Task.FromResult(Connection.Table<Activities>().ToList());
            }
        }

        /// <summary>
        /// Called at sign-out, so the next user starts with no activity records.
        /// </summary>
        public void PurgeActivitiesDatabase()
        {
            lock (locker)
            {
                Connection.DeleteAll<Activities>();
            }
        }

        /// <summary>
        /// Null until settings have been saved.
        /// </summary>
        public Task<AppUserSettingsModel> GetCurrentUserAppSettings()
        {
            lock (locker)
            {
                return Task.FromResult(Connection.Table<AppUserSettingsModel>().FirstOrDefault());
            }
        }

        /// <summary>
        /// The table holds one row, the signed-in user's. Saving the stored row updates it; a new
        /// model (as built at sign-in) replaces whatever was there.
        /// </summary>
        public Task SaveCurrentUserAppSettings(AppUserSettingsModel settings)
        {
            lock (locker)
            {
                if (Connection.Update(settings) == 0)
                {
                    Connection.DeleteAll<AppUserSettingsModel>();
                    Connection.Insert(settings);
                }
            }
            return Task.CompletedTask;
        }
    }
}
