/*
 * Tests the business-plan overview and the six-page Vision, Mission and Values card by touch, from
 * the carousel through each page's steps. Account seeds a new server account with its first
 * sections already saved through the API, and OpenCard signs in on a fresh install and turns the
 * carousel to one card. Most facts then sync with the cloud icon, read the plan back from the
 * server, and open the card again after a new install to see it load from there. A fact on card n
 * mostly seeds the n−1 sections before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Xunit;

namespace EvteVan.Tests
{
    // The business-plan overview and the Vision, Mission and Values card: each card's page from the
    // carousel, saved locally, synced with the cloud icon, and loaded back by a fresh sign-in.
    public class VisionMissionValuesTests : PhoneTest
    {
        public VisionMissionValuesTests(ServerFixture server) : base(server)
        {
        }

        // An account whose first cards are done on the server, saved through the API as the app saves them.
        static string Account(int cards)
        {
            // Each call makes a new account, so facts never share server data.
            var email = NewAccount();
            var student = Api(() => JalralioAuth.LoginAsync(email, "Secret123"));
            // Later API calls from the test go out with this account's token.
            Http.AuthToken = student.AutenticationToken;
            var plan = Api(() => JalralioBusinessPlan.GetBusinessPlan(student.Id, student.CompanyId));
            (plan.CompanyInfo.Name, plan.CompanyInfo.Description, plan.CompanyInfo.LegalEntity, plan.CompanyInfo.GrowthStage) = ("Acme Bakes", "We bake bread.", "llc", "start_up");
            plan.Vision.SelectedVision = "Fresh food daily";
            plan.Mission.CompanyMission = "We bake for our town";
            // The personal values as ranked, then shared as the first two.
            var codes = new[] { "family", "health", "honesty", "ambition", "innovation" };
            // The personal values are ranked 1 to 5 in the order of codes, and none is chosen as a
            // company value.
            var values = codes.Select((code, i) => new Values { ValueCode = code, PersonalRank = i + 1, CompanyRank = -1 }).ToList();
            // Only the first two are shared: family gets company rank 1, health gets 2, and the
            // other three keep −1 and are not selected.
            var shared = codes.Select((code, i) => new Values { ValueCode = code, PersonalRank = i + 1, CompanyRank = i < 2 ? i + 1 : -1, SelectedAsCompanyValue = i < 2 }).ToList();
            // The saves run in card order, so Take(cards) saves the first sections; for example,
            // Account(3) saves company info, personal values and vision.
            var saves = new List<Func<Task<bool>>>
            {
                () => JalralioBusinessPlan.UpdateSection(student.Id, plan.CompanyInfo, BpSection.CompanyInfo),
                () => JalralioBusinessPlan.UpdateSection(student.Id, values, BpSection.PersonalValues),
                () => JalralioBusinessPlan.UpdateSection(student.Id, plan.Vision, BpSection.Vision),
                () => JalralioBusinessPlan.UpdateSection(student.Id, plan.Mission, BpSection.Mission),
                () => JalralioBusinessPlan.UpdateSection(student.Id, shared, BpSection.CompanyValues),
            };
            foreach (var save in saves.Take(cards))
                Assert.True(Api(save));
            return email;
        }

        // Signs in on a fresh install and opens card n of the carousel; each card on the way is turned to by a
        // touch, which opens it, and closed again.
        void OpenCard(string email, int n)
        {
            SignIn(email);
            Menu("Business Plan");
            // The leading "1. " picks the carousel entry and not another line holding the same
            // title.
            Tap("1. Vision, Mission and Values");
            for (int i = 1; i <= n; i++)
            {
                // Turning to a card opens its page, so every card after the first needs a back
                // before the next touch.
                if (i > 1)
                    Do("back");
                Do($"tap {Line($"{i} of 6") - 1}");
            }
        }

        // Answers the pairwise questions by the order given, most important first.
        void Rank(params string[] order)
        {
            // Each pairwise question shows two value buttons, and a new question follows each
            // answer until the ranked list replaces them.
            while (Screen.Contains("more important"))
            {
                var buttons = Regex.Matches(Screen, @"^\d+\. button: (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).Take(2).ToList();
                // The button whose value comes earlier in order wins; a value not in order gets
                // index −1 and would be picked first.
                Tap("button: " + buttons.OrderBy(b => Array.IndexOf(order, b)).First());
            }
        }

        // The ranked overview lists these values, in this order.
        void Listed(params string[] values) =>
            Assert.Matches(string.Join(@"\n.*", values.Select((v, i) => $@"text: {i + 1}\. {v}")), Screen);

        // Done on the last step, back to the overview, and the cloud icon's sync.
        void DoneAndSync()
        {
            // Done is tapped on the last step before Sync goes back to the overview.
            Tap("Done");
            Sync();
        }

        [Fact]
        public void OverviewShowsProgressLocksAndSendButton()
        {
            // This account, seeded with two sections, is made first and signed into in the second
            // half.
            var started = Account(2);
            SignIn(NewAccount());
            Menu("Business Plan");
            // A new account shows 0% on all seven section labels.
            Assert.Equal(7, Regex.Matches(Screen, @"label: 0%").Count);
            Assert.Contains("button: SEND BUSINESS PLAN (disabled)", Screen);
            // Products and Services and Business Finance are locked for a new account, so tapping
            // them only shows an alert.
            Tap("4. Products and Services");
            Assert.Contains(AppResources.ProductsAndServicesLockMessage, Screen);
            Answer("Ok");
            Tap("7. Business Finance");
            Assert.Contains(AppResources.BusinessFinanceLockMessage, Screen);
            Answer("Ok");

            SignIn(started);
            Menu("Business Plan");
            // Two of the card's six pages done: 2/6 = 33.3, shown as 33.
            Assert.Contains("label: 33%", Screen);
            // With progress made, the send button is enabled and opens its page.
            Tap("SEND BUSINESS PLAN");
            Assert.StartsWith("== " + AppResources.OverviewSendBusinessPlan + " ==", Screen);
        }

        // The four steps of Your business, up to its summary.
        void YourBusiness(string name)
        {
            Type("Business name", name);
            Tap("NEXT");
            Type("Describe what", "We bake bread.");
            Tap("Next");
            Tap("Limited liability company");
            Tap("Next");
            Tap("Start-up");
            Tap("Next");
        }

        [Fact]
        public void YourBusinessSavesTheCompanyInfo()
        {
            var email = NewAccount();
            OpenCard(email, 1);
            YourBusiness("Acme Bakes");
            // The summary shows the full legal-entity label for the stored "llc".
            Assert.Contains("label: Limited liability company (LLC)", Screen);
            Tap("Done");
            Assert.Contains("button: EDIT", Screen);
            Assert.Contains("button: START", Screen);
            Do("back");
            // One page of six: 1/6 = 16.67, shown as 16, so the percentage is cut down rather than
            // rounded.
            Assert.Contains("label: 16%", Screen);
            Sync();

            // ServerPlan signs the account in through the API, so the test reads what the server
            // stored and not the app's copy.
            var company = ServerPlan(email).CompanyInfo;
            Assert.Equal(("Acme Bakes", "We bake bread.", "llc", "start_up"), (company.Name, company.Description, company.LegalEntity, company.GrowthStage));
            // OpenCard installs afresh, so the description shown can only come from the server.
            OpenCard(email, 1);
            Assert.Contains("label: We bake bread.", Screen);
        }

        // With no tap on the cloud icon, the upload listener sends the saved section within its delay.
        [Fact]
        public void ASavedSectionReachesTheServerByItself()
        {
            OpenCard(NewAccount(), 1);
            YourBusiness("Lantern Books");
            Tap("Done");
            // Each screen command lets the phone's loop run, so the listener's delay can pass; the
            // poll stops after 100 screens or once the name arrives.
            for (int i = 0; i < 100 && ServerPlan().CompanyInfo.Name != "Lantern Books"; i++)
                Do("screen");
            Assert.Equal("Lantern Books", ServerPlan().CompanyInfo.Name);
        }

        [Fact]
        public void YourBusinessNeedsANameAndALegalEntity()
        {
            OpenCard(NewAccount(), 1);
            // An empty business name blocks the first step with an alert.
            Tap("NEXT");
            Assert.Contains(AppResources.YourBusinessNameNecessary, Screen);
            Answer("Ok");
            Type("Business name", "Acme Bakes");
            Tap("NEXT");
            Type("Describe what", "We bake bread.");
            Tap("Next");
            // Next without a legal entity keeps the step and shows a prompt with the business name
            // in it.
            Tap("Next");
            Assert.Contains(AppResources.MisionVisionValueYourBusinessSelectLegalEntity, Screen);
            Assert.Contains("legal structure of Acme Bakes", Screen);
        }

        [Fact]
        public void PersonalValuesSavesFiveRankedValues()
        {
            var email = Account(1);
            OpenCard(email, 2);
            // The tap order differs from the ranking below, so selection alone must not set the
            // ranks.
            foreach (var value in new[] { "Ambition", "Family", "Honesty", "Innovation", "Health" })
                Tap(value);
            Tap("NEXT");
            Rank("Family", "Health", "Honesty", "Ambition", "Innovation");
            Listed("Family", "Health", "Honesty", "Ambition", "Innovation");
            DoneAndSync();

            // Ordered by PersonalRank, the codes must follow the ranking answers, not the tap
            // order.
            var values = ServerPlan(email).Values.OrderBy(v => v.PersonalRank).Select(v => v.ValueCode);
            Assert.Equal(new[] { "family", "health", "honesty", "ambition", "innovation" }, values);
            OpenCard(email, 2);
            Listed("Family", "Health", "Honesty", "Ambition", "Innovation");
        }

        [Fact]
        public void PersonalValuesNeedExactlyFive()
        {
            OpenCard(Account(1), 2);
            foreach (var value in new[] { "Ambition", "Family", "Honesty", "Innovation" })
                Tap(value);
            // With four of five chosen, the page asks for one more and hides NEXT.
            Assert.Contains("Choose 1 more", Screen);
            Assert.DoesNotContain("NEXT", Screen);

            // No button is offered, so the page's view model is asked to save directly, off the
            // main loop.
            var page = (PersonalValuesPage)App.ViewModel.MasterDetailPage.Detail.Navigation.NavigationStack.Last();
            Assert.Equal(AppResources.TextSelectNitems.Replace("[number]", "5"), Api(() => page.ViewModel.SaveCurrentQuestion()).ErrorMessage);
        }

        [Fact]
        public void VisionSavesTheChosenAnswer()
        {
            var email = Account(2);
            OpenCard(email, 3);
            // Three candidate visions are typed, then one is chosen by tapping its editor.
            Type("editor", "Good bread for all");
            Tap("NEXT");
            Type("editor", "Fresh food daily");
            Tap("Next");
            Type("editor", "Less waste");
            Tap("Next");
            Tap("editor: Fresh food daily");
            Tap("Next");
            Assert.Contains("editor: Fresh food daily", Screen);
            DoneAndSync();

            Assert.Equal("Fresh food daily", ServerPlan(email).Vision.SelectedVision);
            OpenCard(email, 3);
            Assert.Contains("editor: Fresh food daily", Screen);
        }

        [Fact]
        public void MissionSavesTheStatementAndNeedsText()
        {
            var email = Account(3);
            OpenCard(email, 4);
            // The seeded vision is shown as the mission step's prompt.
            Assert.Contains("Your vision: Fresh food daily", Screen);
            Tap("NEXT");
            // An empty mission is refused with a message carrying the seeded company name.
            Assert.Contains(AppResources.TextEnterWhatYourBusinessStandsFor.Replace("[company name]", "Acme Bakes"), Screen);
            Answer("Ok");
            Type("Write your mission here.", "We bake for our town");
            Tap("NEXT");
            DoneAndSync();

            Assert.Equal("We bake for our town", ServerPlan(email).Mission.CompanyMission);
            OpenCard(email, 4);
            Assert.Contains("editor: We bake for our town", Screen);
        }

        [Fact]
        public void SharedValuesSavesOnlyTheValuesShared()
        {
            var email = Account(4);
            OpenCard(email, 5);
            Assert.Contains("label: Mission We bake for our town", Screen);
            // The questions come in the seeded rank order, so the Yes answers share health,
            // honesty and innovation.
            foreach (var answer in new[] { "No", "Yes", "Yes", "No", "Yes" })
                Tap(answer);
            Rank("Innovation", "Honesty", "Health");
            Listed("Innovation", "Honesty", "Health");
            DoneAndSync();

            // Read in CompanyRank order, the shared values must follow the ranking answers.
            var shared = ServerPlan(email).SharedValues.OrderBy(v => v.CompanyRank).Select(v => v.ValueCode);
            Assert.Equal(new[] { "innovation", "honesty", "health" }, shared);
            OpenCard(email, 5);
            Listed("Innovation", "Honesty", "Health");
        }

        [Fact]
        public void OverviewShowsWhatTheStepsSaved()
        {
            OpenCard(Account(5), 6);
            Assert.Contains("label: Vision Fresh food daily", Screen);
            Assert.Contains("label: Mission We bake for our town", Screen);
            // Of the seeded values, only family and health were shared, so only they are listed.
            Assert.Contains("label: Shared Values • Family • Health", Screen);
            Do("back");
            Assert.Equal(2, Regex.Matches(Screen, "text: ✓").Count);
            Do("back");
            // With all five sections seeded, the business-plan overview reads 100%.
            Assert.Contains("label: 100%", Screen);
        }

        [Fact]
        public void RedoRestartsACompletedSection()
        {
            var email = Account(4);
            OpenCard(email, 4);
            // Redo asks for confirmation first, and Yes restarts the mission step with the company
            // name in its question.
            Tap("toolbar: REDO");
            Assert.Contains(AppResources.TextRedoActivityQuestion, Screen);
            Answer("Yes");
            Assert.Contains("What does Acme Bakes do, and for whom?", Screen);
            Type("Write your mission here.", "We bake for the whole county");
            Tap("Next");
            DoneAndSync();

            // The new statement replaces the seeded one on the server.
            Assert.Equal("We bake for the whole county", ServerPlan(email).Mission.CompanyMission);
        }
    }
}
