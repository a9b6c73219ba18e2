/*
 * Describes one step of the business-plan flow as read from JSON: an id, a completion value kept
 * as the raw string received, and the step kind taken from the "turn" key. No string enum
 * converter is attached, so Newtonsoft reads and writes the enum as its integer, and each member's
 * number is what crosses the wire.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class Activity : BaseObject
    {
        /// <summary>
        /// Members up to BusinessBalanceSheet take implicit values 0 to 32 in declaration order.
        /// Inserting or moving one before Projections renumbers every member after it and changes
        /// how stored integers are read.
        /// </summary>
        public enum ActivityType
        {
            YourBusiness = 0,
            PersonalValues,
            Vision,
            Mission,
            SharedValues,
            MissionVisionValues,
            PersonalBudget,
            PersonalIncome,
            PersonalIncomeStatement,
            PersonalAssets,
            PersonalDebts,
            PersonalBalanceSheet,
            MarketAnalysis,
            CustomerAnalysis,
            CompetitiveAnalysis,
            ProductsServicesList,
            PriceList,
            CustomerPreferences,
            CompetitiveAdvantage,
            ValueProposition,
            OperatingHours,
            Team,
            WagesAndSalaries,
            KeyActivities,
            CoreCompetencies,
            DevelopmentAreas,
            BrandAttributes,
            BusinessBudget,
            BusinessIncome,
            BusinessIncomeStatement,
            BusinessAssets,
            BusinessDebts,
            BusinessBalanceSheet,
            /// <summary>
            /// The explicit 34 leaves 33 without a name and restarts counting, so MarketingChannels
            /// is 35 and KeyPartnerships is 43, which meets FundingLenders at 44.
            /// </summary>
            Projections = 34,
            MarketingChannels,
            PromotionChannels,
            DistributionChannels,
            CustomerPriorities,
            UniqueValueProposition,
            StrengthsAndWeaknesses,
            AboutLender,
            AboutResource,
            KeyPartnerships,
            // Steps named by the app's business-plan service and funding pages, after the
            // numbered ones above so that those keep their values.
            FundingLenders = 44,
            CompanyInfo = 45,
            Values = 46,
            ValuesAnalysis = 47,
            MissionAnalysis = 48,
            PersonalCosts = 49,
            PersonalRecapitulation = 50,
            PersonalDebt = 51,
            CompanyFundsRecapitulation = 52,
            CustomerAnalysisCompetitiveAnalysis = 53,
            CompetitiveAnalysis_analyzed = 54,
            ProductionAndServices = 55,
            BrandValues = 56,
            OurTeam = 57,
            KeyActivitiesDescrption = 58,
            SelesAndSpendForecastProducts = 59,
            SelesAndSpendForecastCompanyCosts = 60,
            SelesAndSpendForecastCompanyAssets = 61,
            SelesAndSpendForecastCompanyDebt = 62,
            SelesAndSpendForecastCompanyFunds = 63,
            SelesAndSpendForecastRecapitulation = 64,
            MarketingMessage = 65,
            Pricing = 66,
            KeyPartnership = 67,
            FUNDING_READ = 68,
            RESOURCE_READ = 69,
            MediaReviewLendersResources = 70
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("completed")]
        public string Completed { get; set; }

        /// <summary>
        /// The JSON key is "turn", not "type", so renaming this property leaves the key unchanged.
        /// </summary>
        [JsonProperty("turn")]
        public ActivityType Type { get; set; }
    }
}
