/*
 * Numbers the sections 1 to 40, with one number for each section whatever name is used. Equality,
 * a switch and storing the number all go by the value. Enum.Parse accepts any of a section's names
 * and gives its value. For a value with several names, ToString and Enum.GetName return just one
 * of those names, and which one is not defined. So keep and compare a section as its number, not
 * its name.
 */
namespace Jalralio.Common.enums
{
    /// <summary>
    /// A part of the business plan. The UI queues and records sections under its own names, and the
    /// API client and the plan model switch on theirs; the names of one section share one value, so
    /// that a section queued or recorded under one name is handled and read under the other.
    /// </summary>
    public enum BpSection
    {
        /// <summary>
        /// Numbering starts at 1, so default(BpSection), which is also the value of an unset field,
        /// is 0 and names no section. A switch may use only one name of a value per case label,
        /// because two names of one value are the same constant.
        /// </summary>
        ActivityInfo = 1,
        Activity = ActivityInfo,

        CompanyInfo = 2,

        PersonalValues = 3,
        Values = PersonalValues,
        PERSONAL_VALUES = PersonalValues,

        CompanyValues = 4,
        ValuesAnalysis = CompanyValues,
        SharedValues = CompanyValues,

        Vision = 5,
        Mission = 6,
        MissionAnalysis = 7,

        PersonalCosts = 8,
        PersonalBudgets = PersonalCosts,

        PersonalIncomes = 9,
        PersonalIncome = PersonalIncomes,

        PersonalAssets = 10,

        PersonalDebts = 11,
        PersonalDebt = PersonalDebts,

        PersonalRecapitulation = 12,
        PersonalPL = PersonalRecapitulation,
        PersonalIncomeStatement = PersonalRecapitulation,
        BI_ViewBalanceSheet = PersonalRecapitulation,

        PersonalCompanyFundsRecapitulation = 13,
        PersonalBalanceSheet = PersonalCompanyFundsRecapitulation,
        PFC_ViewFinanceSummary = PersonalCompanyFundsRecapitulation,

        MarketAnalysis = 14,
        MarketAnalisys = MarketAnalysis,
        Info_MarketAnalysis = MarketAnalysis,

        CustomerAnalysis = 15,
        CustomerPreferences = CustomerAnalysis,

        CustomerPriorities = 16,
        /// <summary>
        /// Value 17 has only this name. The longer names that begin the same way belong to other
        /// sections: CustomerAnalysisCompetitiveAnalysisLess is 18 and
        /// CustomerAnalysisCompetitiveAnalysisMore is 19.
        /// </summary>
        CustomerAnalysisCompetitiveAnalysis = 17,

        CompetitiveAnalysis = 18,
        CustomerAnalysisCompetitiveAnalysisLess = CompetitiveAnalysis,
        CompetitiveAnalysisCompetitorProfiles = CompetitiveAnalysis,

        CompetitorsAttributes = 19,
        CustomerAnalysisCompetitiveAnalysisMore = CompetitorsAttributes,
        CompetitiveAnalysisFocusOffered = CompetitorsAttributes,
        CompetitorFocus = CompetitorsAttributes,

        Products = 20,
        BrandingProductsAndServices = Products,

        ValuePropositions = 21,
        ValuesPropositions = ValuePropositions,
        BrandingValueProposition = ValuePropositions,

        BrandValues = 22,
        BrandingBrandPersonality = BrandValues,

        /// <summary>
        /// ValueProposition here is 23, not the 21 of ValuePropositions and ValuesPropositions, so
        /// the singular and plural names are different sections.
        /// </summary>
        UniqueValueProposition = 23,
        UniqueValueProb = UniqueValueProposition,
        ValueProposition = UniqueValueProposition,
        BrandingBrandValues = UniqueValueProposition,

        OperatingHours = 24,
        LocationOpeningHours = OperatingHours,

        Team = 25,
        OrganisationOurTeam = Team,

        KeyActivities = 26,
        /// <summary>
        /// Activities is 26 like KeyActivities, while Activity is 1 like ActivityInfo.
        /// </summary>
        Activities = KeyActivities,
        key_activities = KeyActivities,

        EmployeesResponsibilities = 27,
        ActivitiesDescription = EmployeesResponsibilities,
        StrengthsAndWeaknesses = EmployeesResponsibilities,
        strengthsandweaknesses = EmployeesResponsibilities,
        SnWOverview = EmployeesResponsibilities,

        /// <summary>
        /// CompanyResponsibilities is 28 and EmployeeResponsibilities is 29, both apart from
        /// EmployeesResponsibilities, which is 27.
        /// </summary>
        CompanyResponsibilities = 28,
        EmployeeResponsibilities = 29,

        KeyPartnerships = 30,
        KeyPartnership = KeyPartnerships,
        KeyPartners = KeyPartnerships,

        RaiseAwareness = 31,
        MarketingChannels = RaiseAwareness,
        ConnectingWithCustomers = RaiseAwareness,

        Educate = 32,
        MarketingMarketingMessage = Educate,
        PromotionalChannels = Educate,

        StayInTouch = 33,
        MarketingPricing = StayInTouch,
        Channels = StayInTouch,

        CompanyCosts = 34,
        SalesAndSpendForecastCompanyCosts = CompanyCosts,
        BusinessBudget = CompanyCosts,

        CompanyAssets = 35,
        SalesAndSpendForecastCompanyAssets = CompanyAssets,
        BusinessAssetsView = CompanyAssets,

        CompanyDebts = 36,
        CompanyDebt = CompanyDebts,
        SalesAndSpendForecastCompanyDebt = CompanyDebts,
        BusinessDebtsView = CompanyDebts,

        SalesAndSpendForecastProducts = 37,
        CompanyIncomes = SalesAndSpendForecastProducts,
        BusinessFinanceIncome = SalesAndSpendForecastProducts,
        BusinessCompanyFinanceIncomeCosts = SalesAndSpendForecastProducts,

        SalesAndSpendForecastCompanyFunds = 38,
        BusinessIncomeStatement = SalesAndSpendForecastCompanyFunds,
        BI_ConfirmIncomeStatement = SalesAndSpendForecastCompanyFunds,

        SalesAndSpendForecastRecapitulation = 39,
        BusinessBalanceSheet = SalesAndSpendForecastRecapitulation,
        BusinessBalanceSheetView = SalesAndSpendForecastRecapitulation,
        CC_ViewFinanceSummary = SalesAndSpendForecastRecapitulation,

        /// <summary>
        /// VisionMissionValOverview, which the vision, mission and values page checks and records,
        /// has the same value 40 as MissionVisionValues. Casting a number outside 1 to 40 gives a
        /// value that Enum.IsDefined rejects.
        /// </summary>
        MissionVisionValues = 40,
        VisionMissionValOverview = MissionVisionValues
    }
}
