/*
 * A finance entry with a frequency number and a flag for being chosen as an income source.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Income : BaseFinance
    {
        [JsonProperty("frequency")]
        public int Frequency { get; set; }

        [JsonProperty("selected_as_source_income")]
        public bool SelectedAsSourceIncome { get; set; }
    }
}
