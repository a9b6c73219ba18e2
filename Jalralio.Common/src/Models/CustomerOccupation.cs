/*
 * Same shape as CustomerInterest but for occupation codes: code, display literal, profile id and a
 * selection flag, with JSON nulls in int or bool fields failing deserialization.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class CustomerOccupation : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "occupation_code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "customer_profile_id")]
        public int CustomerProfileId { get; set; }

        [JsonProperty(PropertyName = "occupation_literal_us")]
        public string OccupationLiteralUs { get; set; }

        [JsonProperty(PropertyName = "selected_as_customer_occupation")]
        public bool SelectedAsCustomerOccupation { get; set; }
    }
}
