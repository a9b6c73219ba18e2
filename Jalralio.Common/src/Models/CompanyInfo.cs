/*
 * Carries a plan's company profile under snake_case JSON keys. Apart from Id and the string
 * fields, every field is nullable and has no NullValueHandling, so an unanswered field reads back
 * as null rather than 0 or false and is written out as an explicit null.
 */
#region

using Jalralio.Common;
using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class CompanyInfo : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("business_desc")]
        public string Description { get; set; }

        [JsonProperty("frequency_employee_benefits")]
        public int? FrequencyEmployeeBenefits { get; set; }

        [JsonProperty("is_other_profit_amount_sure")]
        public bool? IsOtherProfitAmountSure { get; set; }

        [JsonProperty("is_products_sure")]
        public bool? IsProductsSure { get; set; }

        [JsonProperty("is_services_sure")]
        public bool? IsServicesSure { get; set; }

        [JsonProperty("number_employees")]
        public int? NumberEmployees { get; set; }

        [JsonProperty("other_profit_amount")]
        public double? OtherProfitAmount { get; set; }

        [JsonProperty("other_profit_frequency")]
        public int? OtherProfitFrequency { get; set; }

        [JsonProperty("products_qty")]
        public int? ProductsQty { get; set; }

        [JsonProperty("products_services")]
        public int? ProductsServices { get; set; }

        [JsonProperty("services_qty")]
        public int? ServicesQty { get; set; }

        /// <summary>
        /// The key is total_employee_benefits_costs, which is spelled differently from the property
        /// name, so searching by the property name will not find the key.
        /// </summary>
        [JsonProperty("total_employee_benefits_costs")]
        public double? TotalEmployeeBenefitCosts { get; set; }

        [JsonProperty("legal_entity")]
        public string LegalEntity { get; set; }

        [JsonProperty("growth_stage")]
        public string GrowthStage { get; set; }
    }
}
