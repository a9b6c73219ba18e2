/*
 * Gathers the sections of a business plan, keyed by CompanyId and StudentId, into one object
 * graph. Each list and section starts as a new empty instance, so callers can add to them without
 * null checks unless something assigns null. SharedValues is derived from Values on each read, and
 * ToString serializes the whole graph as JSON with Newtonsoft defaults.
 */
#region

using System.Collections.Generic;
using Jalralio.Common;
using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class BusinessPlan : Entity
    {
        public int CompanyId { get; set; }

        public int StudentId { get; set; }

        public CompanyInfo CompanyInfo { get; set; } = new CompanyInfo();

        public List<Values> Values { get; set; } = new List<Values>();

        /// <summary>
        /// Each read builds a new list with FindAll from the Values marked SelectedAsCompanyValue,
        /// so adding to or removing from the result does not touch Values. With three values of
        /// which two are selected, it returns those two in their original order. A null Values
        /// throws here.
        /// </summary>
        public List<Values> SharedValues
        {
            get
            {
                bool IsSelected(Values v)
                {
                    return v.SelectedAsCompanyValue;
                }

                return Values.FindAll(IsSelected);
            }
        }

        public Vision Vision { get; set; } = new Vision();

        public Mission Mission { get; set; } = new Mission();

        public List<Cost> PersonalCosts { get; set; } = new List<Cost>();

        public List<Income> PersonalIncomes { get; set; } = new List<Income>();

        public List<Asset> PersonalAssets { get; set; } = new List<Asset>();

        public List<Debt> PersonalDebts { get; set; } = new List<Debt>();

        public Industry MarketAnalysis { get; set; } = new Industry();

        public CustomerAnalysis CustomerAnalysis { get; set; } = new CustomerAnalysis();

        public List<CustomerPriority> CustomerPriorities { get; set; } = new List<CustomerPriority>();

        public CompetitiveAnalysis CompetitiveAnalysis { get; set; } = new CompetitiveAnalysis();

        public List<Product> Products { get; set; } = new List<Product>();

        public List<ValueProposition> ValuesPropositions { get; set; } = new List<ValueProposition>();

        public List<BrandValue> BrandValues { get; set; } = new List<BrandValue>();

        public List<OperatingHour> OperatingHours { get; set; } = new List<OperatingHour>();

        public List<Employee> Team { get; set; } = new List<Employee>();

        /// <summary>
        /// These are public fields rather than properties. Newtonsoft still serializes public
        /// fields, so they appear in ToString output just as the properties do.
        /// </summary>
        public List<KeyActivity> KeyActivities = new List<KeyActivity>();
        public List<KeyPartnership> KeyPartnerships = new List<KeyPartnership>();

        public List<Responsibility> CompanyResponsibilities { get; set; } = new List<Responsibility>();

        public List<EmployeeResponsibility> EmployeeResponsibilities { get; set; } = new List<EmployeeResponsibility>();

        public List<Income> CompanyIncomes { get; set; } = new List<Income>();

        public List<Cost> CompanyCosts { get; set; } = new List<Cost>();

        public List<Asset> CompanyAssets { get; set; } = new List<Asset>();

        public List<Debt> CompanyDebts { get; set; } = new List<Debt>();

        public List<MarketingChannel> Channels { get; set; } = new List<MarketingChannel>();

        public List<Activity> ActivitiesOverview = new List<Activity>();

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
