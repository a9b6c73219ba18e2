/*
 * Request body whose sections are all optional: every property ignores nulls, so serialization
 * writes only the sections that were set. For example, an instance with only Mission set produces
 * just a "mission" key holding that Mission's fields plus, by default, its CreatedAt and UpdatedAt
 * strings. Property names, JSON keys and types do not always line up, so check the type when
 * wiring a section.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class UpdateBpItemPost
    {
        #region Resources and Position

        [JsonProperty(PropertyName = "company", NullValueHandling = NullValueHandling.Ignore)]
        public CompanyInfo Company { get; set; }

        [JsonProperty(PropertyName = "asset", NullValueHandling = NullValueHandling.Ignore)]
        public Asset Asset { get; set; }

        [JsonProperty(PropertyName = "cost", NullValueHandling = NullValueHandling.Ignore)]
        public Cost Cost { get; set; }

        [JsonProperty(PropertyName = "income", NullValueHandling = NullValueHandling.Ignore)]
        public Income Income { get; set; }

        [JsonProperty(PropertyName = "debt", NullValueHandling = NullValueHandling.Ignore)]
        public Debt Debt { get; set; }

        #endregion

        #region Mission and Vision

        [JsonProperty(PropertyName = "mission", NullValueHandling = NullValueHandling.Ignore)]
        public Mission Mission { get; set; }

        [JsonProperty(PropertyName = "vision", NullValueHandling = NullValueHandling.Ignore)]
        public Vision Vision { get; set; }

        #endregion

        #region Industry

        /// <summary>
        /// The nested Industry object has its own "industry" key for IndustryCode; the two sit at
        /// different nesting levels and do not clash.
        /// </summary>
        [JsonProperty(PropertyName = "industry", NullValueHandling = NullValueHandling.Ignore)]
        public Industry Industry { get; set; } 

        /// <summary>
        /// Typed CustomerAnalysis despite the name; the CustomerProfile class travels under
        /// "customer_profile_sample" instead.
        /// </summary>
        [JsonProperty(PropertyName = "customer_profile", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerAnalysis CustomerProfile { get; set; }

        #endregion

        #region Customers

        [JsonProperty(PropertyName = "education", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerEducation CustomerEducation { get; set; }

        [JsonProperty(PropertyName = "interest", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerInterest CustomerInterest { get; set; }

        [JsonProperty(PropertyName = "occupation", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerOccupation CustomerOccupation { get; set; }

        /// <summary>
        /// Typed CustomerPreference under the key "priority", not the CustomerPriority class in
        /// this namespace.
        /// </summary>
        [JsonProperty(PropertyName = "priority", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerPreference CustomerPriority { get; set; }

        [JsonProperty(PropertyName = "customer_profile_sample", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerProfile CustomerProfileSample { get; set; }

        #endregion
    }
}
