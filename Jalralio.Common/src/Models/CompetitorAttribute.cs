/*
 * Records one attribute of a competitor, linked back to it through CompetitorProfileId. Newtonsoft
 * uses the public parameterless constructor when reading. The other constructor copies
 * competitor.Id, boxed as an int into the object-typed field, and throws on a null competitor. A
 * null Selected is left out when written.
 */
#region

using Jalralio.Common;
using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class CompetitorAttribute : BaseObject
    {
        public CompetitorAttribute()
        {
        }

        public CompetitorAttribute(Competitor competitor)
        {
            CompetitorProfileId = competitor.Id;
        }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "selected", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Selected { get; set; }

        [JsonProperty(PropertyName = "attribute_code")]
        public string ValueCode { get; set; }

        [JsonProperty(PropertyName = "attribute_literal_us")]
        public string ValueLiteralUs { get; set; }

        [JsonProperty(PropertyName = "competitor_profile_id")]
        public object CompetitorProfileId { get; set; }
    }
}
