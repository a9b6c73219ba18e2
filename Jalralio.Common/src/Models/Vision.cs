/*
 * A vision with its id and the chosen vision text, mapped to JSON.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Vision : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("selected_vision")]
        public string SelectedVision { get; set; }
    }
}
