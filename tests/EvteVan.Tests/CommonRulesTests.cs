/*
 * Unit tests of the shared rules in Jalralio.Common and the API helpers, run on plain objects with
 * no server or screens. They cover password hashing, version comparison, the update marker, the
 * completeness checks of plan sections, and section updates from JSON.
 */
using System.Collections.Generic;
using System.Text;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Newtonsoft.Json;
using Xunit;

namespace EvteVan.Tests
{
    public class CommonRulesTests
    {
        [Fact]
        public void HashDependsOnPasswordAndSalt()
        {
            byte[] password = Encoding.UTF8.GetBytes("secret1!");
            byte[] salt = HashyHash.NewSalt();

            // NewSalt gives 32 bytes. Hashing the same password with the same salt gives the same
            // result, and a second salt changes it.
            Assert.Equal(32, salt.Length);
            Assert.Equal(HashyHash.HashPassword(password, salt), HashyHash.HashPassword(password, salt));
            Assert.NotEqual(HashyHash.HashPassword(password, salt), HashyHash.HashPassword(password, HashyHash.NewSalt()));
        }

        [Theory]
        [InlineData("1.2", "1.10", true)]
        [InlineData("1.10", "1.2", false)]
        [InlineData("2.0.1", "2.0.1", false)]
        public void NeedsUpdateVersionComparesPartsAsNumbers(string local, string remote, bool expected)
        {
            // Versions compare part by part as numbers. For 1.2 against 1.10, 2 is below 10, so an
            // update is needed, though a text comparison would order them the other way. Equal
            // versions need none.
            Assert.Equal(expected, HandlerHeader.NeedsUpdateVersion(local, remote));
        }

        [Fact]
        public void UpdateMarkerThrowsUpdateException()
        {
            // The needs-update marker makes CreateException throw, while an ordinary empty JSON
            // array gives null.
            Assert.Throws<UpdateException>(() => NeedsUpdate.CreateException(NeedsUpdate.StringNeedsUpdate));
            Assert.Null(NeedsUpdate.CreateException("[]"));
        }

        [Fact]
        public void CompanyInfoNeedsNameAndDescription()
        {
            var plan = new BusinessPlan { CompanyInfo = new CompanyInfo { Name = "Bakery" } };
            // A name alone is not enough; adding the description completes the section.
            Assert.False(plan.IsCompanyInfoComplete());

            plan.CompanyInfo.Description = "Fresh bread";
            Assert.True(plan.IsCompanyInfoComplete());
        }

        [Fact]
        public void CustomerAnalysisNeedsFullDistributionAndThreeSamples()
        {
            var plan = new BusinessPlan();
            plan.CustomerAnalysis.PercentWalk = 50;
            plan.CustomerAnalysis.PercentOnline = 40;
            for (int i = 0; i < 3; i++)
                plan.CustomerAnalysis.SampleCustomers.Add(new CustomerProfile());
            // Walk 50 plus online 40 is 90 percent, so three samples are not enough yet.
            Assert.False(plan.IsCustomerAnalysisComplete());

            plan.CustomerAnalysis.PercentShortDrive = 10;
            // Adding 10 for short drive reaches 100 percent.
            Assert.True(plan.IsCustomerAnalysisComplete());

            plan.CustomerAnalysis.SampleCustomers.RemoveAt(0);
            // Dropping to two samples makes the section incomplete again.
            Assert.False(plan.IsCustomerAnalysisComplete());
        }

        [Fact]
        public void CompetitiveFocusNeedsFiveAttributesForEachCompetitor()
        {
            var plan = new BusinessPlan();
            // The list is cleared first so that exactly the three competitors built here are
            // checked.
            plan.CompetitiveAnalysis.Competitors.Clear();
            for (int c = 0; c < 3; c++)
            {
                var competitor = new Competitor();
                for (int a = 0; a < 5; a++)
                    competitor.Attributes.Add(new CompetitorAttribute { Selected = true });
                plan.CompetitiveAnalysis.Competitors.Add(competitor);
            }
            Assert.True(plan.IsCompetitiveFocusComplete());

            plan.CompetitiveAnalysis.Competitors[2].Attributes[0].Selected = false;
            // One unselected attribute on any competitor, here the third, is enough to fail.
            Assert.False(plan.IsCompetitiveFocusComplete());
        }

        [Fact]
        public void UpdateSectionReplacesTheSectionFromJson()
        {
            var plan = new BusinessPlan();
            var costs = new List<Cost> { new Cost { Code = "rent", Amount = 900, Frequency = 2 } };

            Assert.True(plan.UpdateSection(BpSection.PersonalCosts, JsonConvert.SerializeObject(costs)));
            Assert.Equal(900, Assert.Single(plan.PersonalCosts).Amount);

            // The vision JSON uses the key selected_vision, and setting it completes the vision.
            Assert.True(plan.UpdateSection(BpSection.Vision, "{\"selected_vision\":\"Feed the town\"}"));
            Assert.True(plan.IsVisionComplete());

            // Text that is not JSON makes UpdateSection return false.
            Assert.False(plan.UpdateSection(BpSection.Mission, "not json"));
            // For the personal balance sheet, UpdateSection returns true whatever text it is
            // given.
            Assert.True(plan.UpdateSection(BpSection.PersonalBalanceSheet, "ignored"));
        }
    }
}
