/*
 * Walks the five steps of the Market Analysis card on the screen, checks what the server plan
 * holds after Sync, and then reopens each card after a fresh sign-in to see the saved answers
 * again. Each card opens only once the ones before it are done, so Account seeds the earlier cards
 * through the API before a test turns to its own card with OpenCard. Start taps a card's button
 * and polls the screen until the page's own text appears, because those pages fill themselves
 * after showing. Factors holds the eight buying-factor codes; each one shows on screen as its code
 * capitalized, with spaces for underscores.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Xunit;

namespace EvteVan.Tests
{
    // The Market Analysis card, from the business-plan overview: its five cards unlock in order.
    public class MarketAnalysisTests : PhoneTest
    {
        public MarketAnalysisTests(ServerFixture server) : base(server)
        {
        }

        /// <summary>
        /// The eight codes in the order Account ranks them; the preferences test picks the same
        /// eight by label.
        /// </summary>
        static readonly string[] Factors = { "friendly_staff", "expert_advice", "variety", "uniqueness", "high_quality", "safe_area", "close_to_home", "easy_parking" };

        // An account whose first cards are done, saved through the API as the app uploads them.
        static string Account(int cardsDone)
        {
            // Seeded the way the app uploads. Market analysis is always saved; customers are saved
            // from cardsDone 2, with buying factors from 3; competitors are saved from 4. For
            // example, Account(2) saves market and customers without buying factors.
            var email = NewAccount();
            var plan = ServerPlan(email);
            void Save<T>(T data, BpSection section) => Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(plan.StudentId, data, section)));
            var market = plan.MarketAnalysis;
            (market.IndustryCode, market.SegmentCode) = ("retail", "home_goods");
            // The chained assignment sets every rating to 1.
            market.Growth = market.MarketAge = market.Regulations = market.Volatility = market.Competitors = 1;
            Save(market, BpSection.MarketAnalysis);
            // Ages 20 to 40 are what the competitor questions later quote.
            var customers = plan.CustomerAnalysis;
            (customers.LowerAge, customers.UpperAge, customers.PercentWalk) = (20, 40, 100);
            // Buying factors are ranked 1 to 8 in Factors order.
            if (cardsDone > 2)
                customers.BuyingFactors = Factors.Select((code, i) => new CustomerPreference { ValueCode = code, Rank = i + 1 }).ToList();
            if (cardsDone > 1)
                Save(customers, BpSection.CustomerAnalysis);
            // Competitors are named from their ids whether or not they get saved.
            plan.CompetitiveAnalysis.Competitors.ForEach(c => c.Name = "Rival " + c.Id);
            if (cardsDone > 3)
                Save(plan.CompetitiveAnalysis, BpSection.CompetitiveAnalysis);
            return email;
        }

        // Sign-in with a fresh install, then the Market Analysis card turned to the given card.
        void OpenCard(string email, int card)
        {
            SignIn(email);
            Menu("Business Plan");
            Tap("Market Analysis");
            // Cards after the first are reached by tapping their "n of 5" labels in turn; card 1
            // needs no tap.
            for (int i = 2; i <= card; i++)
                Tap($"{i} of 5");
        }

        // The card's button; its page fills itself after it shows, so the screen is read until that shows.
        void Start(int button, string shown)
        {
            // The tap goes to a screen line number.
            Do($"tap {button}");
            // Reads the screen at most 50 more times, stopping as soon as the expected text shows.
            for (int i = 0; i < 50 && !Screen.Contains(shown); i++)
                Do("screen");
        }

        // The card's own button, under its description.
        int ButtonOf(string description) => Line(description) + 1;

        /// <summary>
        /// The tick is the text on the line right after the card's label, so a card counts as done
        /// only when ✓ follows it.
        /// </summary>
        void Ticked(string card) => Assert.Matches($@"{card}\n\s+\d+\. text: ✓", Screen);

        void Refused(string message, string ok = "Ok")
        {
            // Checks the error alert's title and message together, then dismisses it with the
            // given button: Ok, unless the page uses OK.
            Assert.Contains($"-- alert: {AppResources.TextError} --\n{message}", Screen);
            Answer(ok);
        }

        [Fact]
        public void MarketAnalysisNeedsAChoiceAtEachStepThenIsSyncedAndShownAgain()
        {
            var email = NewAccount();
            OpenCard(email, 1);
            Start(Line("START"), "Retail");
            Tap("NEXT");
            // NEXT with no industry chosen is refused.
            Refused(AppResources.MarketAnalysisSelectIndustry);
            Tap("Retail");
            Tap("NEXT");
            Tap("Home goods");
            // The first Next moves past the segment; Next again without a growth answer is
            // refused.
            Tap("button: Next");
            Tap("button: Next");
            Refused(AppResources.MarketAnalysisSelectGrowth);
            // "row:" taps the first line showing a row. The five answers come back in order as
            // Growth 2, MarketAge 2, Regulations 1, Volatility 3 and Competitors 3.
            foreach (var answer in new[] { "Growing slowly", "5 to 20 years", "row:", "Stable", "Not many" })
            {
                Tap(answer);
                Tap("button: Next");
            }
            Assert.Contains("label: Slow growth", Screen);
            Tap("Done");
            Ticked("1 of 5");
            // Finishing card 1 turns the next card's button to START, which is how the next card
            // unlocks.
            Assert.Contains($"{ButtonOf("Describe your typical customer")}. button: START", Screen);
            // Sync pushes the local plan before the server copy is read.
            Sync();
            var market = ServerPlan(email).MarketAnalysis;
            Assert.Equal(("retail", "home_goods", 2, 2, 1, 3, 3), (market.IndustryCode, market.SegmentCode, market.Growth, market.MarketAge, market.Regulations, market.Volatility, market.Competitors));

            OpenCard(email, 1);
            // Reopened, the card offers EDIT and shows the chosen segment in its overview.
            Start(Line("EDIT"), "Overview");
            Assert.Contains("label: Home goods", Screen);
        }

        [Fact]
        public void CustomerAnalysisNamesThreeSampleCustomersButNoEmptyName()
        {
            var email = Account(1);
            OpenCard(email, 2);
            Start(Line("START"), "Customer age");
            Tap("18");
            // After 18 is tapped, ages 25 and 45 are typed into the lines under their labels and
            // end up stored.
            Do($"type {Line("Youngest age") + 1} 25");
            Do($"type {Line("Oldest age") + 1} 45");
            Tap("SAVE");
            Tap("NEXT");
            Tap("custom range");
            Do($"type {Line("Lowest income") + 1} 30000");
            Do($"type {Line("Highest income") + 1} 50000");
            Tap("SAVE");
            // Month is stored as frequency 2.
            Tap("Month");
            // Each Next opens the next question, which these picks answer in turn.
            foreach (var picks in new[] { new[] { "High school" }, new[] { "Not important" }, new[] { "Sports", "Music" } })
            {
                Tap("button: Next");
                foreach (var pick in picks)
                    Tap(pick);
            }
            // Gender, then locations: half and half of the first two, 5% a tap.
            for (int step = 0; step < 2; step++)
            {
                Tap("button: Next");
                // Trace of the taps: i from 0 to 9 hits plus and i from 10 to 19 hits plus + 2, so
                // each of the first two options gets ten taps, 50 percent at 5 percent a tap.
                int plus = Line("＋");
                for (int i = 0; i < 20; i++)
                    Do($"tap {plus + i / 10 * 2}");
            }
            Tap("button: Next");
            // The first profile is rejected and the second accepted, but SAVE without a name is
            // refused.
            Tap("Something is not right");
            Tap("This sounds right");
            Tap("SAVE");
            Refused(AppResources.EmptyCustomerNameError, "OK");
            // Each accepted profile is named and saved, three in all.
            foreach (var name in new[] { "Anna", "Ben", "Cleo" })
            {
                Tap("This sounds right");
                Do($"type {Line("Give your sample") + 1} {name}");
                Tap("SAVE");
            }
            Assert.Contains("label: Cleo", Screen);
            Tap("Done");
            Ticked("2 of 5");
            Sync();
            var customers = ServerPlan(email).CustomerAnalysis;
            Assert.Equal((25, 45, 30000d, 50000d, 2), (customers.LowerAge, customers.UpperAge, customers.LowerSalary, customers.UpperSalary, customers.Frequency));
            // The gender split and the walk and short-drive split both come out at 50 each.
            Assert.Equal((50d, 50d, 50d, 50d), (customers.PercentMale, customers.PercentFemale, customers.PercentWalk, customers.PercentShortDrive));
            Assert.Equal(new[] { "high_school" }, customers.Educations.Select(e => e.Code));
            Assert.Equal(new[] { "music", "sports" }, customers.Interests.Select(i => i.Code).OrderBy(c => c));
            Assert.True(customers.IsOccupationImportant);
            Assert.Equal(new[] { "Anna", "Ben", "Cleo" }, customers.SampleCustomers.Select(s => s.Name));
            // Sample customers get ages inside the chosen 25 to 45 range.
            Assert.All(customers.SampleCustomers, s => Assert.InRange(s.Age, 25, 45));

            OpenCard(email, 2);
            Start(ButtonOf("Describe your typical customer"), "Anna");
            // Splitting on "per month" gives one more piece than there are matches, so the text
            // must appear three times.
            Assert.Equal(3, Screen.Split("per month").Length - 1);
        }

        [Fact]
        public void CustomerPreferencesTakeExactlyEightPicksThenRankThemAndKeepTheRanksWhenReopened()
        {
            var email = Account(2);
            OpenCard(email, 3);
            Start(ButtonOf("Find out what your customers care about"), "Friendly staff");
            Tap("NEXT");
            // NEXT with no picks is refused.
            Refused(AppResources.TextSelect8Items);
            foreach (var pick in new[] { "Friendly staff", "Expert advice", "Variety", "Uniqueness", "High quality", "Safe area", "Close to home" })
                Tap(pick);
            // After seven picks the page asks for one more and hides NEXT.
            Assert.Contains("Choose 1 more", Screen);
            Assert.DoesNotContain("NEXT", Screen);

            Tap("Easy parking");
            // In each comparison the tapped option sits two lines under the question, so the
            // second of the pair is chosen; the loop ends when no question is left.
            Tap("NEXT");
            // The second of each pair wins.
            while (Screen.Contains("Which is more important"))
                Do($"tap {Line("Which is more important") + 2}");
            Tap("Done");
            Ticked("3 of 5");
            Sync();
            var ranked = ServerPlan(email).CustomerAnalysis.BuyingFactors.OrderBy(b => b.Rank).Select(b => b.ValueCode).ToList();
            // Whatever the order, the ranked set must be exactly the eight factors.
            Assert.Equal(Factors.OrderBy(c => c), ranked.OrderBy(c => c));

            // Reopened after a fresh sign-in they are listed in rank order, and saved again the ranks stay.
            OpenCard(email, 3);
            Start(ButtonOf("Find out what your customers care about"), "Overview");
            // Each code is turned into its label, for example close_to_home into Close to home,
            // and ordered by its screen line; equality with ranked means the list shows in rank
            // order.
            Assert.Equal(ranked, ranked.OrderBy(code => Line(char.ToUpper(code[0]) + code.Substring(1).Replace('_', ' '))));
            Tap("Done");
            Sync();
            // Saving again without changes keeps the same ranks.
            Assert.Equal(ranked, ServerPlan(email).CustomerAnalysis.BuyingFactors.OrderBy(b => b.Rank).Select(b => b.ValueCode));
        }

        [Fact]
        public void CompetitiveAnalysisNeedsThreeNamesThenAsksTwentyOneQuestions()
        {
            var email = Account(3);
            OpenCard(email, 4);
            Start(ButtonOf("Compare your customers"), "Competitor A");
            Type("Competitor A", "Acme");
            // Competitor B is left empty to draw its refusal.
            Type("Competitor C", "Corner Shop");
            Tap("NEXT");
            Refused(AppResources.CompetitorAnalysisEnterCompetitor2);
            Type("Competitor B", "Bolt");
            Tap("NEXT");
            // The first question quotes the ages 20 to 40 seeded by Account. With seven questions
            // per competitor there are 21, and the age questions are answered No at i 0, 7 and 14.
            Assert.Contains("Are Acme's customers also between 20 and 40 years old?", Screen);
            // No to each one's age question, yes to the rest.
            for (int i = 0; i < 21; i++)
                Tap(i % 7 == 0 ? "button: No" : "button: Yes");
            Tap("Done");
            Ticked("4 of 5");
            Sync();
            var competitors = ServerPlan(email).CompetitiveAnalysis.Competitors;
            Assert.Equal(new[] { "Acme", "Bolt", "Corner Shop" }, competitors.Select(c => c.Name));
            // For each competitor, only the age match is false.
            Assert.All(competitors, c => Assert.Equal((false, true, true), (c.SellSameTargetAge, c.SellSameTargetGender, c.SellSameLocation)));

            OpenCard(email, 4);
            Start(ButtonOf("Compare your customers"), "Corner Shop");
            // Reopened, the card shows the names again.
            Assert.Contains("label: Bolt", Screen);
        }

        [Fact]
        public void CompetitorFocusTakesExactlyFivePicksForEachCompetitor()
        {
            var email = Account(4);
            OpenCard(email, 5);
            Start(ButtonOf("See where each competitor is strongest"), "Friendly staff");
            var picks = new[] { new[] { "Friendly staff", "Expert advice", "Variety", "Uniqueness", "High quality" },
                new[] { "Variety", "High quality", "Safe area", "Close to home", "Easy parking" },
                new[] { "Friendly staff", "Uniqueness", "Safe area", "Close to home", "Easy parking" } };
            for (int step = 0; step < 3; step++)
            {
                foreach (var pick in picks[step])
                {
                    // Before the fifth pick for the first competitor, NEXT is tried with only four
                    // picks and refused.
                    if (step == 0 && pick == "High quality")
                    {
                        Tap("NEXT");
                        Refused(AppResources.TextSelect5Items);
                    }
                    Tap(pick);
                }
                // The first competitor's step has a NEXT button; the later ones have a Next
                // button.
                Tap(step == 0 ? "NEXT" : "button: Next");
            }
            Assert.Contains("Competitor Focus Overview", Screen);
            Tap("Done");
            Ticked("5 of 5");
            Sync();
            var competitors = ServerPlan(email).CompetitiveAnalysis.Competitors;
            // Each label becomes its code in lower case with underscores, for example High quality
            // as high_quality, and must equal that competitor's selected attributes.
            for (int i = 0; i < 3; i++)
                Assert.Equal(picks[i].Select(p => p.ToLower().Replace(' ', '_')).OrderBy(c => c), competitors[i].Attributes.Where(a => a.Selected == true).Select(a => a.ValueCode).OrderBy(c => c));

            OpenCard(email, 5);
            // The card stays ticked after a fresh sign-in.
            Ticked("5 of 5");
            Start(ButtonOf("See where each competitor is strongest"), "Competitor Focus Overview");
            Assert.Contains("label: Easy parking", Screen);
        }
    }
}
