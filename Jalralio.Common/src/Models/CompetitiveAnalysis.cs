/*
 * Holds four integer location fields plus the list of competitors. A JSON null in a location field
 * is skipped and leaves it at 0, and Competitors has no attribute, so it uses the key Competitors.
 */
#region

using System.Collections.Generic;
using Jalralio.Common;
using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class CompetitiveAnalysis : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "long_drive", NullValueHandling = NullValueHandling.Ignore)]
        public int LocatedWithinLongDrive { get; set; }

        [JsonProperty(PropertyName = "online", NullValueHandling = NullValueHandling.Ignore)]
        public int LocatedOnline { get; set; }

        [JsonProperty(PropertyName = "short_drive", NullValueHandling = NullValueHandling.Ignore)]
        public int LocatedWithinShortDrive { get; set; }

        [JsonProperty(PropertyName = "walking_distance", NullValueHandling = NullValueHandling.Ignore)]
        public int LocatedWithinWalkingDistance { get; set; }

        public List<Competitor> Competitors { get; set; } = new List<Competitor>();
    }
}
