#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    /// <summary>
    /// One step of the plan and whether the student has done it.
    /// </summary>
    public class Activity : BaseObject
    {
        public enum ActivityType
        {
            /// <summary>
            /// Values are implicit from here on, counting up from 0.
            /// </summary>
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
            /// This is pinned to 34, so 33 is never used. Every later member counts up from 34, for
            /// example MarketingChannels is 35 and KeyPartnerships is 43.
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
            KeyPartnerships
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("completed")]
        public string Completed { get; set; }

        /// <summary>
        /// With no converter shown, Json.NET writes the enum as its integer under "turn". Inserting
        /// or reordering members therefore changes which step a stored number means.
        /// </summary>
        [JsonProperty("turn")]
        public ActivityType Type { get; set; }
    }
}
