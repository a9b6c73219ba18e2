/*
 * Maps one ranked customer priority to snake_case JSON keys. A JSON null rank is skipped, so Rank
 * stays 0, and the owning profile id is typed object so it can hold any JSON value.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Common
{
    public class CustomerPreference : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "rank", NullValueHandling = NullValueHandling.Ignore)]
        public double Rank { get; set; }

        [JsonProperty(PropertyName = "priority_code")]
        public string ValueCode { get; set; }

        [JsonProperty(PropertyName = "priority_literal_us")]
        public string ValueLiteralUs { get; set; }

        [JsonProperty(PropertyName = "customer_profile_id")]
        public object CustomerProfileId { get; set; }
    }
}
