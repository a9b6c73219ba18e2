/*
 * Filter body for resource lists. It holds a zip code, arrays of help-type, stage-type and
 * language ids serialized as JSON arrays, and a location range string. It also holds an
 * undocumented flag whose key Required.AllowNull demands during deserialization.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class ResourceFilters : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("zip_code")]
        public string ZipCode { get; set; }
        [JsonProperty("business_help_types")]
        public string[] BusinessHelpTypeId { get; set; }

        [JsonProperty("business_stage_types")]
        public string[] BusinessStageTypeId { get; set; }

        [JsonProperty("languages")]
        public string[] Languages { get; set; }

        [JsonProperty("location_range")]
        public string LocationRange { get; set; }

        [JsonProperty(PropertyName = "undocumented", Required = Required.AllowNull)]
        public string Undocumented { get; set; }
    }
}
