/*
 * Holds one partnership name and type. Id starts at -1 and keeps that value when the JSON has no
 * id key.
 */
#region

using Jalralio.Common;
using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class KeyPartnership : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; } = -1;

        [JsonProperty(PropertyName = "partnership_name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "partnership_type")]
        public string Type { get; set; }
    }
}
