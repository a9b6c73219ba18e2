/*
 * Holds one money line with an id, an amount and a sure flag. Code and Literal have no attribute,
 * so they travel under their C# names, and a null amount leaves Amount at 0.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class BaseFinance : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        public string Code { get; set; }

        public string Literal { get; set; }

        [JsonProperty(PropertyName = "amount", NullValueHandling = NullValueHandling.Ignore)]
        public double Amount { get; set; }

        [JsonProperty("is_sure")]
        public bool IsSure { get; set; }
    }
}
