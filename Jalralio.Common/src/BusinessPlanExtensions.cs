/*
 * Fills and checks the sections of a BusinessPlan. UpdateSection takes a section tag and its JSON
 * text, deserializes the text with Json.NET into that section's model type, and replaces the
 * plan's property. It returns false when parsing fails or yields null. The Is...Complete methods
 * read the plan back and test each section against a fixed rule, such as a non-empty list, an
 * exact count or percentages totalling 100. The grouped checks for market analysis, products and
 * services, and operations require all of their sub-checks to pass. Most checks read their section
 * without a null test, so those objects and lists must exist first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalralio.Common.Models;
using Newtonsoft.Json;

using Jalralio.Common.enums;



namespace Jalralio.Common

{
    /// <summary>
    /// Stateless extension methods; each one reads or writes only the plan passed in.
    /// </summary>
    public static class BusinessPlanExtensions
    {

        /// <summary>
        /// Replaces one plan section with the payload parsed as that section's type. Every case
        /// deserializes before assigning and assigns only a non-null result, so a false return
        /// leaves the plan unchanged. JSON text of null yields a null object and returns false.
        /// Malformed JSON raises a JsonException, which the handler below turns into false. The
        /// listed summary sections return true without parsing, and an unlisted tag throws an
        /// exception that escapes to the caller.
        /// </summary>
        public static bool UpdateSection(this BusinessPlan plan, BpSection section, string jsonData)
        {
            try
            {
                switch (section)
                {
                    case BpSection.CompanyInfo:

                        // Parsing happens before the plan is touched, so a failed parse keeps the
                        // previous CompanyInfo.
                        var companyInfo = JsonConvert.DeserializeObject<CompanyInfo>(jsonData);
                        if (companyInfo == null)
                            return false;
                        plan.CompanyInfo = companyInfo;
                        break;
                    case BpSection.Values:
                        // The whole list is replaced rather than merged; a payload of [] parses to
                        // an empty list and clears the section.
                        var personalValues = JsonConvert.DeserializeObject<List<Values>>(jsonData);
                        if (personalValues == null)
                            return false;
                        plan.Values = personalValues;
                        break;
                    case BpSection.Vision:
                        var vision = JsonConvert.DeserializeObject<Vision>(jsonData);
                        if (vision == null)
                            return false;
                        plan.Vision = vision;
                        break;
                    case BpSection.Mission:
                        var mission = JsonConvert.DeserializeObject<Mission>(jsonData);
                        if (mission == null)
                            return false;
                        plan.Mission = mission;
                        break;
                    // Parsed as the same List<Values> and stored in plan.Values, so this section
                    // and the Values section overwrite each other.
                    case BpSection.SharedValues:
                        var sharedValues = JsonConvert.DeserializeObject<List<Values>>(jsonData);
                        if (sharedValues == null)
                            return false;
                        plan.Values = sharedValues;
                        break;
                    case BpSection.PersonalCosts:
                        var personalCosts = JsonConvert.DeserializeObject<List<Cost>>(jsonData);
                        if (personalCosts == null)
                            return false;
                        plan.PersonalCosts = personalCosts;
                        break;
                    case BpSection.PersonalIncomes:
                        var personalIncomes = JsonConvert.DeserializeObject<List<Income>>(jsonData);
                        if (personalIncomes == null)
                            return false;
                        plan.PersonalIncomes = personalIncomes;
                        break;
                    case BpSection.PersonalAssets:
                        var personalAssets = JsonConvert.DeserializeObject<List<Asset>>(jsonData);
                        if (personalAssets == null)
                            return false;
                        plan.PersonalAssets = personalAssets;
                        break;
                    case BpSection.PersonalDebts:
                        var personalDebts = JsonConvert.DeserializeObject<List<Debt>>(jsonData);
                        if (personalDebts == null)
                            return false;
                        plan.PersonalDebts = personalDebts;
                        break;
                    case BpSection.MarketAnalysis:
                        // The payload is an Industry object, whose codes and ratings are what
                        // IsMarketAnalysisSubSectionComplete checks.
                        var marketAnalysis = JsonConvert.DeserializeObject<Industry>(jsonData);
                        if (marketAnalysis == null)
                            return false;
                        plan.MarketAnalysis = marketAnalysis;
                        break;
                    case BpSection.CustomerAnalysis:
                        var customerAnalysis = JsonConvert.DeserializeObject<CustomerAnalysis>(jsonData);
                        if (customerAnalysis == null)
                            return false;
                        plan.CustomerAnalysis = customerAnalysis;
                        break;
                    case BpSection.CompetitiveAnalysis:
                        var competitiveAnalysis = JsonConvert.DeserializeObject<CompetitiveAnalysis>(jsonData);
                        if (competitiveAnalysis == null)
                            return false;
                        plan.CompetitiveAnalysis = competitiveAnalysis;
                        break;
                    case BpSection.CompetitorFocus:
                        // Same type and target as CompetitiveAnalysis, so either payload replaces
                        // the whole competitor list, including the attribute selections that
                        // IsCompetitiveFocusComplete counts.
                        var competitorFocus = JsonConvert.DeserializeObject<CompetitiveAnalysis>(jsonData);
                        if (competitorFocus == null)
                            return false;
                        plan.CompetitiveAnalysis = competitorFocus;
                        break;
                    case BpSection.Products:
                        var products = JsonConvert.DeserializeObject<List<Product>>(jsonData);
                        if (products == null)
                            return false;
                        plan.Products = products;
                        break;
                    case BpSection.CustomerPriorities:
                        var customerPriorities = JsonConvert.DeserializeObject<List<CustomerPriority>>(jsonData);
                        if (customerPriorities == null)
                            return false;
                        plan.CustomerPriorities = customerPriorities;
                        break;
                    case BpSection.ValuesPropositions:
                        var valuesPropositions = JsonConvert.DeserializeObject<List<ValueProposition>>(jsonData);
                        if (valuesPropositions == null)
                            return false;
                        plan.ValuesPropositions = valuesPropositions;
                        break;
                    case BpSection.BrandValues:
                        var brandValues = JsonConvert.DeserializeObject<List<BrandValue>>(jsonData);
                        if (brandValues == null)
                            return false;
                        plan.BrandValues = brandValues;
                        break;
                    case BpSection.OperatingHours:
                        var operatingHours = JsonConvert.DeserializeObject<List<OperatingHour>>(jsonData);
                        if (operatingHours == null)
                            return false;
                        plan.OperatingHours = operatingHours;
                        break;
                    case BpSection.Team:
                        var team = JsonConvert.DeserializeObject<List<Employee>>(jsonData);
                        if (team == null)
                            return false;
                        plan.Team = team;
                        break;
                    case BpSection.KeyActivities:
                        var keyActivities = JsonConvert.DeserializeObject<List<KeyActivity>>(jsonData);
                        if (keyActivities == null)
                            return false;
                        plan.KeyActivities = keyActivities;
                        break;
                    case BpSection.CompanyResponsibilities:
                        var companyResponsibilities = JsonConvert.DeserializeObject<List<Responsibility>>(jsonData);
                        if (companyResponsibilities == null)
                            return false;
                        plan.CompanyResponsibilities = companyResponsibilities;
                        break;
                    case BpSection.EmployeeResponsibilities:
                        var employeeResponsibilities = JsonConvert.DeserializeObject<List<EmployeeResponsibility>>(jsonData);
                        if (employeeResponsibilities == null)
                            return false;
                        plan.EmployeeResponsibilities = employeeResponsibilities;
                        break;
                    case BpSection.CompanyCosts:
                        var companyCosts = JsonConvert.DeserializeObject<List<Cost>>(jsonData);
                        if (companyCosts == null)
                            return false;
                        plan.CompanyCosts = companyCosts;
                        break;
                    case BpSection.CompanyIncomes:
                        // Parsed as a product list and stored in plan.Products, the same property
                        // the Products section writes.
                        var companyIncomes = JsonConvert.DeserializeObject<List<Product>>(jsonData);
                        if (companyIncomes == null)
                            return false;
                        plan.Products = companyIncomes;
                        break;
                    case BpSection.CompanyAssets:
						var companyAssets = JsonConvert.DeserializeObject<List<Asset>>(jsonData);
                        if (companyAssets == null)
                            return false;
                        plan.CompanyAssets = companyAssets;
                        break;
                    case BpSection.CompanyDebt:
                        var companyDebt = JsonConvert.DeserializeObject<List<Debt>>(jsonData);
                        if (companyDebt == null)
                            return false;
                        plan.CompanyDebts = companyDebt;
                        break;
                    // These sections have no property of their own here; jsonData is ignored and
                    // the method returns true.
                    case BpSection.MissionVisionValues:
                    case BpSection.PersonalIncomeStatement:
                    case BpSection.PersonalBalanceSheet:
                    case BpSection.UniqueValueProposition:
                    case BpSection.StrengthsAndWeaknesses:
                    case BpSection.BusinessIncomeStatement:
                    case BpSection.BusinessBalanceSheet:
                        break;
                    default:
                        // A plain Exception rather than a JsonException, so the catch below does
                        // not handle it.
                        throw new Exception("Business Plan Section type not supported");
                }
            }
            catch (JsonException)
            {
                // Reached for malformed or mistyped JSON, such as a string where a list is
                // expected, before any assignment.
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null plan or null CompanyInfo counts as incomplete. Name and Description must both be
        /// non-empty, but whitespace-only text passes because only IsNullOrEmpty is used.
        /// </summary>
        public static bool IsCompanyInfoComplete(this BusinessPlan bp)
            {
	            if (bp?.CompanyInfo == null)
		            return false;

	            if (String.IsNullOrEmpty(bp.CompanyInfo.Name))
		            return false;

	            if (String.IsNullOrEmpty(bp.CompanyInfo.Description))
		            return false;

	            return true;
            }

        public static bool IsPersonalValuesSectionComplete(this BusinessPlan bp)
            {
                // One entry is enough; Values must be non-null because Count is read directly.
                return bp.Values.Count != 0;
            }

        public static bool IsVisionComplete(this BusinessPlan bp)
            {
                // A missing Vision makes ?. yield null, which IsNullOrWhiteSpace treats as blank,
                // so the result is false; a vision made only of spaces also fails.
                return !String.IsNullOrWhiteSpace(bp.Vision?.SelectedVision);
            }

        public static bool IsMissionComplete(this BusinessPlan bp)
            {
                // Applies the same rule as IsVisionComplete to CompanyMission.
                return !String.IsNullOrWhiteSpace(bp.Mission?.CompanyMission);
            }

        /// <summary>
        /// All three sub-checks run before their results are combined, so a null section read by
        /// any of them throws even when an earlier check has already failed.
        /// </summary>
        public static bool IsMarketAnalysisComplete(this BusinessPlan bp) {
            var verifyMarket = IsMarketAnalysisSubSectionComplete(bp);
            var verifyCustomer = IsCustomerAnalysisComplete(bp);
            var verifyCompetitive = IsCompetitiveAnalysisComplete(bp);

            if (verifyMarket && verifyCustomer && verifyCompetitive)
                return true;
            else {
                return false;
            }
        }

        /// <summary>
        /// Both codes must be non-empty, and each of the five ratings must differ from -1; any
        /// other value passes, 0 included. For example, with both codes set, Growth 0 and the other
        /// ratings 3 returns true, while Volatility -1 returns false.
        /// </summary>
        public static bool IsMarketAnalysisSubSectionComplete(this BusinessPlan bp)
        {
                    if (String.IsNullOrEmpty(bp.MarketAnalysis.SegmentCode))
                        return false;

                    if (String.IsNullOrEmpty(bp.MarketAnalysis.IndustryCode))
                        return false;

                    if (bp.MarketAnalysis.Growth == -1)
                        return false;

                    if (bp.MarketAnalysis.MarketAge == -1)
                        return false;

                    if (bp.MarketAnalysis.Regulations == -1)
                        return false;

                    if (bp.MarketAnalysis.Volatility == -1)
                        return false;

                    if (bp.MarketAnalysis.Competitors == -1)
                        return false;


                    return true;
            }

        public static bool IsCustomerAnalysisComplete(this BusinessPlan bp)
            {

                // The four Percent fields must total exactly 100: 40+30+20+10 passes, while
                // 40+30+20+5 = 95 fails, as does any total above 100.
                if ((bp.CustomerAnalysis.PercentWalk + 
                     bp.CustomerAnalysis.PercentShortDrive + 
                     bp.CustomerAnalysis.PercentLongDrive + 
                     bp.CustomerAnalysis.PercentOnline) != 100)
                    return false;


                // At least three sample customers are also required; SampleCustomers must be
                // non-null.
                if (bp.CustomerAnalysis.SampleCustomers.Count < 3)
                    return false;

                return true;
            }

        /// <summary>
        /// Requires exactly eight buying factors, so seven or nine fail. A null CustomerAnalysis or
        /// BuyingFactors turns the test into null == 8, which is false. None of the grouped checks
        /// calls this method.
        /// </summary>
        public static bool IsCustomerPreferencesComplete(this BusinessPlan bp)
            {
		        if (bp.CustomerAnalysis?.BuyingFactors?.Count == 8)
            return true;

		        return false;
            }

        public static bool IsCompetitiveAnalysisComplete(this BusinessPlan bp)
            {
                var competitors = bp.CompetitiveAnalysis.Competitors;

                // Count is tested first and && short-circuits, so indexes 0 to 2 are read only
                // when exactly three competitors exist; a fourth competitor makes the section
                // incomplete.
                var included = competitors.Count == 3 &&
                                    !String.IsNullOrEmpty(competitors[0].Name) &&
                                    !String.IsNullOrEmpty(competitors[1].Name) &&
                                    !String.IsNullOrEmpty(competitors[2].Name);

                return included;
            }

        /// <summary>
        /// Each of exactly three competitors needs exactly five attributes with Selected true. The
        /// nested tests stop at the first competitor that misses, so counts of 5, 4 and 5 return
        /// false after the second. IsMarketAnalysisComplete does not call this method.
        /// </summary>
        public static bool IsCompetitiveFocusComplete(this BusinessPlan bp)
            {
                var competitors = bp.CompetitiveAnalysis.Competitors;

                // Verify we have 3 competitors
                if (competitors.Count == 3)
                {
                    // Veify the number of Attributes for the first of 3 competitors
                    var count = competitors[0].Attributes.FindAll(a => a.Selected == true).Count;
                    if (count == 5)
                    {
                        // Veify the number of Attributes for the second of 3 competitors
                        count = competitors[1].Attributes.FindAll(a => a.Selected == true).Count;
                        if (count == 5)
                        {
                            // Veify the number of Attributes for the third of 3 competitors
                            count = competitors[2].Attributes.FindAll(a => a.Selected == true).Count;
                            if (count == 5)
                                return true;
                        }
                    }
                }

                return false;
            }
        /// <summary>
        /// Both Products and ValuesPropositions must be non-empty, and both checks run before the
        /// results are combined.
        /// </summary>
        public static bool IsProductAndServicesComplete(this BusinessPlan bp) {
            var verifyProductAndServices = IsProductsComplete(bp);
            var verifyValueProposition = IsValuePropositionComplete(bp);
            if (verifyProductAndServices && verifyValueProposition)
                return true;
            else {
                return false;
            }
        }

        /// <summary>
        /// The CompanyIncomes section also writes Products, so either payload can satisfy this
        /// check.
        /// </summary>
        public static bool IsProductsComplete(this BusinessPlan bp)
            {
                if (bp.Products.Count  == 0)
                    return false;
                

                return true;
            }

        /// <summary>
        /// One value proposition is enough; the list must be non-null.
        /// </summary>
        public static bool IsValuePropositionComplete(this BusinessPlan bp)
            {
                if (bp.ValuesPropositions.Count == 0)
                    return false;

                return true;
            }

        /// <summary>
        /// Team, key activities and key partnerships are all evaluated first, so a null list in a
        /// later check throws even when Team has already failed.
        /// </summary>
        public static bool IsOperationsComplete(this BusinessPlan bp) {
            var verifyTeam = IsTeamComplete(bp);
            var verifyKeyActivities = IsKeyActivitiesComplete(bp);
            var verifyKeyPartnerships = IsKeyPartnershipsComplete(bp);

            if (verifyTeam && verifyKeyActivities && verifyKeyPartnerships) {
                return true;
            }
            else {
                return false;
            }
        }

        public static bool IsTeamComplete(this BusinessPlan bp)
            {
                // Only employees with Selected set count toward completeness.
                var extList = bp.Team?.FindAll(e => e.Selected);

                // A null Team makes extList null, and null == 0 is false, so the method returns
                // true; only a non-null team with no selected employee returns false.
                if (extList?.Count == 0)
                    return false;

                return true;
            }

        public static bool IsKeyActivitiesComplete(this BusinessPlan bp)
            {
                // An empty list is incomplete; KeyActivities must be non-null.
                if (bp.KeyActivities.Count == 0)
                    return false;

                return true;
            }

        public static bool IsKeyPartnershipsComplete(this BusinessPlan bp)
            {
                // Applies the same rule to KeyPartnerships: at least one entry in a non-null list.
                if (bp.KeyPartnerships.Count == 0)
                    return false;

                return true;
            }






    }
}
