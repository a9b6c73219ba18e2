using System;
using System.Linq;
using Jalralio.Common;
using Jalralio.Common.enums;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// The signed-in session and the sections waiting for upload, kept across app starts in the
    /// application's Properties. Each change is saved at once.
    /// </summary>
    public class SecureStorageService
    {
        private const string AccessTokenKey = "access_token";
        private const string ProfileKey = "profile";
        private const string SaltKey = "salt";
        private const string SectionsToUploadKey = "sections_to_upload";

        private static SecureStorageService instance;

        public static SecureStorageService Instance => instance ?? (instance = new SecureStorageService());

        /// <summary>
        /// Null or empty when nobody is signed in.
        /// </summary>
        public string AccessToken
        {
            get => get(AccessTokenKey);
            set => set(AccessTokenKey, value);
        }

        /// <summary>
        /// The signed-in student, stored as JSON. Each read returns a new copy.
        /// </summary>
        public Student Profile
        {
            get
            {
                var json = get(ProfileKey);
                return json == null ? null : JsonConvert.DeserializeObject<Student>(json);
            }
            set => set(ProfileKey, value == null ? null : JsonConvert.SerializeObject(value));
        }

        public string Salt
        {
            get => get(SaltKey);
            set => set(SaltKey, value);
        }

        /// <summary>
        /// The BpSection codes waiting for upload, each followed by '|', e.g. "2|14|".
        /// BusinessPlanService uploads them and leaves only the failures.
        /// </summary>
        public string SectionsToUpload
        {
            get => get(SectionsToUploadKey);
            set => set(SectionsToUploadKey, value);
        }

        /// <summary>
        /// Queues a section once; the upload reads the section from the plan in memory. With
        /// dataChanged the plan was edited, so it is also saved locally, and a queue kept across
        /// a restart uploads the edit rather than the plan as it was last loaded.
        /// </summary>
        public void AddSectionToBeUploaded(BpSection section, bool dataChanged = true)
        {
            var code = ((int)section).ToString();
            var queued = (SectionsToUpload ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (!queued.Contains(code))
            {
                SectionsToUpload = $"{SectionsToUpload}{code}|";
            }

            if (dataChanged)
            {
                BusinessPlanService.Instance.SavePlanLocally();
            }
        }

        /// <summary>
        /// Forgets the session and any sections not uploaded yet.
        /// </summary>
        public void Logout()
        {
            AccessToken = null;
            Profile = null;
            Salt = null;
            SectionsToUpload = null;
        }

        private string get(string key)
        {
            return Application.Current.Properties.TryGetValue(key, out var value) ? value as string : null;
        }

        private void set(string key, string value)
        {
            if (value == null)
            {
                Application.Current.Properties.Remove(key);
            }
            else
            {
                Application.Current.Properties[key] = value;
            }

            Application.Current.SavePropertiesAsync();
        }
    }
}
