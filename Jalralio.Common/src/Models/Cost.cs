/*
 * A finance entry with a frequency number and an incurred-cost flag, both in JSON.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Cost : BaseFinance
    {
        [JsonProperty("frequency")]
        public int Frequency { get; set; }

        [JsonProperty("selected_as_incurred_cost")]
        public bool SelectedAsIncurredCost { get; set; }
    }
}
