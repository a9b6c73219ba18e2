/*
 * Drives the funding, resources and checklist-question pages through the app's menu by typing and
 * tapping on the rendered screen. It then checks both what shows and what the server stored in its
 * tables. Each test signs in a new account, so rows filtered by StudentId belong to that test
 * alone. On the funding and resources pages, OpenWithZip must come first because those pages ask
 * for a ZIP before they list anything; the lists and filters then follow that ZIP. Filter fields
 * are opened through the line under their title on the screen.
 */
using System;
using System.Linq;
using System.Net.Http;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using Xunit;

namespace EvteVan.Tests
{
    // Funding and resources (browse, filter, details, connect by email) and the checklist questions,
    // from the menu on the Android stand-in against the server stand-in.
    public class FundingQuestionsTests : PhoneTest
    {
        public FundingQuestionsTests(ServerFixture server) : base(server)
        {
        }

        // A new owner opens a menu entry of funding or resources and gives the ZIP it asks for first.
        string OpenWithZip(string entry, string zip)
        {
            // A new account per call keeps each test's server rows apart.
            SignIn(NewAccount());
            Menu(entry);
            // The ZIP editor appears first on these pages; SAVE stores the ZIP and shows the list.
            Type("editor \"ZIP code\"", zip);
            return Tap("SAVE");
        }

        // Opens the filter field under its title.
        string Field(string title) => Do($"tap {Line(title) + 1}");

        /// <summary>
        /// The signed-in student's id from secure storage, used to pick this test's rows out of the
        /// server's shared tables.
        /// </summary>
        int StudentId => SecureStorageService.Instance.Profile.Id;

        [Fact]
        public void BrowsingListsTheLendersAndResourcesOfTheZip()
        {
            OpenWithZip("Funding", "94612");
            // ZIP 94612 lists both of these lenders.
            Assert.Contains("Bay Community Fund", Screen);
            Assert.Contains("Neighborhood Microloans", Screen);

            // Resources reuse the saved ZIP: an Oakland resource shows, and Mission Small Business
            // Center, which the 94110 test lists, does not.
            Menu("Resources");
            Assert.Contains("Oakland Legal Clinic", Screen);
            Assert.DoesNotContain("Mission Small Business Center", Screen);
        }

        [Fact]
        public void FiltersNarrowAndClearTheListAndAChangedZipIsSaved()
        {
            OpenWithZip("Resources", "94110");
            Assert.Contains("SoMa Bookkeeping Workshop", Screen);

            Tap("FILTERS");
            // This field is only opened to see its options, then left with back without a choice.
            Field(AppResources.ResQuestionDoAnyFollowingApplyToYou);
            Assert.Contains("Native American", Screen);
            Do("back");
            Field("What kind of help");
            // Choosing Business planning keeps Mission Small Business Center and drops SoMa
            // Bookkeeping Workshop.
            Tap("Business planning");
            Tap("SAVE");
            Tap("APPLY FILTERS");
            Assert.Contains("Mission Small Business Center", Screen);
            Assert.DoesNotContain("SoMa Bookkeeping Workshop", Screen);

            Tap("FILTERS");
            // Clearing and going back restores the unfiltered list.
            Tap("CLEAR FILTERS");
            Do("back");
            Assert.Contains("SoMa Bookkeeping Workshop", Screen);

            Tap("FILTERS");
            Field("ZIP code");
            // A ZIP typed in the filters replaces the saved one.
            Type("entry:", "10001");
            Tap("SAVE");
            Tap("APPLY FILTERS");
            Tap("FILTERS");
            // Clearing filters afterwards leaves ZIP 10001 in place, so the list shows the
            // no-results label and no rows.
            Tap("CLEAR FILTERS");
            Tap("APPLY FILTERS");
            Assert.Contains(AppResources.TextThirdLabelResources, Screen);
            Assert.DoesNotContain("row:", Screen);
            // The new ZIP is kept both in the local app settings and in the student's row on the
            // server.
            Assert.Equal("10001", LocalDbHelper.Instance.GetCurrentUserAppSettings().GetAwaiter().GetResult().LocationCode);
            Assert.Equal("10001", (string)Server.Store.Find("students", StudentId)["zip_code"]);
        }

        [Fact]
        public void BusinessAgeMustBeAPastMonthAndLenderFiltersApply()
        {
            OpenWithZip("Funding", "94103");
            Tap("FILTERS");
            Field("Business age");
            // Both values are refused: month 13 does not exist and next month is in the future, so
            // SAVE stays disabled and the invalid-date message shows.
            foreach (var wrong in new[] { "13/2020", DateTime.Now.AddMonths(1).ToString("MM/yyyy") }) {
                Type("mm/yyyy", wrong);
                Assert.Contains("SAVE (disabled)", Screen);
                Assert.Contains(AppResources.InvalidDate, Screen);
            }
            // June 2020 is a past month, so SAVE is enabled.
            Type("mm/yyyy", "06/2020");
            Assert.DoesNotContain("(disabled)", Screen);
            Tap("SAVE");

            Field("Business plan");
            // Answering No to having a business plan keeps Neighborhood Microloans and drops Main
            // Street Bank.
            Tap("label: No");
            Tap("SAVE");
            Tap("APPLY FILTERS");
            Assert.Contains("Neighborhood Microloans", Screen);
            Assert.DoesNotContain("Main Street Bank", Screen);
        }

        [Fact]
        public void FinishingALenderAndAResourceRecordsEachAsItself()
        {
            OpenWithZip("Funding", "94103");
            Tap("Neighborhood Microloans");
            Tap("START");
            Tap("Next");
            Tap("Apply");
            // Apply opens the lender's site as an Android VIEW intent, which the screen records.
            Assert.Contains("opened: android.intent.action.VIEW https://lenders.example/neighborhood", Screen);
            Tap("CONTINUE");

            Menu("Resources");
            Tap("SoMa Bookkeeping Workshop");
            Tap("START");
            Tap("Next");
            // A resource has no Apply step; CONTINUE after Next finishes it.
            Tap("CONTINUE");

            // Each finish lands in its own table, once: the lender as id 1 in student_lenders and
            // the resource as id 3 in student_resources.
            var lenders = Server.Store.Table("student_lenders").Where(r => (int)r["student_id"] == StudentId);
            var resources = Server.Store.Table("student_resources").Where(r => (int)r["student_id"] == StudentId);
            Assert.Equal(new[] { 1 }, lenders.Select(r => (int)r["lender_id"]));
            Assert.Equal(new[] { 3 }, resources.Select(r => (int)r["resource_id"]));
        }

        [Fact]
        public void ConnectingByEmailSendsTheProfileOnce()
        {
            OpenWithZip("Funding", "94103");
            Tap("Neighborhood Microloans");
            Tap("START");
            Tap("Next");
            Tap("CONNECT BY EMAIL");
            Field("Name");
            // The name is filled in through the entry under its title before SEND.
            Type("entry:", "Ana Owner");
            Tap("SEND");
            Assert.Contains($"-- alert: {AppResources.ConfirmatioMessageTitle} --", Screen);

            Answer(AppResources.ActionOk);
            // A second attempt shows the already-connected message instead of sending again.
            Tap("CONNECT BY EMAIL");
            Assert.Contains(AppResources.AlreadyConnectedTrue, Screen);
            // Exactly one connection row exists for this student; it is of type lender and holds
            // the typed name in its profile.
            var sent = Assert.Single(Server.Store.Table("connections"), r => (int)r["student_id"] == StudentId);
            Assert.Equal("lender", (string)sent["target_type"]);
            Assert.Equal("Ana Owner", (string)sent["profile"]["name"]);
        }

        [Fact]
        public void TickingAQuestionSavesTheAnswerAndMovesItToTheAllSegment()
        {
            string email = NewAccount();
            SignIn(email);
            Menu("Questions");
            // Ticks the first unchecked box on the screen; the tick then sits on the line under
            // the bank-account question.
            Do($"tap {Line("check: [ ]")}");
            Assert.Equal(Line("bank account") + 1, Line("check: [x]"));

            // The info image opens the question's explanation as an alert titled Business banking.
            Tap("image: questionInfo");
            Assert.Contains("-- alert: Business banking --", Screen);
            Do("back");

            // The ticked question shows in All and has left To do.
            Tap("All");
            Assert.Equal(Line("bank account") + 1, Line("check: [x]"));
            Tap("To do");
            Assert.DoesNotContain("bank account", Screen);
            var answer = Assert.Single(Server.Store.Table("answers"), r => (int)r["student_id"] == StudentId);
            // The server keeps the answer as the text true for question version 11.
            Assert.Equal(11, (int)answer["question_version_id"]);
            Assert.Equal("true", (string)answer["answer_name"]);

            // Signing in again reloads the answers, so the tick comes back from the server.
            SignIn(email);
            Menu("Questions");
            Tap("All");
            Assert.Equal(Line("bank account") + 1, Line("check: [x]"));

            // The server no longer takes the session: its message shows and the page stays.
            Menu("Overview");
            // The session is ended through the server's sign-out endpoint with the current token,
            // outside the app.
            new HttpClient().DeleteAsync(Server.BaseUrl + "users/sign_out.json?auth_token=" + Http.AuthToken).GetAwaiter().GetResult();
            Menu("Questions");
            Assert.Contains("log in with your password", Screen);
            Answer(AppResources.ActionOk);
            // After OK and back, the app is on the overview page it came from.
            Do("back");
            Assert.StartsWith("== (JalralioOverviewPage) ==", Screen);
        }
    }
}
