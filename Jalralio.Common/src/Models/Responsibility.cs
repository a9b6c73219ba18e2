/*
 * JsonIgnore keeps selected_as_responsibility out of JSON both ways; the other members use their
 * own names.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Responsibility : BaseObject
    {
        public int company_id { get; set; }
        public string responsibility { get; set; }
        [JsonIgnore]
        public bool? selected_as_responsibility { get; set; }
    }
}
