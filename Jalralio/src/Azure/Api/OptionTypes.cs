/*
 * JSON model of one selectable option. OptionTypeId is a string key, separate from the integer Id.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class OptionTypes : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("option_type_id")]
        public string OptionTypeId { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }
    }
}
