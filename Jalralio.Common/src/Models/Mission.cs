/*
 * Maps a company's mission text to the "mission" key alongside its id and company id.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Mission : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("company_id")]
        public int CompanyId { get; set; }

        [JsonProperty("mission")]
        public string CompanyMission { get; set; }
    }
}
