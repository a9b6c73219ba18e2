/*
 * Maps a named responsibility with selection and development-area flags. EmployeeId has no
 * attribute, so it uses the key "EmployeeId" and keeps -1 when the JSON lacks it.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class KeyActivity : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "responsibility")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "selected_as_responsibility", NullValueHandling = NullValueHandling.Ignore)]
        public bool Selected { get; set; }

        [JsonProperty(PropertyName = "is_development_area", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsDevelopmentArea { get; set; }

        public int EmployeeId { get; set; } = -1;
    }
}
