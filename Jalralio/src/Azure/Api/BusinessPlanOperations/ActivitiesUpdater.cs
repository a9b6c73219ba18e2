/*
 * Sends edited business-plan sections to a remote API as JSON PUT requests and returns whether the
 * write succeeded. A single record is wrapped in an UpdateBpItemPost under the matching property
 * and sent to a path built from its Id. A list is turned into a dictionary keyed by a resource
 * prefix plus each item's Id and sent to a bulk endpoint in one request. Products and partnerships
 * first load the current remote records through ActivitiesLoader and overwrite them slot by slot,
 * so the number of remote records stays the same. The class has no fields, so each method depends
 * only on its arguments, Http and ActivitiesLoader.
 */
namespace Jalralio.Azure.Api.BusinessPlanOperations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Jalralio.Common;
    using Jalralio.Common.Models;
    using Newtonsoft.Json;

    internal static class ActivitiesUpdater
    {
        /// <summary>
        /// Sends the company inside UpdateBpItemPost.Company to companies/{Id}.json and returns the
        /// Http result. Only a JsonException is turned into false; any other exception from
        /// serialization or the request reaches the caller.
        /// </summary>
        internal static async Task<bool> UpdateCompanyInfo(CompanyInfo companyInfo)
        {
            try
            {
                return await
                    Http.PutJsonAsync(
                        $"companies/{companyInfo.Id}.json", JsonConvert.SerializeObject(new UpdateBpItemPost
                        {
                            Company = companyInfo
                        }));
            }
            catch (JsonException)
            {
            }
            // Reached only after a JsonException has been swallowed.
            return false;
        }

        internal static async Task<bool> UpdatePersonalValues(IEnumerable<Values> values)
        {
            try
            {
                // Each item becomes one property of a single JSON object, so Ids 4 and 7 give keys
                // "values_4" and "values_7". Two items with the same Id make ToDictionary throw an
                // ArgumentException, which the JsonException catch does not handle.
                var valuesData = values.ToDictionary(value => $"values_{value.Id}");

                return
                    await
                        Http.PutJsonAsync("values/bulk.json?bulk=1", JsonConvert.SerializeObject(valuesData));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        /// <summary>
        /// Same pattern as UpdateCompanyInfo, with the vision carried in UpdateBpItemPost.Vision.
        /// </summary>
        internal static async Task<bool> UpdateVision(Vision vision)
        {
            try
            {
                return await
                    Http.PutJsonAsync(
                        $"visions/{vision.Id}.json", JsonConvert.SerializeObject(new UpdateBpItemPost
                        {
                            Vision = vision
                        }));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        /// <summary>
        /// Same pattern as UpdateCompanyInfo, with the mission carried in UpdateBpItemPost.Mission.
        /// </summary>
        internal static async Task<bool> UpdateMission(Mission mission)
        {
            try
            {
                return await
                    Http.PutJsonAsync(
                        $"missions/{mission.Id}.json",
                        JsonConvert.SerializeObject(new UpdateBpItemPost
                        {
                            Mission = mission
                        }));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        internal static async Task<bool> UpdateCosts(IEnumerable<Cost> costs)
        {
            try
            {
                // Keys follow the "costs_{Id}" pattern used by every bulk method here, and
                // duplicate Ids throw before any request is sent.
                var costsData = costs.ToDictionary(c => $"costs_{c.Id}");

                return await Http.PutJsonAsync("costs/bulk.json?bulk=1", JsonConvert.SerializeObject(costsData));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        internal static async Task<bool> UpdatePersonalIncomes(IEnumerable<Income> incomes)
        {
            try
            {
                var incomesData = incomes.ToDictionary(i => $"incomes_{i.Id}");

                return await Http.PutJsonAsync("incomes/bulk.json?bulk=1", JsonConvert.SerializeObject(incomesData));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        internal static async Task<bool> UpdateAssets(IEnumerable<Asset> assets)
        {
            try
            {
                var assetsData = assets.ToDictionary(a => $"assets_{a.Id}");

                return await Http.PutJsonAsync("assets/bulk.json?bulk=1", JsonConvert.SerializeObject(assetsData));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        internal static async Task<bool> UpdateDebts(IEnumerable<Debt> debts)
        {
            try
            {
                var debtsData = debts.ToDictionary(debt => $"debts_{debt.Id}");

                return await Http.PutJsonAsync("debts/bulk.json?bulk=1", JsonConvert.SerializeObject(debtsData));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        /// <summary>
        /// The Industry record goes to the industries path, wrapped in UpdateBpItemPost.Industry.
        /// </summary>
        internal static async Task<bool> UpdateMarketAnalysis(Industry industry)
        {
            try
            {
                return await
                       Http.PutJsonAsync(
                           $"industries/{industry.Id}.json",
                           JsonConvert.SerializeObject(new UpdateBpItemPost
                           {
                               Industry = industry
                           }));
            }
            catch (JsonException)
            {
            }
            return false;
        }

        /// <summary>
        /// The CustomerAnalysis is sent as UpdateBpItemPost.CustomerProfile to the
        /// customer_profiles path.
        /// </summary>
        internal static async Task<bool> UpdateCustomerAnalysis(CustomerAnalysis customerAnalysis)
        {
            try
            {
                return await
                       Http.PutJsonAsync(
                           $"customer_profiles/{customerAnalysis.Id}.json",
                           JsonConvert.SerializeObject(new UpdateBpItemPost
                           {
                               CustomerProfile = customerAnalysis
                           }));
            }
            catch (JsonException)
            {
                
            }
            return false;
        }

        internal static async Task<bool> UpdateCustomerEducations(IEnumerable<CustomerEducation> educations)
        {
            try
            {
                var educationsData = educations.ToDictionary(e => $"educations_{e.Id}");

                return
                    await Http.PutJsonAsync("educations/bulk.json?bulk=1", JsonConvert.SerializeObject(educationsData));
            }
            catch (JsonException)
            {

            }
            return false;
        }

        internal static async Task<bool> UpdateCustomerInterests(IEnumerable<CustomerInterest> interests)
        {
            try
            {
                var interestsData = interests.ToDictionary(i => $"interests_{i.Id}");

                return
                    await Http.PutJsonAsync("interests/bulk.json?bulk=1", JsonConvert.SerializeObject(interestsData));
            }
            catch (JsonException)
            {

            }
            return false;
        }

        internal static async Task<bool> UpdateCustomerOccupations(IEnumerable<CustomerOccupation> occupations)
        {
            try
            {
                var occupationsData = occupations.ToDictionary(o => $"occupations_{o.Id}");

                return
                    await Http.PutJsonAsync("occupations/bulk.json?bulk=1", JsonConvert.SerializeObject(occupationsData));
            }
            catch (JsonException)
            {

            }
            return false;
        }

        internal static async Task<bool> UpdateCustomerPriorities(IEnumerable<CustomerPreference> priorities)
        {
            try
            {
                var prioritiesData = priorities.ToDictionary(p => $"priorities_{p.Id}");

                return
                    await Http.PutJsonAsync("priorities/bulk.json?bulk=1", JsonConvert.SerializeObject(prioritiesData));
            }
            catch (JsonException)
            {

            }
            return false;
        }

        internal static async Task<bool> UpdateSampleCustomers(IEnumerable<CustomerProfile> samples)
        {
            try
            {
                // The key prefix repeats the full resource name, customer_profile_samples, as the
                // endpoint path does.
                var samplesData = samples.ToDictionary(s => $"customer_profile_samples_{s.Id}");

                return
                    await
                    Http.PutJsonAsync("customer_profile_samples/bulk.json?bulk=1", JsonConvert.SerializeObject(samplesData));
            }
            catch (JsonException)
            {

            }
            return false;
        }

        internal static async Task<bool> UpdateCompetitiveAnalysis(CompetitiveAnalysis competitiveAnalysis)
        {
            try
            {
                // Unlike the single-record methods, the analysis is serialized directly without an
                // UpdateBpItemPost wrapper. The result of this first PUT is discarded, so the
                // method's return value reflects only the competitor bulk write that follows.
                await Http.PutJsonAsync(
                    $"near_by_competitors/{competitiveAnalysis.Id}.json",
                    JsonConvert.SerializeObject(competitiveAnalysis));

                var competitorsData = competitiveAnalysis.Competitors.ToDictionary(s => $"competitor_profiles_{s.Id}");

                return
                    await
                        Http.PutJsonAsync(
                            "competitor_profiles/bulk.json?bulk=1", JsonConvert.SerializeObject(competitorsData));
            }
            catch (JsonException)
            {

            }
            return false;
        }

        internal static async Task<bool> UpdateCompetitorsAttributes(CompetitiveAnalysis competitiveAnalysis)
        {
            // Reads exactly the first three competitors, so fewer than three entries throws and
            // attributes of any further competitors are not sent. This method and the ones below
            // have no try/catch, so serialization errors reach the caller.
            var competitorAttributes = competitiveAnalysis.Competitors[0].Attributes.ToList();
            competitorAttributes.AddRange(competitiveAnalysis.Competitors[1].Attributes.ToList());
            competitorAttributes.AddRange(competitiveAnalysis.Competitors[2].Attributes.ToList());

            // Attribute Ids must be unique across all three competitors combined, or ToDictionary
            // throws.
            var data = competitorAttributes.ToDictionary(s => $"competitor_attributes_{s.Id}");

            return
                await
                    Http.PutJsonAsync(
                        "competitor_attributes/bulk.json?bulk=1", JsonConvert.SerializeObject(data));
        }

        internal static async Task<bool> UpdateMarketingChannels(IEnumerable<MarketingChannel> channels)
        {
            var channelsData = channels.ToDictionary(c => $"marketing_channels_{c.Id}");

            return
                await
                    Http.PutJsonAsync("marketing_channels/bulk.json?bulk=1", JsonConvert.SerializeObject(channelsData));
        }

        /// <summary>
        /// Local products are copied onto the existing remote product records by position. Local
        /// products beyond the remote count are dropped, and surplus remote records are blanked.
        /// Each distinct category name claims the next remote category in order, and unclaimed
        /// categories are cleared. Example: local categories "A","A","B" with 5 remote products and
        /// 4 remote categories. Slot 0 claims category 0 for "A", and slot 1 reuses it. Slot 2
        /// claims category 1 for "B". Blank slots 3 and 4 keep "B", and categories 2 and 3 are
        /// cleared.
        /// </summary>
        internal static async Task<bool> UpdateProducts(int studentId, List<Product> products)
        {
            // Maps each category name to the Id of the remote category it claimed.
            var categoryIds = new Dictionary<string, int>();

            var remoteCategories = await ActivitiesLoader.GetCategories(studentId);

            var remoteProducts = await ActivitiesLoader.GetProducts(studentId, true);

            // Index of the next unclaimed remote category. After the loop, it equals the number of
            // categories in use.
            var j = 0;
            // Not reset in the blanking branch, so blanked product slots inherit the last local
            // product's category. If no local products exist, the empty name claims the first
            // category.
            var categoryName = string.Empty;

            for (var i = 0; i < remoteProducts.Count; i++)
            {
                var product = remoteProducts[i];

                if (i < products.Count)
                {
                    product.Name = products[i].Name;
                    product.Price = products[i].Price;
                    product.PricePer = products[i].PricePer;
                    product.ProfitAmount = products[i].ProfitAmount;
                    product.ProfitFrequency = products[i].ProfitFrequency;
                    product.SelectedAsProfitableItem = products[i].SelectedAsProfitableItem;
                    categoryName = products[i].CategoryName;
                }
                else
                {
                    product.Name = string.Empty;
                    product.Price = 0;
                    product.PricePer = string.Empty;
                    product.ProfitAmount = 0;
                    product.ProfitFrequency = 0;
                    product.SelectedAsProfitableItem = false;
                }

                // A new name needs a free remote category. More distinct names than remote
                // categories makes remoteCategories[j] throw, and a null name throws as a
                // dictionary key.
                if (!categoryIds.ContainsKey(categoryName))
                {
                    categoryIds[categoryName] = remoteCategories[j].Id;
                    remoteCategories[j].Name = categoryName;
                    remoteCategories[j].SelectedAsCategory = true;
                    j++;
                }

                product.CategoryId = categoryIds[categoryName];
            }

            // Categories not claimed above are emptied and deselected, so they are still sent but
            // hold nothing.
            for (var i = j; i < remoteCategories.Count; i++)
            {
                remoteCategories[i].Name = "";
                remoteCategories[i].SelectedAsCategory = false;
            }

            var categoryData = remoteCategories.ToDictionary(c => $"categories_{c.Id}");

            var productsData = remoteProducts.ToDictionary(p => $"items_{p.Id}");

            // Categories are written before items so the CategoryIds assigned above refer to
            // updated categories. The result of this PUT is ignored.
            await Http.PutJsonAsync("categories/bulk?bulk=1", JsonConvert.SerializeObject(categoryData));
            
            return await Http.PutJsonAsync("items/bulk?bulk=1", JsonConvert.SerializeObject(productsData));
        }

        /// <summary>
        /// Overwrites remote partnership slots by position, as UpdateProducts does. With 3 remote
        /// slots and 1 local partnership, slot 0 takes its Name and Type and slots 1 and 2 get
        /// empty strings. Extra local partnerships are dropped.
        /// </summary>
        internal static async Task<bool> UpdatePartnerships(int studentId, List<KeyPartnership> partnerships)
        {
            var remotePartnerships = await ActivitiesLoader.GetPartnerships(studentId, true);

            for (var i = 0; i < remotePartnerships.Count; i++)
            {
                remotePartnerships[i].Name = i < partnerships.Count ? partnerships[i].Name : string.Empty;
                remotePartnerships[i].Type = i < partnerships.Count ? partnerships[i].Type : string.Empty;
            }
                

            var partnershipsData = remotePartnerships.ToDictionary(p => $"partnerships_{p.Id}");

            return await Http.PutJsonAsync("partnerships/bulk?bulk=1", JsonConvert.SerializeObject(partnershipsData));
        }

        internal static async Task<bool> UpdateValuePropositions(IEnumerable<ValueProposition> valuePropositions)
        {
            // Keys use the "value_propositions_{Id}" pattern, and duplicate Ids throw before the
            // request.
            var factorsData = valuePropositions.ToDictionary(value => $"value_propositions_{value.Id}");

            return await Http.PutJsonAsync("value_propositions/bulk.json?bulk=1", JsonConvert.SerializeObject(factorsData));
        }

        internal static async Task<bool> UpdateEmployeesEducation(IEnumerable<EmployeeEducation> educations)
        {
            // Uses the same endpoint and "educations_" key prefix as UpdateCustomerEducations,
            // here with EmployeeEducation items.
            var educationsData = educations.ToDictionary(value => $"educations_{value.Id}");

            return await Http.PutJsonAsync("educations/bulk.json?bulk=1", JsonConvert.SerializeObject(educationsData));
        }

        internal static async Task<bool> UpdateTeam(IEnumerable<Employee> employees)
        {
            var employeesData = employees.ToDictionary(value => $"employees_{value.Id}");

            return await Http.PutJsonAsync("employees/bulk.json?bulk=1", JsonConvert.SerializeObject(employeesData));
        }

        internal static async Task<bool> UpdateKeyActivities(IEnumerable<KeyActivity> activities)
        {
            // KeyActivity items are sent to the responsibilities endpoint under
            // "responsibilities_{Id}" keys.
            var activitiesData = activities.ToDictionary(value => $"responsibilities_{value.Id}");

            return await Http.PutJsonAsync("responsibilities/bulk.json?bulk=1", JsonConvert.SerializeObject(activitiesData));
        }

        internal static async Task<bool> UpdateEmployeesActivities(IEnumerable<EmployeeResponsibility> responsibilities)
        {
            // Keys combine the employees_responsibilities resource name with each item's Id.
            var activitiesData = responsibilities.ToDictionary(value => $"employees_responsibilities_{value.Id}");

            return await Http.PutJsonAsync("employees_responsibilities/bulk.json?bulk=1", JsonConvert.SerializeObject(activitiesData));
        }
    }
}
