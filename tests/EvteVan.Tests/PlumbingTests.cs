/*
 * Checks that the app's local storage and resources behave across runs. The first two facts start
 * from Install, directly or through SignIn, so only the database file is left from earlier tests.
 * They check that the stored token and upload queue survive a quit and relaunch, and that the
 * local database keeps settings and activity records until it is purged. The last fact reads
 * resource text and needs no phone.
 */
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Common.enums;
using Xunit;

namespace EvteVan.Tests
{
    // The app's storage and resources, as the app sets them up on the Android stand-in.
    public class PlumbingTests : PhoneTest
    {
        public PlumbingTests(ServerFixture server) : base(server)
        {
        }

        [Fact]
        public void SignInAndQueuedSectionsOutliveTheApp()
        {
            SignIn(NewAccount());
            string token = SecureStorageService.Instance.AccessToken;
            Assert.False(string.IsNullOrEmpty(token));
            // The same section is queued twice, and the final check expects a single entry, so a
            // repeat add must not grow the queue.
            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.Mission, false);
            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.Mission, false);
            // The backend is down, so the upload listener keeps the section queued.
            WithServerDown(() =>
            {
                // The relaunch happens while the backend is unreachable, so the upload listener
                // cannot send the queued section and empty the queue before it is read.
                Phone.Quit();
                Launch();
            });
            Assert.Equal(token, SecureStorageService.Instance.AccessToken);
            // The queue is one string: each section's enum number followed by a bar.
            Assert.Equal($"{(int)BpSection.Mission}|", SecureStorageService.Instance.SectionsToUpload);
        }

        [Fact]
        public void LocalDatabaseKeepsSettingsAndActivities()
        {
            Install();
            var settings = new AppUserSettingsModel { OwnerId = 7, LocationCode = "94103" };
            LocalDbHelper.Instance.SaveCurrentUserAppSettings(settings).Wait();
            // The record is saved under UniqueValueProb but looked up below as ValueProposition,
            // so that check passes only if the lookup treats the two as the same type.
            LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.UniqueValueProb) { Event = "completed" }).Wait();

            Assert.Equal("94103", LocalDbHelper.Instance.GetCurrentUserAppSettings().Result.LocationCode);
            Assert.True(LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.ValueProposition).Result);
            // No Vision record was saved, so this lookup must come back false.
            Assert.False(LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.Vision).Result);

            LocalDbHelper.Instance.PurgeActivitiesDatabase();
            Assert.Empty(LocalDbHelper.Instance.GetAllActivitiesAsync().Result);
        }

        [Fact]
        public void ResourceKeysResolveToText()
        {
            // A TranslateExtension given a resource key's name returns that resource's text; no
            // service provider is passed.
            Assert.Equal(AppResources.LogInInvalidUsername, new TranslateExtension { Text = nameof(AppResources.LogInInvalidUsername) }.ProvideValue(null));
            Assert.Contains("[company name]", AppResources.TextEnterWhatYourBusinessStandsFor);
            Assert.False(string.IsNullOrEmpty(CodeResources.MyCityCode));
        }
    }
}
