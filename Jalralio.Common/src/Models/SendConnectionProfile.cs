/*
 * Wraps a ConnectionProfile with a target id and type, both strings, serialized as profile,
 * target_id and target_type.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class SendConnectionProfile
    {
        [JsonProperty("profile")]
        public ConnectionProfile Profile { get; set; }

        [JsonProperty("target_id")]
        public string TargetIid { get; set; }

        [JsonProperty("target_type")]
        public string TargetType { get; set; }
    }
}
