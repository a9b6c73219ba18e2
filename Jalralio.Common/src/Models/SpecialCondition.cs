/*
 * Same shape as Ethnicity: an id plus Code and Text, stored under their C# names as JSON keys.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class SpecialCondition : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        public string Code { get; set; }

        public string Text { get; set; }
    }
}
