/*
 * UI tests for the personal and business finance cards and for sending the business plan, driven
 * through the text rendering of a phone screen and checked against the server's stored plan.
 * Accounts are created with NewAccount, some sections are seeded through the API with Saved, and
 * only then does the app sign in. Helpers read element indexes out of Screen, so the returned
 * numbers feed straight into "tap" and "pick" commands. Money and Monthly rebuild the exact
 * strings the app shows, so expected totals can be compared as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Xunit;

namespace EvteVan.Tests
{
    // The Personal Finance card, the Business Finance card and Send business plan, from the business-plan
    // overview. Totals are checked against the code's rule: a day is 30 a month, a week 4, a year 1/12.
    public class FinanceTests : PhoneTest
    {
        public FinanceTests(ServerFixture server) : base(server)
        {
        }

        // Saves sections through the API, as the app uploads them, before the app signs in.
        static void Saved<T>(string email, T data, BpSection section)
        {
            // Logs in as the student and sets Http.AuthToken, because UpdateSection is made on the
            // student's behalf; the whole test fails here if the API refuses the save.
            var student = Api(() => JalralioAuth.LoginAsync(email, "Secret123"));
            Http.AuthToken = student.AutenticationToken;
            Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(student.Id, data, section)));
        }

        // An account whose unique value proposition has been viewed, signed in on the overview.
        string SignInWithBusinessFinanceOpen(string email)
        {
            SignIn(email);
            // Waits for the local save to finish before navigating, so the overview is built with
            // this activity already recorded.
            Task.Run(() => LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.UniqueValueProposition) { Event = "completed" })).Wait();
            return Menu("Business Plan");
        }

        /// <summary>
        /// "C0" formats currency with no decimals in the current culture, so 8000 and -2000 appear
        /// as whole amounts, matching the asset, debt and balance sheet lines.
        /// </summary>
        static string Money(double amount) => amount.ToString("C0");

        /// <summary>
        /// The monthly total resource carries a "[sum]" placeholder; filling it with the rounded
        /// currency string lets tests match the whole line.
        /// </summary>
        static string Monthly(double amount) => AppResources.PersonalBudgetMonthlyTotal.Replace("[sum]", Money(amount));

        // Adds an item with the + button: its name from the list, its price and, for costs and incomes, how often.
        string Add(string name, string price, FinanceFrequency? frequency = null)
        {
            Tap("button: " + FontAwesomeIcons.Plus);
            // Finds the option index in the picker's listing: the number just before the name,
            // with a comma or closing bracket after it so that "Car" does not match "Car loan".
            // That index is then picked on the line Line returns for the picker.
            Do($"pick {Line("picker:")} {Regex.Match(Screen, $@"(\d+) {name}[,\]]").Groups[1].Value}");
            Type("entry \"0.00\"", price);
            if (frequency != null)
                Do($"pick {Line("[0 Day")} {(int)frequency}");
            return Tap("button: Save");
        }

        // What the line after the one that ends with the title shows.
        string After(string title)
        {
            var lines = Screen.Split('\n');
            // Takes the line after the title and keeps the text after its first ": ", which is the
            // element's shown value. Only the first line ending with the title is used.
            return lines[Array.FindIndex(lines, l => l.EndsWith(title)) + 1].Split(": ", 2)[1];
        }

        // Taps the button of the card with this title.
        string Card(string title)
        {
            // Skips to the first line that mentions the title, then taps the first button found
            // from there on, using the index before the dot.
            var lines = Screen.Split('\n').SkipWhile(l => !l.Contains(title));
            return Do("tap " + lines.First(l => l.Contains(". button:")).Trim().Split('.')[0]);
        }

        // The popup's amount question names the item once one is chosen.
        [Fact]
        public void TheAmountQuestionNamesTheChosenItem()
        {
            SignIn(NewAccount());
            Menu("Business Plan");
            Tap("Personal Finance");
            Tap("START");
            Tap("button: " + FontAwesomeIcons.Plus);
            Assert.Contains("label: How much do you pay for it?", Screen);
            // The same index lookup as Add, repeated inline to check the label before and after
            // the choice.
            Do($"pick {Line("picker:")} {Regex.Match(Screen, @"(\d+) Groceries[,\]]").Groups[1].Value}");
            Assert.Contains("label: How much do you pay for Groceries?", Screen);
        }

        [Fact]
        public void PersonalBudgetIncomeAssetsAndDebtsAreSavedWithAmountsAndFrequencies()
        {
            var email = NewAccount();
            SignIn(email);
            Menu("Business Plan");
            Tap("Personal Finance");
            Tap("START");
            Add("Rent or mortgage", "500", FinanceFrequency.Month);
            Add("Groceries", "20", FinanceFrequency.Day);
            Add("Phone", "60", FinanceFrequency.Year);
            // Rent 500 monthly + groceries 20 × 30 + phone 60 / 12 = 500 + 600 + 5 = 1105 a month.
            Assert.Contains(Monthly(500 + 20 * 30 + 60 / 12), Screen);

            // Tapping the row opens it for editing: groceries become 10 a week.
            Tap("Groceries");
            Type("entry \"0.00\"", "10");
            Do($"pick {Line("[0 Day")} {(int)FinanceFrequency.Week}");
            Tap("button: Save");
            // The row's remove icon sits two lines after the name. Answering No first proves the
            // confirmation really guards the delete.
            Do($"tap {Line("Phone") + 2}");
            Assert.Contains(AppResources.RemoveCostItemConfirmation, Screen);
            Answer(AppResources.ActionNo);
            Assert.Contains("Phone", Screen);
            Do($"tap {Line("Phone") + 2}");
            Answer(AppResources.ActionYes);
            Assert.DoesNotContain("Phone", Screen);
            // With phone gone and groceries at 10 × 4, the total is 500 + 40 = 540.
            Assert.Contains(Monthly(500 + 10 * 4), Screen);
            Tap("button: Done");

            Card("Personal Income");
            Add("Salary", "3000", FinanceFrequency.Month);
            Tap("button: Done");
            Card("Income Statement");
            Tap("button: Done");
            Card("Personal Assets");
            // Assets have no frequency picker, so Add is called without one.
            Add("Car", "8000");
            Assert.Contains(Money(8000), Screen);
            Tap("button: Done");
            Card("Personal Debts");
            Add("Car loan", "6000");
            Tap("button: Done");
            // Pushes local changes to the server before it is read back.
            Sync();

            var plan = ServerPlan(email);
            // On the server, frequency is stored as the enum's integer: week is 1 and month is 2.
            // The edited groceries keep their place after rent.
            Assert.Equal(new[] { ("rent_or_mortgage", 500d, 2), ("groceries", 10d, 1) }, plan.PersonalCosts.Select(c => (c.Code, c.Amount, c.Frequency)));
            Assert.Equal(new[] { ("salary", 3000d, 2) }, plan.PersonalIncomes.Select(i => (i.Code, i.Amount, i.Frequency)));
            Assert.Equal(new[] { ("car", 8000d) }, plan.PersonalAssets.Select(a => (a.Code, a.Amount)));
            Assert.Equal(new[] { ("car_loan", 6000d) }, plan.PersonalDebts.Select(d => (d.Code, d.Amount)));
        }

        [Fact]
        public void AnItemWithNoPriceIsRefused()
        {
            SignIn(NewAccount());
            Menu("Business Plan");
            Tap("Personal Finance");
            Tap("START");
            Tap("button: " + FontAwesomeIcons.Plus);
            Tap("button: Save");
            // Saving an empty form raises the alert. The second attempt sets an item and a
            // frequency but still no price, and is refused too, so nothing is added to the list.
            Assert.Contains(AppResources.MessageInvalidFinanceForm, Screen);
            Answer("Ok");
            Do($"pick {Line("picker:")} 0");
            Do($"pick {Line("[0 Day")} 2");
            Tap("button: Save");
            Assert.Contains(AppResources.MessageInvalidFinanceForm, Screen);
            Assert.Contains(AppResources.PersonalBudgetEmptyList, Screen);
        }

        [Fact]
        public void PersonalStatementsShowIncomeLessCostsAndAssetsLessDebtsAndAreMarkedViewed()
        {
            var email = NewAccount();
            // Groceries use frequency 0, a day; tips in the next line use 1, a week.
            Saved(email, new List<Cost> { new Cost { Code = "rent_or_mortgage", Amount = 500, Frequency = 2 }, new Cost { Code = "groceries", Amount = 20, Frequency = 0 } }, BpSection.PersonalCosts);
            Saved(email, new List<Income> { new Income { Code = "salary", Amount = 3000, Frequency = 2 }, new Income { Code = "tips", Amount = 100, Frequency = 1 } }, BpSection.PersonalIncomes);
            Saved(email, new List<Asset> { new Asset { Code = "car", Amount = 8000 }, new Asset { Code = "cash", Amount = 5000 } }, BpSection.PersonalAssets);
            Saved(email, new List<Debt> { new Debt { Code = "mortgage", Amount = 15000 } }, BpSection.PersonalDebts);
            SignIn(email);
            Menu("Business Plan");
            Tap("Personal Finance");
            // Each list card is opened and left before its statement; the test relies on that
            // order to reach the statement cards.
            Card("Personal Income");
            Do("back");

            Card("Income Statement");
            // Income 3000 + 100 × 4 = 3400 a month; costs 500 + 20 × 30 = 1100; net 2300.
            Assert.Equal(Monthly(3400), After(AppResources.PersonalIncomeStatementTotalIncome));
            Assert.Equal(Monthly(1100), After(AppResources.PersonalIncomeStatementTotalCosts));
            Assert.Equal(Monthly(2300), After(AppResources.PersonalIncomeStatementTotalNetIncome));
            Tap("button: Done");
            Card("Personal Assets");
            Do("back");
            Card("Personal Debts");
            Do("back");
            Card("Balance Sheet");
            // Assets 8000 + 5000 = 13000; debts 15000; net worth −2000.
            Assert.Equal(Money(13000), After(AppResources.TextTotalAssets));
            Assert.Equal(Money(15000), After(AppResources.TextTotalDebts));
            Assert.Equal(Money(-2000), After(AppResources.PersonalIncomeStatementTotalNetWorth));
            Tap("button: Done");
            // Viewing both statements records their activities in the local database; after Sync
            // the server shows the matching activities as completed.
            Assert.True(Api(() => LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.PersonalPL)));
            Assert.True(Api(() => LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.PersonalBalanceSheet)));
            Sync();

            var done = ServerPlan(email).ActivitiesOverview.Where(a => a.Completed != null).Select(a => a.Type).ToList();
            Assert.Contains(Activity.ActivityType.PersonalRecapitulation, done);
            Assert.Contains(Activity.ActivityType.CompanyFundsRecapitulation, done);
        }

        // Lists total by the month, except assets and debts, which add up as they are; the statements follow
        // the same rule.
        [Fact]
        public void TotalsConvertEachFrequencyToAMonth()
        {
            // Six items, one per frequency, all of the same finance type.
            var items = new List<FinanceModel>
            {
                new FinanceModel("a", "a", 10, FinanceType.PersonalBudget, FinanceFrequency.Day),
                new FinanceModel("b", "b", 10, FinanceType.PersonalBudget, FinanceFrequency.Week),
                new FinanceModel("c", "c", 100, FinanceType.PersonalBudget, FinanceFrequency.Month),
                new FinanceModel("d", "d", 1200, FinanceType.PersonalBudget, FinanceFrequency.Year),
                new FinanceModel("e", "e", 50, FinanceType.PersonalBudget, FinanceFrequency.Fixed),
                new FinanceModel("f", "f", 999, FinanceType.PersonalBudget, FinanceFrequency.Variable),
            };
            // 300 + 40 + 100 + 100 + 50 + 999 / 12.
            Assert.Equal(673.25, items.GetTotalCost());
            // The budget view model shows the monthly rule's result through the Monthly template.
            Assert.Equal(Monthly(673.25), new PersonalBudgetViewModel { FinanceType = FinanceType.PersonalBudget, Finances = items }.Total);
            // The debts view model ignores frequency: 10 + 10 + 100 + 1200 + 50 + 999 = 2369.
            Assert.Equal(Money(2369), new PersonalDebtsViewModel { FinanceType = FinanceType.PersonalDebts, Finances = items }.Total);
        }

        [Fact]
        public void BusinessBudgetIncomeAssetsAndDebtsAreSaved()
        {
            var email = NewAccount();
            // Business income items are chosen from the student's products, so two products are
            // seeded first.
            Saved(email, new List<Product> { new Product { Name = "Bread", CategoryName = "Food" }, new Product { Name = "Cake", CategoryName = "Food" } }, BpSection.Products);
            SignInWithBusinessFinanceOpen(email);
            Tap("Business Finance");
            Tap("START");
            Add("Rent", "1000", FinanceFrequency.Month);
            Add("Utilities", "10", FinanceFrequency.Day);
            // 1000 monthly + 10 × 30 = 1300 a month.
            Assert.Contains(Monthly(1000 + 10 * 30), Screen);
            Tap("button: Done");
            Card("Business Income");
            Add("Bread", "200", FinanceFrequency.Week);
            Add("Cake", "1200", FinanceFrequency.Year);
            // 200 × 4 + 1200 / 12 = 800 + 100 = 900 a month.
            Assert.Contains(Monthly(200 * 4 + 1200 / 12), Screen);
            Tap("button: Done");
            Card("Income Statement");
            Tap("button: Done");
            Card("Business Assets");
            Add("Cash", "5000");
            // A business asset is an amount, not so much a day.
            Assert.Contains($"{5000d:C}\n", Screen);
            Tap("button: Done");
            Card("Business Debts");
            Add("Business loan", "2000");
            Tap("button: Done");
            Sync();

            var plan = ServerPlan(email);
            Assert.Equal(new[] { ("rent", 1000d, 2), ("utilities", 10d, 0) }, plan.CompanyCosts.Select(c => (c.Code, c.Amount, c.Frequency)));
            // Income is stored on the products themselves: profit amount, profit frequency (1
            // week, 3 year) and the flag that selects them as income.
            Assert.Equal(new[] { ("Bread", 200d, 1, true), ("Cake", 1200d, 3, true) }, plan.Products.Select(p => (p.Name, p.ProfitAmount, p.ProfitFrequency, p.SelectedAsProfitableItem)));
            // Codes are stored in lower snake case, e.g. "Business loan" becomes "business_loan".
            Assert.Equal(new[] { ("cash", 5000d) }, plan.CompanyAssets.Select(a => (a.Code, a.Amount)));
            Assert.Equal(new[] { ("business_loan", 2000d) }, plan.CompanyDebts.Select(d => (d.Code, d.Amount)));
        }

        [Fact]
        public void ABusinessItemWithNoPriceIsRefused()
        {
            SignInWithBusinessFinanceOpen(NewAccount());
            Tap("Business Finance");
            Tap("START");
            Tap("button: " + FontAwesomeIcons.Plus);
            // Picks an item and the month frequency but leaves the price empty, as the personal
            // test does.
            Do($"pick {Line("picker:")} 0");
            Do($"pick {Line("[0 Day")} 2");
            Tap("button: Save");
            Assert.Contains(AppResources.MessageInvalidFinanceForm, Screen);
        }

        [Fact]
        public void BusinessStatementsShowTheProductsChosenAsIncomeLessCostsAndAssetsLessDebts()
        {
            var email = ProductsMarketingTests.MarketAnalysedAccount();
            Saved(email, new List<Cost> { new Cost { Code = "rent", Amount = 1000, Frequency = 2 }, new Cost { Code = "utilities", Amount = 10, Frequency = 0 } }, BpSection.CompanyCosts);
            // Pie was taken off the income list: it keeps its profit but no longer counts.
            Saved(email, new List<Product>
            {
                new Product { Name = "Bread", CategoryName = "Food", ProfitAmount = 200, ProfitFrequency = 1, SelectedAsProfitableItem = true },
                new Product { Name = "Cake", CategoryName = "Food", ProfitAmount = 1200, ProfitFrequency = 3, SelectedAsProfitableItem = true },
                new Product { Name = "Pie", CategoryName = "Food", ProfitAmount = 50, ProfitFrequency = 2 },
            }, BpSection.Products);
            Saved(email, new List<Asset> { new Asset { Code = "cash", Amount = 5000 }, new Asset { Code = "equipment", Amount = 3000 } }, BpSection.CompanyAssets);
            Saved(email, new List<Debt> { new Debt { Code = "business_loan", Amount = 2000 } }, BpSection.CompanyDebts);
            SignInWithBusinessFinanceOpen(email);
            // Bread renamed on its product card keeps its profit under the new name.
            Tap("Products and Services");
            Tap("EDIT");
            Tap("Food");
            // Three lines after the product name is its edit control on the product card.
            Do($"tap {Line("Bread") + 3}");
            Do($"type {Line("What is it called?") + 1} Rye bread");
            // The price entry is matched by its "0.00" placeholder; the picker that follows is set
            // to its first option.
            Type("0.00", "3");
            Do($"pick {Line("[0 Item")} 0");
            Tap("SAVE");
            Tap("Done");
            Do("back");
            Tap("Business Finance");
            Card("Business Income");
            // The renamed product shows in the income list under its new name.
            Assert.Contains("Rye bread", Screen);
            Do("back");

            Card("Income Statement");
            // Income 200 × 4 + 1200 / 12 = 900 a month; costs 1000 + 10 × 30 = 1300; net −400.
            Assert.Equal(Monthly(900), After(AppResources.PersonalIncomeStatementTotalIncome));
            Assert.Equal(Monthly(1300), After(AppResources.PersonalIncomeStatementTotalCosts));
            Assert.Equal(Monthly(-400), After(AppResources.PersonalIncomeStatementTotalNetIncome));
            Tap("button: Done");
            Card("Business Assets");
            Do("back");
            Card("Business Debts");
            Do("back");
            Card("Balance Sheet");
            // Assets 5000 + 3000 = 8000; debts 2000; net worth 6000.
            Assert.Equal(Money(8000), After(AppResources.TextTotalAssets));
            Assert.Equal(Money(2000), After(AppResources.TextTotalDebts));
            Assert.Equal(Money(6000), After(AppResources.PersonalIncomeStatementTotalNetWorth));
            Tap("button: Done");
            Sync();

            var done = ServerPlan(email).ActivitiesOverview.Where(a => a.Completed != null).Select(a => a.Type).ToList();
            // The business statements complete these two activities on the server; the activity
            // names stand as the enum defines them.
            Assert.Contains(Activity.ActivityType.SelesAndSpendForecastCompanyFunds, done);
            Assert.Contains(Activity.ActivityType.SelesAndSpendForecastRecapitulation, done);
        }

        // An account whose company is named and described, which the send button needs.
        static string CompanyAccount()
        {
            var email = NewAccount();
            // Reads the server's company info and saves it back with a name and description,
            // leaving its other fields as they were.
            var company = ServerPlan(email).CompanyInfo;
            (company.Name, company.Description) = ("Bakery", "Bread and cakes");
            Saved(email, company, BpSection.CompanyInfo);
            return email;
        }

        [Fact]
        public void SendBusinessPlanSendsItToTheStudentsEmail()
        {
            var email = CompanyAccount();
            SignIn(email);
            Menu("Business Plan");
            Tap("SEND BUSINESS PLAN");
            // The email entry is filled in with the student's own address.
            Assert.Contains($"entry \"{AppResources.emailTest}\": {email}", Screen);
            Tap("button: " + AppResources.ActionSend.ToUpper());
            Assert.Contains(AppResources.BusinessPlanSent, Screen);

            // Exactly one row of the server store's sent_plans table must belong to the signed-in
            // student, and it must carry their address.
            var sent = Assert.Single(Server.Store.Table("sent_plans"), r => (int)r["student_id"] == SecureStorageService.Instance.Profile.Id);
            Assert.Equal(email, (string)sent["email"]);
        }

        [Fact]
        public void SendBusinessPlanWithTheServerDownSaysItWasNotSent()
        {
            SignIn(CompanyAccount());
            Menu("Business Plan");
            Tap("SEND BUSINESS PLAN");
            // Only the send tap runs with the server down, so sign-in and navigation still work.
            WithServerDown(() => Tap("button: " + AppResources.ActionSend.ToUpper()));
            Assert.Contains(AppResources.BusinessPlanUnableToSend, Screen);
        }
    }
}
