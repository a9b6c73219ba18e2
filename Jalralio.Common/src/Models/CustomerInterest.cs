/*
 * Maps an interest code and its display literal to a customer profile id with one selection flag;
 * no property ignores nulls, so a JSON null for an int or bool field fails deserialization.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class CustomerInterest : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "interest_code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "customer_profile_id")]
        public int CustomerProfileId { get; set; }

        [JsonProperty(PropertyName = "interest_literal_us")]
        public string InterestLiteralUs { get; set; }

        [JsonProperty(PropertyName = "selected_as_customer_interest")]
        public bool SelectedAsCustomerInterest { get; set; }
    }
}
