/*
 * Tests the Products & Services and Marketing Strategy cards end to end. Most tests first build
 * the account's earlier plan sections through the API with MarketAnalysedAccount and use its
 * callback to add their own sections. They then sign in on a fresh install, open the card from the
 * business-plan overview and drive its pages by tapping printed screen lines. Sync then uploads
 * what the user did. ServerPlan or ServerChannels read back what the server stored, and several
 * tests sign in again to check that the card reloads the same state. Save fails the test during
 * setup if the server refuses any section update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Localization;
using Xunit;

namespace EvteVan.Tests
{
    // The Products & Services card and the Marketing Strategy card, from the business-plan overview.
    public class ProductsMarketingTests : PhoneTest
    {
        /// <summary>
        /// Gets the shared server fixture of the "server" collection; the base constructor points
        /// the app's data directory at the per-process temp folder.
        /// </summary>
        public ProductsMarketingTests(ServerFixture server) : base(server)
        {
        }

        // An account whose market analysis is complete, saved through the API as the app saves it;
        // then the caller's own earlier sections.
        internal static string MarketAnalysedAccount(Action<Student, BusinessPlan> more = null)
        {
            var email = NewAccount();
            // The login token goes on the shared Http client, so the plan read and the section
            // saves below are made as this account.
            var student = Api(() => JalralioAuth.LoginAsync(email, "Secret123"));
            Http.AuthToken = student.AutenticationToken;
            var plan = Api(() => JalralioBusinessPlan.GetBusinessPlan(student.Id, student.CompanyId));
            var market = plan.MarketAnalysis;
            (market.IndustryCode, market.SegmentCode) = ("retail", "food");
            // A chained assignment runs right to left, so all five market ratings end up as 1.
            market.Growth = market.MarketAge = market.Regulations = market.Volatility = market.Competitors = 1;
            plan.CustomerAnalysis.PercentWalk = 100;
            // Only the first three competitor slots are named, so the plan's competitor list must
            // already hold at least three entries or the indexer throws.
            for (int i = 0; i < 3; i++)
                plan.CompetitiveAnalysis.Competitors[i].Name = "Rival " + i;
            // Each section is saved under its own BpSection, in the order market, customers,
            // competitors.
            Save(student, market, BpSection.MarketAnalysis);
            Save(student, plan.CustomerAnalysis, BpSection.CustomerAnalysis);
            Save(student, plan.CompetitiveAnalysis, BpSection.CompetitiveAnalysis);
            // The callback receives the logged-in student and the same plan object filled above,
            // so a callback that changes CustomerAnalysis or CompetitiveAnalysis builds on these
            // values before it saves again.
            more?.Invoke(student, plan);
            return email;
        }

        /// <summary>
        /// A false result from UpdateSection fails the test here, at setup, instead of later as a
        /// mismatch on screen.
        /// </summary>
        static void Save<T>(Student student, T data, BpSection section) =>
            Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(student.Id, data, section)));

        // The card shows its tick.
        void Ticked(string card) => Assert.Matches($@"{card}\n\s+\d+\. text: ✓", Screen);

        // Sign-in with a fresh install, then the row's card carousel.
        void OpenRow(string email, string row)
        {
            // SignIn installs afresh, so files stored by an earlier start, the saved plan file
            // among them, are gone and the card shows the plan the server returns.
            SignIn(email);
            Menu("Business Plan");
            Tap(row);
        }

        // The product popup: name, category (a new one is typed after "Other"), price; then SAVE.
        void SaveProduct(string name, string category, string price)
        {
            // The name entry is found as the line right after its question label, so the popup
            // must keep the entry directly below that label.
            Do($"type {Line("What is it called?") + 1} {name}");
            if (category != null)
            {
                int picker = Line("What kind of product") + 1;
                // The regex reads each "index label" pair on the picker's line into a
                // label-to-index map; a line such as "3. picker [1 Bakery, 2 Other]" would give
                // Bakery→1 and Other→2.
                var options = Regex.Matches(Screen.Split('\n').First(l => l.Contains($"{picker}. picker")), @"(\d+) ([^,\]]+)").ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
                // A category that is not among the options falls back to "Other". options["Other"]
                // is evaluated even when the category exists, so the picker must always offer
                // Other or the lookup throws.
                Do($"pick {picker} {options.GetValueOrDefault(category, options["Other"])}");
                // Only after Other is picked is the new category typed, into the field that shows
                // the placeholder text.
                if (!options.ContainsKey(category))
                    Type("Product or service name", category);
            }
            // A null price leaves the price field empty; the refusal test relies on this to get
            // the missing-price alert.
            if (price != null)
                Type("0.00", price);
            Tap("SAVE");
        }

        [Fact]
        public void ProductsAreAddedEditedAndRemovedThenSyncedAndLoadedAgain()
        {
            var email = MarketAnalysedAccount();
            OpenRow(email, "Products and Services");
            Tap("START");
            Tap("button: +");
            // Two products go under Bakery and one under Drinks, so the list holds two categories.
            SaveProduct("Bread", "Bakery", "2.50");
            Tap("button: +");
            SaveProduct("Cake", "Bakery", "12");
            Tap("button: +");
            SaveProduct("Coffee", "Drinks", "3");
            Tap("Bakery");
            // The controls are found by their offset from the product's name line. The one three
            // lines below reopens the popup for editing, and the one two lines below (used for
            // Cake) asks Yes/No before removing.
            Do($"tap {Line("Bread") + 3}");
            Do($"type {Line("What is it called?") + 1} Rye bread");
            Type("0.00", "3.25");
            Tap("SAVE");
            Do($"tap {Line("Cake") + 2}");
            Answer("Yes");
            Assert.Contains("Rye bread", Screen);
            Assert.DoesNotContain("Cake", Screen);

            Tap("Done");
            Ticked("1 of 3");
            Sync();
            // Tuples compare element by element, so name, category, price and the "Item" unit must
            // all match. Sorting by price and reversing puts Rye bread (3.25) before Coffee (3);
            // 3d keeps the literal a double, like Price.
            var products = ServerPlan().Products.Select(p => (p.Name, p.CategoryName, p.Price, p.PricePer));
            Assert.Equal(new[] { ("Rye bread", "Bakery", 3.25, "Item"), ("Coffee", "Drinks", 3d, "Item") }, products.OrderBy(p => p.Price).Reverse());

            // A new sign-in reloads the plan, so the tappable Bakery label and the renamed product
            // must come back from the server copy.
            OpenRow(email, "Products and Services");
            Tap("EDIT");
            Assert.Contains("label: Bakery [tap]", Screen);
            Tap("Bakery");
            Assert.Contains("Rye bread", Screen);
        }

        [Fact]
        public void ProductPopupRefusesNoPriceNoCategoryAFourthCategoryAndAnEleventhProduct()
        {
            // Ten Bakery products plus one in Drinks and one in Cakes make three categories, and
            // Bakery already holds ten products.
            var products = Enumerable.Range(1, 10).Select(i => new Product { Name = "Loaf " + i, CategoryName = "Bakery", Price = i, PricePer = "Item" })
                .Append(new Product { Name = "Tea", CategoryName = "Drinks", Price = 2, PricePer = "Item" })
                .Append(new Product { Name = "Pie", CategoryName = "Cakes", Price = 5, PricePer = "Item" }).ToList();
            OpenRow(MarketAnalysedAccount((student, plan) => Save(student, products, BpSection.Products)), "Products and Services");
            Tap("EDIT");

            // Each attempt opens a new popup, expects the named alert, dismisses it and goes back,
            // so the next attempt starts from the list again.
            void Refused(string name, string category, string price, string message)
            {
                Tap("button: +");
                SaveProduct(name, category, price);
                Assert.Contains($"-- alert: {message} --", Screen);
                Answer("OK");
                Do("back");
            }
            // The checks run in this order: missing price, missing category, a fourth category
            // (Toys), then a complete product that would be Bakery's eleventh.
            Refused("Scone", "Drinks", null, AppResources.ProductsServicesPriceEmpty);
            Refused("Scone", null, "4", AppResources.ProductsServicesCategoryEmpty);
            Refused("Toy", "Toys", "4", AppResources.CategoriesMax3);
            Refused("Scone", "Bakery", "4", AppResources.ProductsMax10);
            // None of the refused Scones reached the list.
            Assert.DoesNotContain("Scone", Screen);
        }

        /// <summary>
        /// Three tests save this one product instance as the Products section before they open the
        /// later stages of the card.
        /// </summary>
        static readonly Product Bread = new Product { Name = "Bread", CategoryName = "Bakery", Price = 2, PricePer = "Item" };

        [Fact]
        public void ValuePropositionTakesExactlyFivePicksThenRanksThem()
        {
            var email = MarketAnalysedAccount((student, plan) => Save(student, new List<Product> { Bread }, BpSection.Products));
            OpenRow(email, "Products and Services");
            Tap("START");
            // After four picks the page asks for one more and hides NEXT, so exactly five picks
            // are needed to go on.
            foreach (var pick in new[] { "Low prices", "Delivery", "Freshness", "Friendly staff" })
                Tap(pick);
            Assert.Contains("Choose 1 more", Screen);
            Assert.DoesNotContain("NEXT", Screen);

            Tap("Variety");
            Tap("NEXT");
            // Each round always takes the option right below the question until the Overview label
            // appears. The resulting order depends on those choices, so the test only checks that
            // five codes were saved with ranks 1 to 5.
            while (!Screen.Contains("label: Overview"))
                Do($"tap {Line("Which do your customers value more?") + 1}");
            Assert.Matches(@"text: 1\. \w+", Screen);
            Tap("Done");
            Ticked("2 of 3");
            Sync();
            var ranked = ServerPlan().ValuesPropositions;
            Assert.Equal(new[] { "delivery", "freshness", "friendly_staff", "low_prices", "variety" }, ranked.Select(v => v.Code).OrderBy(c => c));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, ranked.Select(v => v.Rank).OrderBy(r => r));

            // After a new sign-in the card still shows 2 of 3 ticked, so the saved ranking counts
            // as done.
            OpenRow(email, "Products and Services");
            Ticked("2 of 3");
        }

        // A ranking saved before reopens in rank order, not in the server's row order, and Done keeps it.
        [Fact]
        public void ValuePropositionReopensInRankOrder()
        {
            // Ranks 1 to 5 follow this array's order, which is deliberately not alphabetical.
            var ranking = new[] { "freshness", "handmade", "friendly_staff", "low_prices", "delivery" };
            var email = MarketAnalysedAccount((student, plan) =>
            {
                Save(student, new List<Product> { Bread }, BpSection.Products);
                Save(student, ranking.Select((code, i) => new ValueProposition { Code = code, Rank = i + 1 }).ToList(), BpSection.ValuePropositions);
            });
            OpenRow(email, "Products and Services");
            Tap("2 of 3");
            Do($"tap {Line("Choose what your customers value most.") + 1}");
            // Without RegexOptions.Singleline each .* stays on one line, so the five ranked
            // entries must sit on five consecutive lines in rank order.
            Assert.Matches(@"text: 1\. Freshness\n.*text: 2\. Handmade\n.*text: 3\. Friendly staff\n.*text: 4\. Low prices\n.*text: 5\. Delivery", Screen);
            Tap("Done");
            Sync();
            // Sorting by rank checks that Done saved the order unchanged.
            Assert.Equal(ranking, ServerPlan().ValuesPropositions.OrderBy(v => v.Rank).Select(v => v.Code));
        }

        [Fact]
        public void UniqueValuePropositionSetsOffersAgainstCompetitorsAndUnlocksBusinessFinance()
        {
            // Customers want these; two of three competitors offer low prices and delivery; the owner
            // offers low prices and freshness.
            var email = MarketAnalysedAccount((student, plan) =>
            {
                // Customers rank low_prices 1, delivery 2, friendly_staff 3 and freshness 4.
                var wanted = new[] { "low_prices", "delivery", "friendly_staff", "freshness" };
                plan.CustomerAnalysis.BuyingFactors = wanted.Select((code, i) => new CustomerPreference { ValueCode = code, Rank = i + 1 }).ToList();
                Save(student, plan.CustomerAnalysis, BpSection.CustomerAnalysis);
                for (int i = 0; i < 3; i++)
                    plan.CompetitiveAnalysis.Competitors[i].Attributes.ForEach(a => a.Selected = (i < 2 ? wanted.Take(2) : wanted.Skip(2).Take(1)).Contains(a.ValueCode));
                Save(student, plan.CompetitiveAnalysis, BpSection.CompetitorsAttributes);
                Save(student, new List<Product> { Bread }, BpSection.Products);
                var offered = new[] { "low_prices", "freshness", "variety", "style", "safety" };
                Save(student, offered.Select((code, i) => new ValueProposition { Code = code, Rank = i + 1 }).ToList(), BpSection.ValuePropositions);
            });
            OpenRow(email, "Products and Services");
            Tap("2 of 3");
            Tap("START");
            // Each offer must be listed four lines below its heading. Friendly staff is wanted,
            // offered by a competitor and not by the owner, so it is an unmet need. Freshness is
            // wanted and offered only by the owner, so it is unique value. Delivery is offered by
            // competitors and not the owner, so it is a weakness. Low prices is offered by both,
            // so it is a met need.
            foreach (var (need, offer) in new[] { ("Unmet need", "Friendly staff"), ("Unique value", "Freshness"), ("Weakness", "Delivery"), ("Met need", "Low prices") })
                Assert.Equal(Line(need) + 4, Line("• " + offer));

            // Leaving the page, with no Done tap, is enough to complete the card.
            Do("back");
            Ticked("3 of 3");
            Sync();
            // Single throws unless exactly one BrandValues activity exists, and that activity must
            // have a completion set after the sync.
            Assert.NotNull(ServerPlan().ActivitiesOverview.Single(a => a.Type == Activity.ActivityType.BrandValues).Completed);
            Tap("Business Finance");
            Assert.StartsWith("== Business Finance ==", Screen);
        }

        // The server's marketing_channels rows in use: code, order and kinds.
        static IEnumerable<(string, int, bool, bool, bool, bool)> ServerChannels() => ServerPlan().Channels
            .Select(c => (c.ValueCode, c.OrderList, c.SelectedAsRaiseAwareness, c.SelectedAsEducate, c.SelectedAsStayInTouch, c.SelectedAsDistribution));

        // An account whose marketing channels are chosen, and promoted when asked.
        static string MarketingAccount(bool promoted) => MarketAnalysedAccount((student, plan) =>
        {
            // The codes get OrderList 1 to 3. When promoted, the first is set for raising
            // awareness, the second for educating and all three for staying in touch; distribution
            // is never set.
            var channels = new[] { "social_media", "website", "flyers" }.Select((code, i) => new MarketingChannel
                { ValueCode = code, OrderList = i + 1, SelectedAsRaiseAwareness = promoted && i == 0, SelectedAsEducate = promoted && i == 1, SelectedAsStayInTouch = promoted });
            Save(student, channels.ToList(), BpSection.RaiseAwareness);
        });

        [Fact]
        public void MarketingChannelsNeedOnePickThenAreSavedInOrder()
        {
            var email = NewAccount();
            OpenRow(email, "Marketing Strategy");
            Tap("START");
            // With nothing picked, the page asks for one more and shows no NEXT.
            Assert.Contains("Choose 1 more", Screen);
            Assert.DoesNotContain("NEXT", Screen);

            // The taps go Flyers, Social media, Website, yet the server's order is social_media,
            // website, flyers, so OrderList does not follow the order of the taps.
            foreach (var channel in new[] { "Flyers", "Social media", "Website" })
                Tap(channel);
            Tap("NEXT");
            Tap("Done");
            Ticked("1 of 3");
            Sync();
            var none = (false, false, false, false);
            Assert.Equal(new[] { ("social_media", 1, none), ("website", 2, none), ("flyers", 3, none) },
                ServerChannels().Select(c => (c.Item1, c.Item2, (c.Item3, c.Item4, c.Item5, c.Item6))));

            // After a fresh sign-in a redo offers no Next until one is picked, and leaving keeps what was saved.
            OpenRow(email, "Marketing Strategy");
            Tap("EDIT");
            // REDO asks for confirmation. After Yes the picks are cleared, so NEXT is gone, and
            // going back leaves the saved stage ticked.
            Tap("REDO");
            Answer("Yes");
            Assert.DoesNotContain("NEXT", Screen);
            Do("back");
            Ticked("1 of 3");
        }

        [Fact]
        public void PromotionChannelsAreSetForAwarenessEducationAndKeepingInTouch()
        {
            var email = MarketingAccount(false);
            OpenRow(email, "Marketing Strategy");
            Tap("START");
            // There are three steps, each on its own page: awareness gets Social media, educating
            // gets Website, and keeping in touch gets Flyers and Social media; "button: N" moves
            // on each time.
            foreach (var picks in new[] { new[] { "Social media" }, new[] { "Website" }, new[] { "Flyers", "Social media" } })
            {
                foreach (var channel in picks)
                    Tap(channel);
                Tap("button: N");
            }
            Assert.Contains("Stay in touch", Screen);
            Tap("Done");
            Ticked("2 of 3");
            Sync();
            Assert.Equal(new[] { ("social_media", 1, true, false, true, false), ("website", 2, false, true, false, false), ("flyers", 3, false, false, true, false) }, ServerChannels());

            OpenRow(email, "Marketing Strategy");
            Ticked("2 of 3");
        }

        [Fact]
        public void DistributionChannelsNeedOnePickThenAreSaved()
        {
            var email = MarketingAccount(true);
            OpenRow(email, "Marketing Strategy");
            Tap("2 of 3");
            Tap("START");
            // NEXT with no distribution pick raises an error alert with the pick-required text;
            // this alert's button is "Ok".
            Tap("NEXT");
            Assert.Contains($"-- alert: {AppResources.TextError} --\n{AppResources.CustomerAnalysisSelectHobby}", Screen);
            Answer("Ok");

            Tap("Website");
            Tap("NEXT");
            Assert.Contains("label: 1. Website", Screen);
            Tap("Done");
            Ticked("3 of 3");
            Sync();
            // Only website's distribution flag turns true; every other flag keeps what
            // MarketingAccount(true) saved.
            Assert.Equal(new[] { ("social_media", 1, true, false, true, false), ("website", 2, false, true, true, true), ("flyers", 3, false, false, true, false) }, ServerChannels());

            OpenRow(email, "Marketing Strategy");
            Tap("2 of 3");
            Ticked("3 of 3");
        }
    }
}
