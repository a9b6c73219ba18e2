/*
 * A value proposition carried in JSON as id, code, literal and rank.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class ValueProposition : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("literal")]
        public string Literal { get; set; }

        /// <summary>
        /// Without a rank key in the JSON, Rank stays -100.
        /// </summary>
        [JsonProperty("rank")]
        public int Rank { get; set; } = -100;
    }
}
