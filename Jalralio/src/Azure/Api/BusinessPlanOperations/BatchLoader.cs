/*
 * Assembles a BusinessPlan from one JSON document. GetBusinessPlan fetches the document for a
 * student, and BuildBusinessPlan fills each section through BatchActivitiesLoader, passing
 * returnAll on to the filtering loaders. GetActivities reads a student's activity list from a
 * separate path.
 */
using Jalralio.Common;
using Jalralio.Common.Models;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalralio.Azure.Api.BusinessPlanOperations
{
    public static class BatchLoader
    {
        internal static async Task<BusinessPlan> GetBusinessPlan(int studentId, int companyId)
        {
            // The request path uses only studentId; companyId is copied into the plan but does not
            // choose which document is read.
            var jObject =
                await Http.GetAsJObject($"business_plan_facade/{studentId}.json");
            
            // A null result from Http.GetAsJObject is passed on as a null plan instead of being
            // built.
            if (jObject == null)
                return null;

            return BuildBusinessPlan(studentId, companyId, jObject);
        }
        /// <summary>
        /// With returnAll true, every list section keeps its unfilled entries as well as the chosen
        /// ones.
        /// </summary>
        public static BusinessPlan BuildBusinessPlan(int studentId, int companyId, JObject jObject, bool returnAll = false)
        {
            // Team always passes true, so every employee is included whatever returnAll is, while
            // the other list sections follow returnAll.
            var businessPlan = new BusinessPlan
            {
                StudentId = studentId,
                CompanyId = companyId,
                CompanyInfo = BatchActivitiesLoader.GetStudentCompany(jObject),
                Values = BatchActivitiesLoader.GetPersonalValues(jObject, returnAll),
                Vision = BatchActivitiesLoader.GetVision(jObject),
                Mission = BatchActivitiesLoader.GetMission(jObject),
                PersonalCosts = BatchActivitiesLoader.GetPersonalCosts(jObject, returnAll),
                PersonalIncomes = BatchActivitiesLoader.GetPersonalIncomes(jObject, returnAll),
                PersonalAssets = BatchActivitiesLoader.GetPersonalAssets(jObject, returnAll),
                PersonalDebts = BatchActivitiesLoader.GetPersonalDebts(jObject, returnAll),
                MarketAnalysis = BatchActivitiesLoader.GetMarketAnalysis(jObject),
                CustomerAnalysis = BatchActivitiesLoader.GetCustomerAnalysis(jObject),
                CompetitiveAnalysis = BatchActivitiesLoader.GetCompetitorsAnalysis(jObject),
                Products = BatchActivitiesLoader.GetProducts(jObject, returnAll),
                ValuesPropositions = BatchActivitiesLoader.GetValuePropositions(jObject, returnAll),
                Channels = BatchActivitiesLoader.GetMarketingChannels(jObject, returnAll),
                Team = BatchActivitiesLoader.GetTeam(jObject, true),
                KeyActivities = BatchActivitiesLoader.GetKeyActivities(jObject, returnAll),
                KeyPartnerships = BatchActivitiesLoader.GetKeyPartnerships(jObject, returnAll),
                CompanyCosts = BatchActivitiesLoader.GetCompanyCosts(jObject, returnAll),
                CompanyAssets = BatchActivitiesLoader.GetCompanyAssets(jObject, returnAll),
                CompanyDebts = BatchActivitiesLoader.GetCompanyDebts(jObject, returnAll),
                ActivitiesOverview = BatchActivitiesLoader.GetActivitiesFromJson(jObject)
            };

            // CompanyIncomes is set after the initializer because it is derived from the loaded
            // Products, and an object initializer cannot read the object it is building.
            businessPlan.CompanyIncomes = BatchActivitiesLoader.GetCompanyIncomes(businessPlan.Products);
            return businessPlan;
        }
        internal static async Task<List<Activity>> GetActivities(int studentId)
        {
            // Deserializes straight into a list through Http.Get, unlike the plan path, which goes
            // through a JObject.
            var activities =
                await Http.Get<List<Activity>>($"students/{studentId}/activities.json");
            return activities;
        }
    }
}
