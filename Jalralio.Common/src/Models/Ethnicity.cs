/*
 * A coded ethnicity option whose Code and Text have no attribute, so they use their C# names as
 * JSON keys.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class Ethnicity : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        public string Code { get; set; }

        public string Text { get; set; }
    }
}
