/*
 * Tests the session jobs end to end: starting, navigating, signing out, editing profile and
 * password, setting the location, syncing, the question prompt and intro video, and the update
 * prompt. Each test drives the app through the inherited screen helpers. It then compares the
 * phone's local stores (SecureStorageService, LocalDbHelper, BusinessPlanService) with what the
 * server answers through the API. QueueCompanyName queues uploads directly on the app's services.
 * WithServerDown makes chosen touches run while API calls fail, and the server URL is restored
 * afterwards.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.enums;
using Xunit;

namespace EvteVan.Tests
{
    // The session jobs: resume, home and menu, sign out, profile, password, location, sync, the question
    // prompt and intro video, and the update prompt.
    public class SessionTests : PhoneTest
    {
        public SessionTests(ServerFixture server) : base(server)
        {
        }

        /// <summary>
        /// The password tests rely on this returning null when the password no longer matches.
        /// </summary>
        static Student ServerStudent(string email, string password = "Secret123") => Api(() => JalralioAuth.LoginAsync(email, password));

        // An edit that the app has queued for upload, as a business-plan page queues it.
        static void QueueCompanyName(string name)
        {
            // The in-memory plan is changed first, then CompanyInfo is marked for upload, so the
            // next sync has a changed section to send.
            BusinessPlanService.Instance.BusinessPlan.CompanyInfo.Name = name;
            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.CompanyInfo);
        }

        [Fact]
        public void ASecondStartResumesTheSessionOnTheOverview()
        {
            SignIn(NewAccount());
            // With the intro video marked seen and the question date set, ShowModalQuestions is
            // false, so the next start should show neither prompt.
            Assert.True(Api(JalralioAuth.UpdateFirstTimeVideoInStudent));
            Assert.True(Api(JalralioAuth.UpdateLastDateQuestionInStudent));
            Assert.False(Api(JalralioQuestions.ShowModalQuestions));

            // Unlike Install, Launch keeps the stored sign-in, so the start resumes it and puts
            // the stored token back on Http.
            Launch();
            Assert.StartsWith("== (JalralioOverviewPage) ==", Screen);
            Assert.Equal(SecureStorageService.Instance.AccessToken, Http.AuthToken);
        }

        [Fact]
        public void MenuEntriesAndOverviewButtonsOpenTheirSections()
        {
            SignIn(NewAccount());
            // The first Funding visit asks for a ZIP code, so one is saved before the menu round.
            Menu("Funding");
            Type("\"ZIP code\"", "10001");
            Tap("SAVE");
            Menu("Overview");
            Assert.StartsWith("== (JalralioOverviewPage) ==", Screen);
            Menu("Business Plan");
            Assert.StartsWith("== (BusinessPlanOverviewPage) ==", Screen);
            Menu("Funding");
            Assert.Contains(AppResources.TextSmallBusinessLoan, Screen);
            Menu("Resources");
            Assert.Contains(AppResources.TextFindBusinessSupport, Screen);
            Menu("Questions");
            Assert.StartsWith("== (QuestionCardPage) ==", Screen);
            Menu("Settings");
            Assert.StartsWith("== Settings ==", Screen);

            // The overview's own buttons must reach the same sections as the menu entries.
            Menu("Overview");
            Tap("BUSINESS PLAN");
            Assert.StartsWith("== (BusinessPlanOverviewPage) ==", Screen);
            Menu("Overview");
            Tap("FUNDING");
            Assert.Contains(AppResources.TextSmallBusinessLoan, Screen);
            Menu("Overview");
            Tap("RESOURCES");
            Assert.Contains(AppResources.TextFindBusinessSupport, Screen);
        }

        [Fact]
        public void SignOutEndsTheSessionOnTheServerAndWipesThePhone()
        {
            SignIn(NewAccount());
            string token = SecureStorageService.Instance.AccessToken;
            // A local activity record is stored so that the wipe of the activity records can be
            // seen after sign-out.
            LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.CompanyInfo) { Event = "completed" });

            Menu("Sign out");
            Assert.StartsWith("== (InitPage) ==", Screen);
            Assert.Null(SecureStorageService.Instance.AccessToken);
            Assert.Empty(LocalDbHelper.Instance.GetAllActivitiesAsync().Result);
            Assert.Null(BusinessPlanService.Instance.BusinessPlan);
            Assert.False(File.Exists(Path.Combine(DataDir, "businessplan.json")));
            // Reusing the old token makes an authorized call fail, which shows that the server
            // ended the session.
            Http.AuthToken = token;
            Assert.False(Api(JalralioQuestions.OpenQuestionCategoriesAsync).Item1);

            // A new start with nothing stored returns to the start page.
            Launch();
            Assert.StartsWith("== (InitPage) ==", Screen);
        }

        [Fact]
        public void SignOutWithTheServerUnreachableKeepsTheUserSignedIn()
        {
            SignIn(NewAccount());
            // Only the sign-out touch runs with the server unreachable, so the error shows and the
            // stored token remains.
            WithServerDown(() => Menu("Sign out"));
            Assert.Contains(AppResources.ErrorLogoutNoServer, Screen);
            Assert.DoesNotContain("(InitPage)", Screen);
            Assert.NotNull(SecureStorageService.Instance.AccessToken);
        }

        [Fact]
        public void EditProfileSavesNameGenderAndBirthYear()
        {
            var email = NewAccount();
            SignIn(email);
            Tap("toolbar: menu");
            Tap("Edit profile");
            Type("first name", "Ana");
            Type("last name", "Lopez");
            Tap("Continue");
            Tap("Woman");
            Type("e.g. 1985", "1985");
            // Only this Continue fails. The profile page stays without the success message, and
            // after the alert is dismissed the same Continue succeeds against the restored server.
            WithServerDown(() => Tap("Continue"));
            Assert.DoesNotContain(AppResources.EditProfileUpdatedSuccessfully, Screen);
            Assert.StartsWith("== " + AppResources.TextProfile, Screen);
            Answer("Ok");
            Tap("Continue");
            Answer("OK");
            Tap("toolbar: menu");
            Assert.Contains("Ana Lopez", Screen);

            var student = ServerStudent(email);
            // The "Woman" choice is stored on the server as "female".
            Assert.Equal(("Ana", "Lopez", "female", 1985), (student.FirstName, student.LastName, student.Gender, student.BirthYear));
        }

        [Fact]
        public void EditProfileRefusesAnEmptyFirstName()
        {
            SignIn(NewAccount());
            Tap("toolbar: menu");
            Tap("Edit profile");
            // No first name was typed, so the page refuses and stays on the profile.
            Tap("Continue");
            Assert.Contains(AppResources.SignUpNameValidationError, Screen);
            Assert.StartsWith("== " + AppResources.TextProfile, Screen);
        }

        [Fact]
        public void SettingsChangesThePassword()
        {
            var email = NewAccount();
            SignIn(email);
            Menu("Settings");
            Tap("Reset password");
            Type("\"Current password\"", "Secret123");
            Type("\"New password\"", "Newpass99");
            Type("\"Confirm new password\"", "Newpass99");
            Tap("button: Reset password");
            Assert.Contains(AppResources.ForgotPassPasswordReset, Screen);

            // The new password logs in and the old one no longer does.
            Assert.NotNull(ServerStudent(email, "Newpass99"));
            Assert.Null(ServerStudent(email));
        }

        [Fact]
        public void SettingsRefusesANewPasswordThatBreaksTheRule()
        {
            var email = NewAccount();
            SignIn(email);
            Menu("Settings");
            Tap("Reset password");
            Type("\"Current password\"", "Secret123");
            // This is the change above in all lower case; the old password still logs in, so
            // nothing was changed.
            Type("\"New password\"", "newpass99");
            Type("\"Confirm new password\"", "newpass99");
            Tap("button: Reset password");
            Assert.Contains(AppResources.ForgotPassRequirements, Screen);
            Assert.NotNull(ServerStudent(email));
        }

        [Fact]
        public void TheFirstFundingVisitAsksForTheZipCode()
        {
            var email = NewAccount();
            SignIn(email);
            Menu("Resources");
            // SAVE stays disabled until a ZIP code is typed.
            Assert.Contains("button: SAVE (disabled)", Screen);
            Type("\"ZIP code\"", "94110");
            Tap("SAVE");
            Assert.Contains(AppResources.TextFindBusinessSupport, Screen);

            // The ZIP code must reach both the local app settings and the server's student record.
            Assert.Equal("94110", App.ViewModel.LocalDbHelperInstance.GetCurrentUserAppSettings().Result.LocationCode);
            Assert.Equal("94110", ServerStudent(email).ZipCode);
        }

        [Fact]
        public void TheCloudIconUploadsQueuedSections()
        {
            var email = NewAccount();
            SignIn(email);
            Menu("Business Plan");
            QueueCompanyName("Acme Bakery");
            Sync();
            // A successful sync empties the upload queue.
            Assert.True(string.IsNullOrEmpty(SecureStorageService.Instance.SectionsToUpload));
            Assert.Equal("Acme Bakery", ServerPlan(email).CompanyInfo.Name);
        }

        // A failed sync keeps the sections and marks the icon; signing out then offers to sync them first, and
        // cancelling keeps the user signed in with the sections queued.
        [Fact]
        public void AFailedSyncKeepsSectionsQueuedAndSignOutSyncsThemFirst()
        {
            var email = NewAccount();
            SignIn(email);
            Menu("Business Plan");
            QueueCompanyName("Acme Bakery");
            // With reachable set, connections are accepted and never answered, so the sync's
            // upload fails too.
            WithServerDown(() =>
            {
                Tap("offline_ok.png");
                Assert.Contains(AppResources.SyncFailed, Screen);
                Assert.Equal("2|", SecureStorageService.Instance.SectionsToUpload);
                Answer("OK");
                Answer("OK");
                Assert.Contains("FailSync.png", Screen);

                Menu("Sign out");
                Assert.Contains(AppResources.LogoutWarningMessage, Screen);
                // Cancelling the sign-out warning keeps the user signed in with the queue
                // unchanged.
                Answer(AppResources.ActionCancel);
                Assert.DoesNotContain("(InitPage)", Screen);
                Assert.Equal("2|", SecureStorageService.Instance.SectionsToUpload);

                Menu("Sign out");
            }, reachable: true);
            // The block has ended and the server URL is restored, so OK on the warning runs the
            // sync successfully and then completes the sign-out.
            Answer("OK");
            Assert.Contains(AppResources.SyncSuccessful, Screen);
            Answer("OK");
            Assert.StartsWith("== (InitPage) ==", Screen);
            Assert.Equal("Acme Bakery", ServerPlan(email).CompanyInfo.Name);
        }

        [Fact]
        public void SignUpShowsTheIntroVideoWhichClosingMarksAsSeen()
        {
            Install();
            Tap("Get started");
            Type("\"Email address\"", $"owner{Guid.NewGuid():N}@example.com");
            Type("\"Password\"", "Secret123");
            Type("\"Confirm password\"", "Secret123");
            // Sign-up continues through name, gender and birth year, then two choice pages, before
            // the video popup opens.
            Tap("CONTINUE");
            Type("first name", "Bo");
            Type("last name", "Li");
            Tap("Man");
            Type("e.g. 1985", "1990");
            Tap("CONTINUE");
            Tap("None of these");
            Tap("CONTINUE");
            Tap("Prefer not to say");
            Tap("CONTINUE");
            Assert.Contains("-- popup: (VideoPopupPage) --", Screen);
            // The server still reports the video as unseen while the popup is open; closing it
            // flips this.
            Assert.True(Api(JalralioQuestions.ShowVideoQuestions));

            Tap(FontAwesomeIcons.Close);
            Assert.DoesNotContain("VideoPopupPage", Screen);
            Assert.False(Api(JalralioQuestions.ShowVideoQuestions));
        }

        [Fact]
        public void SignInWithOpenQuestionsAsksWhetherToAnswerThem()
        {
            var email = NewAccount();
            var student = ServerStudent(email);
            Http.AuthToken = student.AutenticationToken;
            // A saved answer sets up the account for the question prompt at sign-in.
            Assert.True(Api(() => JalralioQuestions.SaveQuestion(new Answer { QuestionVersionId = 11, AnswerName = "true" })));

            SignIn(email);
            Assert.Contains(AppResources.WelcomeBack, Screen);
            Tap(AppResources.ActionYes);
            Assert.StartsWith("== (QuestionCardPage) ==", Screen);
            // Answering Yes records a question date on the server.
            var asked = ServerStudent(email).LastUpdatedAtQuestion;
            Assert.NotNull(asked);

            SignIn(email);
            Tap(AppResources.ActionNotNow);
            Assert.StartsWith("== (JalralioOverviewPage) ==", Screen);
            // Answering "Not now" also moves the question date forward.
            Assert.True(ServerStudent(email).LastUpdatedAtQuestion > asked);
        }

        [Fact]
        public void ANewerMinimumVersionOffersTheStore()
        {
            SignIn(NewAccount());
            Menu("Business Plan");
            QueueCompanyName("Acme Bakery");
            // The fixture reports the app as version 1.0, below this minimum, so the server
            // refuses the upload and a start triggers the update prompt.
            Server.MinVersion = "9.0";
            try
            {
                // A sync whose upload the server refuses for the old version offers the store, as a start does.
                Tap("offline_ok.png");
                Assert.Contains(AppResources.TextUpdateError, Screen);
                Answer(AppResources.ActionCancel);
                // The start runs inside try so it still sees the minimum version; finally clears
                // it so later tests are unaffected.
                Launch();
            }
            finally
            {
                Server.MinVersion = null;
            }
            // The prompt from that start is still on screen after the setting is cleared; OK opens
            // the store page.
            Assert.Contains(AppResources.TextUpdateError, Screen);
            Answer("OK");
            Assert.Matches(new Regex("opened: .*play.google.com"), Screen);
        }
    }
}
