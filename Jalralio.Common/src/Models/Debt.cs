/*
 * A finance entry with a JSON flag for being picked as a debt.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Debt : BaseFinance
    {
        [JsonProperty("selected_as_debt")]
        public bool SelectedAsDebt { get; set; }
    }
}
