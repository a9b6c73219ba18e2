/*
 * Turns one business-plan JSON object into typed model objects, with one loader method per
 * section, each reading a top-level key through Newtonsoft's ToObject. List sections go through
 * GetAsList, which converts every child token under a key. Its one-key form reads a flat
 * collection, and its two-key form reads a collection nested under an id string. Most list loaders
 * drop entries that look unfilled (zero amount or rank, empty name, not selected) unless returnAll
 * is true. Composite sections such as customer and competitor analysis read several keys and
 * attach child lists to the parent object. No state is kept between calls, so the methods can run
 * in any order.
 */
using System.Collections.Generic;
using System.Linq;
using Jalralio.Common;
using Jalralio.Common.Models;
using Newtonsoft.Json.Linq;
namespace Jalralio.Azure.Api.BusinessPlanOperations
{
    internal static class BatchActivitiesLoader
    {
        internal static CompanyInfo GetStudentCompany(JObject jObject)
        {
            // The company key must exist, because the indexer's result is dereferenced without a
            // null check; the same holds for vision, mission and industry.
            return jObject[JsonName.COMPANY].ToObject<CompanyInfo>();
        }

        internal static List<Values> GetPersonalValues(JObject jObject, bool returnAll = false)
        {
            var values = GetAsList<Values>(jObject, JsonName.PERSONAL_VALUES);
            if (!returnAll)
            {
                // Keeps only values with a PersonalRank above zero, so a rank of 0 or below counts
                // as not chosen; FindAll returns a new list holding the same objects.
                return values.FindAll(v => v.PersonalRank > 0);
            }

            return values;
        }

        internal static Vision GetVision(JObject jObject)
        {
            return jObject[JsonName.VISION].ToObject<Vision>();
        }

        internal static Mission GetMission(JObject jObject)
        {
            return jObject[JsonName.MISSION].ToObject<Mission>();
        }

        internal static List<Cost> GetPersonalCosts(JObject jObject, bool returnAll = false)
        {
            var costs = GetAsList<Cost>(jObject, JsonName.STUDENT_COSTS);
            if (!returnAll)
            {
                // Amount must be strictly positive, so a cost of 0 is dropped, as is any negative
                // amount; incomes, assets and debts below use the same rule.
                return costs.FindAll(c => c.Amount > 0);
            }

            return costs;
        }

        internal static List<Income> GetPersonalIncomes(JObject jObject, bool returnAll = false)
        {
            var incomes = GetAsList<Income>(jObject, JsonName.STUDENT_INCOMES);
            if (!returnAll)
            {
                return incomes.FindAll(c => c.Amount > 0);
            }

            return incomes;
        }

        internal static List<Asset> GetPersonalAssets(JObject jObject, bool returnAll = false)
        {
            var assets = GetAsList<Asset>(jObject, JsonName.STUDENT_ASSETS);
            if (!returnAll)
            {
                return assets.FindAll(c => c.Amount > 0);
            }

            return assets;
        }

        internal static List<Debt> GetPersonalDebts(JObject jObject, bool returnAll = false)
        {
            var debts = GetAsList<Debt>(jObject, JsonName.STUDENT_DEBTS);
            if (!returnAll)
            {
                return debts.FindAll(c => c.Amount > 0);
            }

            return debts;
        }

        internal static Industry GetMarketAnalysis(JObject jObject)
        {
            return jObject[JsonName.INDUSTRY].ToObject<Industry>();
        }

        internal static CustomerAnalysis GetCustomerAnalysis(JObject jObject)
        {
            var customerAnalysis = jObject[JsonName.CUSTOMER_PROFILE].ToObject<CustomerAnalysis>();

            // A JSON null under customer_profile gives null here, and returning early avoids
            // setting child lists on a null object.
            if (customerAnalysis == null)
                return null;

            // The five child lists come from separate top-level keys, not from inside
            // customer_profile, and each one is filtered by its own selection rule because
            // returnAll is left false.
            customerAnalysis.Educations = GetCustomerEducation(jObject);
            customerAnalysis.Interests = GetCustomerInterests(jObject);
            customerAnalysis.Occupations = GetCustomerOccupations(jObject);
            customerAnalysis.BuyingFactors = GetCustomerPreferences(jObject);
            customerAnalysis.SampleCustomers = GetSampleCustomers(jObject);

            return customerAnalysis;
        }

        internal static CompetitiveAnalysis GetCompetitorsAnalysis(JObject jObject)
        {
            var compAnalysis = jObject[JsonName.NEAR_BY_COMPETITOR].ToObject<CompetitiveAnalysis>();

            if (compAnalysis == null)
                return null;

            // Competitors arrive sorted by ascending Id, so Take(3) keeps the three lowest Ids;
            // for Ids 5, 2, 9 and 1 the result holds 1, 2 and 5. A list with fewer than three is
            // kept whole.
            compAnalysis.Competitors = new List<Competitor>(GetCompetitors(jObject).Take(3));

            return compAnalysis;
        }

        private static List<Competitor> GetCompetitors(JObject jObject)
        {
            var competitors = GetAsList<Competitor>(jObject, JsonName.COMPETITOR_PROFILES);
            foreach (var c in competitors)
            {
                // Attributes are attached to every competitor before sorting and truncation,
                // including ones that Take(3) later cuts off.
                c.Attributes = GetCompetitorAttributes(jObject, c);
            }

            return competitors.OrderBy(c => c.Id).ToList();
        }

        private static List<CompetitorAttribute> GetCompetitorAttributes(JObject jObject, Competitor competitor)
        {
            // Attributes are grouped under competitor_attributes by the competitor's Id as a
            // string, for example key "7" for Id 7; a missing entry yields an empty list.
            return GetAsList<CompetitorAttribute>(jObject, JsonName.COMPETITOR_ATTRIBUTES, competitor.Id.ToString());
        }

        private static List<CustomerEducation> GetCustomerEducation(JObject jObject, bool returnAll = false)
        {
            var occupations = GetAsList<CustomerEducation>(jObject, JsonName.CUSTOMER_PROFILE_EDUCATIONS);
            if (!returnAll)
            {
                // Only educations flagged as chosen for the customer are kept; interests and
                // occupations below follow the same pattern with their own flags.
                return occupations.FindAll(e => e.SelectedAsCustomerEducation);
            }

            return occupations;
        }

        private static List<CustomerInterest> GetCustomerInterests(JObject jObject, bool returnAll = false)
        {
            var occupations = GetAsList<CustomerInterest>(jObject, JsonName.CUSTOMER_PROFILE_INTERESTS);
            if (!returnAll)
            {
                return occupations.FindAll(e => e.SelectedAsCustomerInterest);
            }

            return occupations;
        }

        private static List<CustomerOccupation> GetCustomerOccupations(JObject jObject, bool returnAll = false)
        {
            var occupations = GetAsList<CustomerOccupation>(jObject, JsonName.CUSTOMER_PROFILE_OCCUPATIONS);
            if (!returnAll)
            {
                return occupations.FindAll(e => e.SelectedAsCustomerOccupation);
            }

            return occupations;
        }
         
        private static List<CustomerProfile> GetSampleCustomers(JObject jObject)
        {
            return GetAsList<CustomerProfile>(jObject, JsonName.CUSTOMER_PROFILE_SAMPLES);
        }
        
        private static List<CustomerPreference> GetCustomerPreferences(JObject jObject, bool returnAll = false)
        {
            var priorities = GetAsList<CustomerPreference>(jObject, JsonName.CUSTOMER_PROFILE_PRIORITIES);
            if (!returnAll)
            {
                // A buying factor counts as chosen when its Rank is above zero.
                return priorities.FindAll(e => e.Rank > 0);
            }

            return priorities;
        }

        private static List<Category> GetCategories(JObject jObject)
        {
            var categories = GetAsList<Category>(jObject, JsonName.CATEGORIES);
            return categories;
        }

        internal static List<Product> GetProducts(JObject jObject, bool returnAll = false)
        {
            var categories = GetCategories(jObject);
            var product = GetAsList<Product>(jObject, JsonName.ITEMS);
            // Without returnAll, products with a null or empty Name are dropped before category
            // names are filled in.
            var list = returnAll
                ? product
                : product.FindAll(p => !string.IsNullOrEmpty(p.Name));

            foreach (var p in list)
            {
                // Looks up the category by Id; a product whose CategoryId matches no category gets
                // a null CategoryName rather than an error, and the first match wins if Ids
                // repeat.
                p.CategoryName = categories.Find(c => c.Id == p.CategoryId)?.Name;
            }

            return list;
        }

        internal static List<ValueProposition> GetValuePropositions(JObject jObject, bool returnAll = false)
        {
            var valuePropositions = GetAsList<ValueProposition>(jObject, JsonName.VALUE_PROPOSITIONS);
            if (!returnAll)
            {
                return valuePropositions.FindAll(v => v.Rank > 0);
            }

            return valuePropositions;
        }

        internal static List<MarketingChannel> GetMarketingChannels(JObject jObject, bool returnAll = false)
        {
            var valuePropositions = GetAsList<MarketingChannel>(jObject, JsonName.MARKETING_CHANNELS);
            if (!returnAll)
            {
                // A channel counts as chosen when OrderList is above zero.
                return valuePropositions.FindAll(v => v.OrderList > 0);
            }

            return valuePropositions;
        }

        internal static List<Employee> GetTeam(JObject jObject, bool returnAll = false)
        {
            var employees = GetAsList<Employee>(jObject, JsonName.EMPLOYEES);
            var selected = returnAll ? employees : employees.FindAll(e => e.Selected);
            // Loops over all employees, not just the selected ones; because FindAll keeps the same
            // Employee objects, the returned list sees these updates too.
            foreach (var e in employees)
            {
                // Takes the first education flagged Selected from the employee's entry under
                // employees_educations; when none is flagged, EducationLevel keeps its
                // deserialized value.
                var epmEducation = GetEmployeeEducation(jObject, e).Find(ed => ed.Selected);
                if (epmEducation != null)
                    e.EducationLevel = epmEducation?.EducationCode;
            }
            return selected;
        }
        
        private static List<EmployeeEducation> GetEmployeeEducation(JObject jObject, Employee employee)
        {
            return GetAsList<EmployeeEducation>(jObject, JsonName.EMPLOYEES_EDUCATIONS, employee.Id.ToString());
        }

        internal static List<KeyActivity> GetKeyActivities(JObject jObject, bool returnAll = false)
        {
            var responsibilities = GetAsList<KeyActivity>(jObject, JsonName.RESPONSIBILITIES);
            // The same returnAll flag filters the employee-responsibility links, so normally only
            // links marked SelectedAsResponsibility can assign an employee.
            var employeesResponsibilities = GetEmployeesResponsibilities(jObject, returnAll);

            foreach (var activity in responsibilities)
            {
                // Uses the first matching link, and an activity with no link gets EmployeeId -1;
                // links from responsibility 4 to employees 10 and 12, in that order, give activity
                // 4 EmployeeId 10.
                var empRes = employeesResponsibilities.Find(e => e.ResponsibilityId == activity.Id);
                activity.EmployeeId = empRes?.EmployeeId ?? -1;
            }

            // Employee ids are assigned before this filter, so each kept activity already carries
            // its link.
            if (!returnAll)
            {
                return responsibilities.FindAll(a => a.Selected);
            }

            return responsibilities;
        }

        internal static List<KeyPartnership> GetKeyPartnerships(JObject jObject, bool returnAll = false)
        {
            var responsibilities = GetAsList<KeyPartnership>(jObject, JsonName.PARTNERSHIPS);
            // Partnerships with a null or empty Name are dropped unless returnAll is set.
            if (!returnAll)
                return responsibilities.FindAll(p => !string.IsNullOrEmpty(p.Name));
            return responsibilities;
        }

        private static List<EmployeeResponsibility> GetEmployeesResponsibilities(JObject jObject, bool returnAll = false)
        {
            var empResp = GetAsList<EmployeeResponsibility>(jObject, JsonName.EMPLOYEES_RESPONSIBILITIES);
            if (!returnAll)
            {
                return empResp.FindAll(e => e.SelectedAsResponsibility);
            }

            return empResp;
        }

        internal static List<Cost> GetCompanyCosts(JObject jObject, bool returnAll = false)
        {
            var costs = GetAsList<Cost>(jObject, JsonName.COMPANY_COSTS);
            if (!returnAll)
            {
                return costs.FindAll(c => c.Amount > 0);
            }

            return costs;
        }

        internal static List<Income> GetCompanyIncomes(List<Product> products)
        {
            // Builds company incomes from products flagged SelectedAsProfitableItem rather than
            // from a JSON key, copying profit amount, code, name as Literal and profit frequency;
            // products the caller has already filtered out are not seen here.
            var incomes = products.FindAll(p => p.SelectedAsProfitableItem).Select(p => new Income
            {
                Amount = p.ProfitAmount,
                Code = p.Code,
                Literal = p.Name,
                Frequency = p.ProfitFrequency
            });
            return incomes.ToList();
        }

        internal static List<Asset> GetCompanyAssets(JObject jObject, bool returnAll = false)
        {
            var assets = GetAsList<Asset>(jObject, JsonName.COMPANY_ASSETS);
            if (!returnAll)
            {
                return assets.FindAll(c => c.Amount > 0);
            }

            return assets;
        }

        internal static List<Debt> GetCompanyDebts(JObject jObject, bool returnAll = false)
        {
            var debts = GetAsList<Debt>(jObject, JsonName.COMPANY_DEBTS);
            if (!returnAll)
            {
                return debts.FindAll(c => c.Amount > 0);
            }

            return debts;
        }

        internal static List<Activity> GetActivitiesFromJson(JObject jObject)
        {
            var activities = GetAsList<Activity>(jObject, JsonName.ACTIVITIES);
            return activities;
        }
        
        #region Helpers
        private static List<T> GetAsList<T>(JObject jObject, string key)
        {
            // The key must be present, since Children() is called on the indexer result directly;
            // each child token is converted on its own, in document order.
            var obj = jObject[key].Children().ToList();
            var list = new List<T>();
            foreach (var j in obj)
            {
                var o = j.ToObject<T>();
                list.Add(o);
            }
            return list;
        }

        private static List<T> GetAsList<T>(JObject jObject, string key1, string key2)
        {
            // key1 must exist, but a missing key2 under it gives null and so an empty list instead
            // of an exception.
            var t = jObject[key1][key2];
            if (t == null)
            {
                return new List<T>();
            }

            var children = t.Children().ToList();
            var list = new List<T>();
            foreach (var j in children)
            {
                var o = j.ToObject<T>();
                list.Add(o);
            }

            return list;
        }
        #endregion
    }
}
