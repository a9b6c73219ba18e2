/*
 * Maps industry and segment codes plus five int scores and a growth rate. Every numeric property
 * starts at -1 and ignores JSON nulls, so a key that is absent or null leaves -1, which sets it
 * apart from a received 0; when serialized, -1 is written out like any other number.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Industry : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "industry", NullValueHandling = NullValueHandling.Ignore)]
        public string IndustryCode { get; set; }

        [JsonProperty(PropertyName = "industry_segment", NullValueHandling = NullValueHandling.Ignore)]
        public string SegmentCode { get; set; }

        [JsonProperty(PropertyName = "growth", NullValueHandling = NullValueHandling.Ignore)]
        public int Growth { get; set; } = -1;

        [JsonProperty(PropertyName = "market_age", NullValueHandling = NullValueHandling.Ignore)]
        public int MarketAge { get; set; } = -1;

        [JsonProperty(PropertyName = "regulations", NullValueHandling = NullValueHandling.Ignore)]
        public int Regulations { get; set; } = -1;

        [JsonProperty(PropertyName = "volatility", NullValueHandling = NullValueHandling.Ignore)]
        public int Volatility { get; set; } = -1;

        [JsonProperty(PropertyName = "competitors", NullValueHandling = NullValueHandling.Ignore)]
        public int Competitors { get; set; } = -1;

        /// <summary>
        /// The int literal -1 converts to -1.0 for this double.
        /// </summary>
        [JsonProperty(PropertyName = "growth_rate", NullValueHandling = NullValueHandling.Ignore)]
        public double GrowthRate { get; set; } = -1;
    }
}
