/*
 * Maps one marketing channel of a company with four independent selection flags, any number of
 * which can be true at once.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class MarketingChannel : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("channel_code")]
        public string ValueCode { get; set; }

        [JsonProperty("channel_literal_us")]
        public string ValueLiteralUs { get; set; }

        [JsonProperty("company_id", NullValueHandling = NullValueHandling.Ignore)]
        public int CompanyId { get; set; }

        [JsonProperty("selected_as_raise_awareness", NullValueHandling = NullValueHandling.Ignore)]
        public bool SelectedAsRaiseAwareness { get; set; }

        [JsonProperty("selected_as_educate", NullValueHandling = NullValueHandling.Ignore)]
        public bool SelectedAsEducate { get; set; }

        [JsonProperty("selected_as_stay_in_touch", NullValueHandling = NullValueHandling.Ignore)]
        public bool SelectedAsStayInTouch { get; set; }

        [JsonProperty("selected_as_distribution", NullValueHandling = NullValueHandling.Ignore)]
        public bool SelectedAsDistribution { get; set; }

        /// <summary>
        /// The JSON key is "rank"; the default -100 survives when the key is missing or null, so it
        /// marks a channel with no rank received, apart from a real 0 or -1.
        /// </summary>
        [JsonProperty("rank", NullValueHandling = NullValueHandling.Ignore)]
        public int OrderList { get; set; } = -100;
    }
}
