/*
 * Holds the JSON property names of a business-plan document; BatchActivitiesLoader indexes the
 * document with these constants to find each section.
 */
namespace Jalralio.Azure.Api.BusinessPlanOperations
{
    public class JsonName
    {
        /// <summary>
        /// Each value must match a key in the JSON exactly, including case, since JObject lookups
        /// by name are case-sensitive. COMPETITOR_ATTRIBUTES and EMPLOYEES_EDUCATIONS name objects
        /// whose entries are keyed by a competitor or employee id as a string; the others name a
        /// single section or a collection read whole.
        /// </summary>
        internal const string STUDENT = "student",
                              COMPANY = "company",
                              PERSONAL_VALUES = "values",
                              VISION = "vision",
                              MISSION = "mission",
                              STUDENT_COSTS = "student_costs",
                              STUDENT_INCOMES = "student_incomes",
                              STUDENT_ASSETS = "student_assets",
                              STUDENT_DEBTS = "student_debts",
                              INDUSTRY = "industry", 
                              CUSTOMER_PROFILE = "customer_profile", 
                              CUSTOMER_PROFILE_EDUCATIONS = "customer_profile_educations",
                              CUSTOMER_PROFILE_INTERESTS = "customer_profile_interests",
                              CUSTOMER_PROFILE_OCCUPATIONS = "customer_profile_occupations", 
                              CUSTOMER_PROFILE_PRIORITIES = "customer_profile_priorities",
                              CUSTOMER_PROFILE_SAMPLES = "customer_profile_samples",
                              NEAR_BY_COMPETITOR = "near_by_competitor", 
                              COMPETITOR_PROFILES = "competitor_profiles",
                              COMPETITOR_ATTRIBUTES = "competitor_attributes", 
                              CATEGORIES = "categories",
                              ITEMS = "items", 
                              VALUE_PROPOSITIONS = "value_propositions", 
                              MARKETING_CHANNELS = "marketing_channels",
                              EMPLOYEES = "employees", 
                              EMPLOYEES_EDUCATIONS = "employees_educations", 
                              RESPONSIBILITIES = "responsibilities", 
                              EMPLOYEES_RESPONSIBILITIES = "employees_responsibilities", 
                              COMPANY_COSTS = "company_costs", 
                              COMPANY_ASSETS = "company_assets", 
                              COMPANY_DEBTS = "company_debts", 
                              ACTIVITIES = "activities",
                              PARTNERSHIPS = "partnerships";
    }
}
