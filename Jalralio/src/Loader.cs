/*
 * Assembles a student's business plan by fetching each section from the API through Http.Get.
 * GetBusinessPlan awaits the ActivitiesLoader calls one after another, then derives company
 * incomes from the loaded products; any exception anywhere yields null for the whole plan. Company
 * paths are built from studentId too, and companyId is only copied into the plan. Most list
 * loaders take returnAll: when false they keep only entries the user chose (positive amount or
 * rank, a selection flag, a non-empty name), and a null response passes through unfiltered. Some
 * loaders make one follow-up request per item to attach child data such as competitor attributes
 * or employee education.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Threading.Tasks; using Jalralio.Common; using Jalralio.Common.Models; namespace Jalralio.Azure.Api.BusinessPlanOperations { internal static class Loader { internal static async Task<BusinessPlan> GetBusinessPlan(int studentId, int companyId) { try { var plan = new BusinessPlan { StudentId = studentId, CompanyId = companyId, CompanyInfo = await ActivitiesLoader.GetStudentCompanyAsync(studentId), Values = await ActivitiesLoader.GetPersonalValues(studentId), Vision = await ActivitiesLoader.GetVision(studentId), Mission = await ActivitiesLoader.GetMission(studentId), PersonalCosts = await ActivitiesLoader.GetPersonalCosts(studentId), PersonalIncomes = await ActivitiesLoader.GetPersonalIncomes(studentId), PersonalAssets = await ActivitiesLoader.GetPersonalAssets(studentId), PersonalDebts = await ActivitiesLoader.GetPersonalDebts(studentId), MarketAnalysis = await ActivitiesLoader.GetMarketAnalysis(studentId), CustomerAnalysis = await ActivitiesLoader.GetCustomerAnalysis(studentId), CompetitiveAnalysis = await ActivitiesLoader.GetCompetitorsAnalysis(studentId), Products = await ActivitiesLoader.GetProducts(studentId), ValuesPropositions = await ActivitiesLoader.GetValuePropositions(studentId), Channels = await ActivitiesLoader.GetMarketingChannels(studentId), Team = await ActivitiesLoader.GetTeam(studentId, true),
                    KeyActivities = await ActivitiesLoader.GetKeyActivities(studentId), CompanyCosts = await ActivitiesLoader.GetCompanyCosts(studentId), CompanyAssets = await ActivitiesLoader.GetCompanyAssets(studentId), CompanyDebts = await ActivitiesLoader.GetCompanyDebts(studentId), ActivitiesOverview = await GetActivities(studentId)
                };
                // Derived from plan.Products, so it must run after the initializer has loaded
                // products; with null products the incomes are null too.
                plan.CompanyIncomes = ActivitiesLoader.GetCompanyIncomes(plan.Products);  // this method should run after the products had been loaded
                return plan;
            }
            catch (Exception)
            {
                // Sections loaded before the failure are discarded; callers get no partial plan.
                return null;
            }
        }

        /// <summary>
        /// Returned unfiltered, exactly as Http.Get yields it.
        /// </summary>
        internal static async Task<List<Activity>> GetActivities(int studentId)
        {
            return await Http.Get<List<Activity>>($"students/{studentId}/activities.json");
        }

        /// <summary>
        /// Passes returnAll as true, so every employee is returned with its education level filled
        /// in.
        /// </summary>
        internal static async Task<List<Employee>> GetAllEmployees(int studentId)
        {
            return await ActivitiesLoader.GetTeam(studentId, true);
        }

    }


    internal static class ActivitiesLoader
    {
        internal static async Task<CompanyInfo> GetStudentCompanyAsync(int studentId)
        {
            return await Http.Get<CompanyInfo>($"companies/{studentId}.json");
        }

        /// <summary>
        /// With returnAll false, ranks [0, 2, 1] keep the last two values in their original order;
        /// a null response is returned as null.
        /// </summary>
        internal static async Task<List<Values>> GetPersonalValues(int studentId, bool returnAll = false)
        {
            var values = await Http.Get<List<Values>>($"students/{studentId}/values.json");
            return returnAll || values == null ? values : values.FindAll(v => v.PersonalRank > 0);
        }

        internal static async Task<Vision> GetVision(int studentId)
        {
            return await Http.Get<Vision>($"visions/{studentId}.json");
        }

        internal static async Task<Mission> GetMission(int studentId)
        {
            return await Http.Get<Mission>($"missions/{studentId}.json");
        }

        internal static async Task<List<Cost>> GetPersonalCosts(int studentId, bool returnAll = false)
        {
            var costs = await Http.Get<List<Cost>>($"students/{studentId}/costs.json");
            // Zero and negative amounts are dropped, so amounts [-5, 0, 40] keep only the 40
            // entry.
            return returnAll || costs == null ? costs : costs.FindAll(c => c.Amount > 0);
        }

        internal static async Task<List<Income>> GetPersonalIncomes(int studentId, bool returnAll = false)
        {
            var incomes = await Http.Get<List<Income>>($"students/{studentId}/incomes.json");
            return returnAll || incomes == null ? incomes : incomes.FindAll(c => c.Amount > 0);
        }

        internal static async Task<List<Asset>> GetPersonalAssets(int studentId, bool returnAll = false)
        {
            var assets = await Http.Get<List<Asset>>($"students/{studentId}/assets.json");
            return returnAll || assets == null ? assets : assets.FindAll(c => c.Amount > 0);
        }

        internal static async Task<List<Debt>> GetPersonalDebts(int studentId, bool returnAll = false)
        {
            var debts = await Http.Get<List<Debt>>($"students/{studentId}/debts.json");
            return returnAll || debts == null ? debts : debts.FindAll(c => c.Amount > 0);
        }

        internal static async Task<Industry> GetMarketAnalysis(int studentId)
        {
            return await Http.Get<Industry>($"industries/{studentId}.json");
        }

        internal static async Task<CustomerAnalysis> GetCustomerAnalysis(int studentId)
        {
            var data = await Http.Get<CustomerAnalysis>($"customer_profiles/{studentId}.json");
            // Without a profile, none of the follow-up requests below are made.
            if (data == null)
                return null;
            // The four sub-lists are keyed by the profile's own Id, not the student id, and each
            // uses its loader's default filter.
            data.Educations = await GetCustomerEducation(data.Id);
            data.Interests = await GetCustomerInterests(data.Id);
            data.Occupations = await GetCustomerOccupations(data.Id);
            data.BuyingFactors = await GetCustomerPreferences(data.Id);
            // Sample customers are the only part fetched by studentId, and they are not filtered.
            data.SampleCustomers = await GetSampleCustomers(studentId);
            return data;
        }

        internal static async Task<CompetitiveAnalysis> GetCompetitorsAnalysis(int studentId)
        {
            var data = await Http.Get<CompetitiveAnalysis>($"near_by_competitors/{studentId}.json");
            // With no competitor record, the competitor list is never requested.
            if (data == null)
                return null;
            // Keeps at most the first three competitors by Id; GetCompetitors sorts before this
            // takes them. With no competitor list the analysis keeps an empty one.
            data.Competitors = new List<Competitor>((await GetCompetitors(studentId))?.Take(3) ?? Enumerable.Empty<Competitor>());

            return data;
        }

        /// <summary>
        /// Returns null when the list request returns null; otherwise it makes one attribute
        /// request per competitor, in sequence, then sorts ascending by Id.
        /// </summary>
        private static async Task<List<Competitor>> GetCompetitors(int studentId)
        {
            var competitors = await Http.Get<List<Competitor>>($"companies/{studentId}/competitor_profiles.json");
            if (competitors == null)
                return null;
            
            foreach (var c in competitors)
                c.Attributes = await GetCompetitorAttributes(c);
            return competitors.OrderBy(c => c.Id).ToList();
        }

        private static async Task<List<CompetitorAttribute>> GetCompetitorAttributes(Competitor competitor)
        {
            return await Http.Get<List<CompetitorAttribute>>($"competitor_profiles/{competitor.Id}/competitor_attributes.json");
        }

        internal static async Task<List<CustomerEducation>> GetCustomerEducation(int profileId, bool returnAll = false)
        {
            var edus = await Http.Get<List<CustomerEducation>>($"customer_profiles/{profileId}/educations.json");
            // With returnAll false, only entries flagged as a chosen customer education are kept.
            return returnAll || edus == null ? edus : edus.FindAll(e => e.SelectedAsCustomerEducation);
        }

        internal static async Task<List<CustomerInterest>> GetCustomerInterests(int profileId, bool returnAll = false)
        {
            var edus = await Http.Get<List<CustomerInterest>>($"customer_profiles/{profileId}/interests.json");
            return returnAll || edus == null ? edus : edus.FindAll(e => e.SelectedAsCustomerInterest);
        }

        internal static async Task<List<CustomerOccupation>> GetCustomerOccupations(int profileId, bool returnAll = false)
        {
            var edus = await Http.Get<List<CustomerOccupation>>($"customer_profiles/{profileId}/occupations.json");
            return returnAll || edus == null ? edus : edus.FindAll(e => e.SelectedAsCustomerOccupation);
        }


        internal static async Task<List<CustomerProfile>> GetSampleCustomers(int studentId)
        {
            return await Http.Get<List<CustomerProfile>>($"companies/{studentId}/customer_profile_samples.json");
        }

        internal static async Task<List<CustomerPreference>> GetCustomerPreferences(int profileId, bool returnAll = false)
        {
            var edus = await Http.Get<List<CustomerPreference>>($"customer_profiles/{profileId}/priorities.json");
            // Priorities are kept when Rank is positive, so unranked ones (rank 0) are dropped.
            return returnAll || edus == null ? edus : edus.FindAll(e => e.Rank > 0);
        }

        internal static async Task<List<Category>> GetCategories(int studentId)
        {
            return await Http.Get<List<Category>>($"companies/{studentId}/categories.json");
        }

        internal static async Task<List<Product>> GetProducts(int studentId, bool returnAll = false)
        {
            // Categories are fetched even if the item request later returns null.
            var categories = await GetCategories(studentId);
            var items = await Http.Get<List<Product>>($"companies/{studentId}/items.json");
            if (items == null)
                return null;
            // Unnamed items are dropped; with returnAll true they stay, and the category lookup
            // runs on them too.
            var products = returnAll ? items : items.FindAll(p => !string.IsNullOrEmpty(p.Name));
            foreach (var product in products)
            {
                // Takes the first category whose Id matches; CategoryName stays null when
                // categories are null or none match.
                product.CategoryName = categories?.Find(c => c.Id == product.CategoryId)?.Name;
            }
            return products;
        }

        internal static async Task<List<KeyPartnership>> GetPartnerships(int studentId, bool returnAll = false)
        {
            var partnerships = await Http.Get<List<KeyPartnership>>($"companies/{studentId}/partnerships.json");
            // With returnAll false, only partnerships with a non-empty Name are kept.
            return returnAll ? partnerships : partnerships.FindAll(p => !string.IsNullOrEmpty(p.Name));
        }

        internal static async Task<List<ValueProposition>> GetValuePropositions(int studentId, bool returnAll = false)
        {
            var values = await Http.Get<List<ValueProposition>>($"companies/{studentId}/value_propositions.json");
            return returnAll || values == null ? values : values.FindAll(v => v.Rank > 0);
        }

        internal static async Task<List<MarketingChannel>> GetMarketingChannels(int studentId, bool returnAll = false)
        {
            var channels = await Http.Get<List<MarketingChannel>>($"companies/{studentId}/marketing_channels.json");
            // Channels are kept when OrderList is positive.
            return returnAll || channels == null ? channels : channels.FindAll(e => e.OrderList > 0);
        }

        internal static async Task<List<Employee>> GetTeam(int studentId, bool returnAll = false)
        {
            var employees = await Http.Get<List<Employee>>($"companies/{studentId}/employees.json");
            // With returnAll false, only employees flagged Selected form the team.
            var team = returnAll || employees == null ? employees : employees.FindAll(e => e.Selected);
            // A null response gives an empty list here instead of null, unlike the other loaders.
            if (team == null)
                return new List<Employee>();
            // Loops over every fetched employee, not just the team, so one education request is
            // made per employee; team members share these objects and see the update.
            foreach (var employee in employees)
            {
                var edus = await GetEmployeeEducation(employee);
                if (edus != null)
                {
                    // EducationLevel takes the code of the first selected education, or null when
                    // none is selected; a null education response leaves it unchanged.
                    var edu = edus.Find(ed => ed.Selected);
                    employee.EducationLevel = edu?.EducationCode;
                }
            }
            return team;
        }

        internal static async Task<List<EmployeeEducation>> GetEmployeeEducation(Employee employee)
        {
            return await Http.Get<List<EmployeeEducation>>($"employees/{employee.Id}/educations.json");
        }


        internal static async Task<List<KeyActivity>> GetKeyActivities(int studentId, bool returnAll = false)
        {
            var responsibilities = await Http.Get<List<KeyActivity>>($"companies/{studentId}/responsibilities.json");
            if (responsibilities == null)
                return null;
            // returnAll also reaches this call, so by default only assignments flagged as a chosen
            // responsibility can link an employee.
            var empResponsibilities = await GetEmployeesResponsibilities(studentId, returnAll);
            foreach (var activity in responsibilities)
            {
                // Activity Id 7 with an assignment {ResponsibilityId 7, EmployeeId 3} gets
                // EmployeeId 3; the first match wins.
                var employee = empResponsibilities?.Find(e => e.ResponsibilityId == activity.Id);
                // -1 marks an activity with no matching assignment or no assignment list.
                activity.EmployeeId = employee?.EmployeeId ?? -1;
            }
            // EmployeeId is set on every activity before this Selected filter is applied.
            return returnAll ? responsibilities : responsibilities.FindAll(a => a.Selected);
        }

        internal static async Task<List<EmployeeResponsibility>> GetEmployeesResponsibilities(int studentId, bool returnAll = false)
        {
            var res = await Http.Get<List<EmployeeResponsibility>>($"companies/{studentId}/employees_responsibilities.json");
            return returnAll || res == null ? res : res.FindAll(e => e.SelectedAsResponsibility);
        }

        internal static async Task<List<Cost>> GetCompanyCosts(int studentId, bool returnAll = false)
        {
            var costs = await Http.Get<List<Cost>>($"companies/{studentId}/costs.json");
            // Company costs use the same positive-amount rule as personal costs.
            return returnAll || costs == null ? costs : costs.FindAll(c => c.Amount > 0);
        }

        /// <summary>
        /// Makes no request; null products give null and an empty list gives an empty list. Each
        /// product flagged as a profitable item becomes one Income: ProfitAmount goes to Amount,
        /// Name to Literal and ProfitFrequency to Frequency, so a product named "Bread" with profit
        /// 20 yields an income "Bread" of 20.
        /// </summary>
        internal static List<Income> GetCompanyIncomes(List<Product> products)
        {
            return products?.FindAll(p => p.SelectedAsProfitableItem).Select(p => new Income
            {
                Amount = p.ProfitAmount,
                Code = p.Code,
                Literal = p.Name,
                Frequency = p.ProfitFrequency
            }).ToList();
        }

        internal static async Task<List<Asset>> GetCompanyAssets(int studentId, bool returnAll = false)
        {
            var assets = await Http.Get<List<Asset>>($"companies/{studentId}/assets.json");
            // Company assets use the same positive-amount rule as personal assets.
            return returnAll || assets == null ? assets : assets.FindAll(c => c.Amount > 0);
        }

        internal static async Task<List<Debt>> GetCompanyDebts(int studentId, bool returnAll = false)
        {
            var debts = await Http.Get<List<Debt>>($"companies/{studentId}/debts.json");
            // Company debts use the same positive-amount rule as personal debts.
            return returnAll || debts == null ? debts : debts.FindAll(c => c.Amount > 0);
        }
    }
}
