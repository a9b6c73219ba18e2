/*
 * Request body that GetLendersAsync sends to filter lenders. The four flag properties carry the
 * strings "true" or "false" rather than booleans and stay null when no filter applies. BusinessAge
 * holds a month count as text.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;
using System;

namespace Jalralio.Azure.Api
{
    public class LenderFilters : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("zip_code")]
        public String ZipCode { get; set; }
        
        [JsonProperty("loan_amount")]
        public String LoanAmount { get; set; }

        [JsonProperty("business_age")]
        public String BusinessAge { get; set; }

        /// <summary>
        /// Required.AllowNull constrains only deserialization: the key must be present, though its
        /// value may be null.
        /// </summary>
        [JsonProperty(PropertyName = "financial_challenge_accepted", Required = Required.AllowNull)]
        public String FinancialChallengeAccepted { get; set; }

        [JsonProperty(PropertyName = "business_plan_required", Required = Required.AllowNull)]
        public String BusinessPlanRequired { get; set; }

        [JsonProperty(PropertyName = "industry_experience_required", Required = Required.AllowNull)]
        public String IndustryExperienceRequired { get; set; }

        [JsonProperty(PropertyName = "undocumented", Required = Required.AllowNull)]
        public String Undocumented { get; set; }
    }
}
