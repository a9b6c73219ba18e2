/*
 * Exercises the Jalralio API client directly against the test server, with no app screens
 * involved. NewOwner signs up and logs in a fresh account, then puts its token in the static
 * Http.AuthToken, which every later call in the test sends. The collection attribute makes xUnit
 * run these tests one at a time alongside the rest of the server collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Azure.Api.BusinessPlanOperations;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Xunit;

namespace EvteVan.Tests
{
    // The API client in Jalralio against the backend stand-in.
    [Collection("server")]
    public class ApiTests
    {
        static async Task<(string Email, Student Student)> NewOwner()
        {
            // A Guid in the address makes each owner new.
            var email = $"owner{Guid.NewGuid():N}@example.com";
            Assert.True(await JalralioAuth.SignUpAsync(email, "secret1!"));
            var student = await JalralioAuth.LoginAsync(email, "secret1!");
            // Later calls send this token, which is what makes them act as this owner.
            Http.AuthToken = student.AutenticationToken;
            return (email, student);
        }

        [Fact]
        public async Task SignUpSignInThenSaveAndReloadASection()
        {
            var (_, student) = await NewOwner();
            var plan = await JalralioBusinessPlan.GetBusinessPlan(student.Id, student.CompanyId);
            // A new owner's plan starts with no personal costs.
            Assert.Empty(plan.PersonalCosts);

            // The facade JSON lists the available costs, so its first code is a valid one to save.
            var all = BatchLoader.BuildBusinessPlan(student.Id, student.CompanyId, await Http.GetAsJObject($"business_plan_facade/{student.Id}.json"), true);
            var cost = new Cost { Code = all.PersonalCosts[0].Code, Amount = 120, Frequency = 2 };
            Assert.True(await JalralioBusinessPlan.UpdateSection(student.Id, new List<Cost> { cost }, BpSection.PersonalCosts));

            plan = await JalralioBusinessPlan.GetBusinessPlan(student.Id, student.CompanyId);
            var saved = Assert.Single(plan.PersonalCosts);
            // The reload shows the saved cost came back with amount 120, frequency 2 and marked as
            // incurred.
            Assert.Equal((cost.Code, 120d, 2, true), (saved.Code, saved.Amount, saved.Frequency, saved.SelectedAsIncurredCost));
        }

        // Personal and shared values upload the same list side by side, so the personal one may read the stored
        // values before the shared one lands; landing last, it still keeps the shared values.
        [Fact]
        public async Task SharedValuesSurviveThePersonalValuesUploadLandingLast()
        {
            var (_, student) = await NewOwner();
            // Trace: family gets personal rank 1 and company rank 1 and is selected; health and
            // honesty get personal ranks 2 and 3 with company rank -1 and are not selected.
            var values = new[] { "family", "health", "honesty" }
                .Select((code, i) => new Values { ValueCode = code, PersonalRank = i + 1, CompanyRank = i == 0 ? 1 : -1, SelectedAsCompanyValue = i == 0 }).ToList();
            Assert.True(await JalralioBusinessPlan.UpdateSection(student.Id, values, BpSection.PersonalValues));

            var plan = await JalralioBusinessPlan.GetBusinessPlan(student.Id, student.CompanyId);
            // Only family may come back as a company value once both uploads have landed.
            Assert.Equal(new[] { "family" }, plan.Values.Where(v => v.SelectedAsCompanyValue).Select(v => v.ValueCode));
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            var (email, _) = await NewOwner();

            Assert.Null(await JalralioAuth.LoginAsync(email, "not-the-password"));
            // A failed login returns null and leaves exactly one error, PasswordError, in
            // SingUpErrors.
            Assert.Equal(new[] { JalralioAuth.ErrorTypes.PasswordError }, JalralioAuth.SingUpErrors);
        }

        [Fact]
        public async Task LendersAreFilteredByZipAndAmount()
        {
            await NewOwner();

            var lenders = await JalralioLenders.GetLendersAsync("94110", "", new Dictionary<string, string> { ["loan_amount"] = "20000" });
            // ZIP 94110 with a 20000 loan matches one lender by name; 78701 with the same amount
            // matches none.
            Assert.Equal(new[] { "Bay Community Fund" }, lenders.Select(l => l.Name));
            Assert.Empty(await JalralioLenders.GetLendersAsync("78701", "", new Dictionary<string, string> { ["loan_amount"] = "20000" }));
        }
    }
}
