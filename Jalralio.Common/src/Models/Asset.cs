/*
 * A finance entry with a JSON flag for being picked as an asset.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Asset : BaseFinance
    {
        [JsonProperty("selected_as_asset")]
        public bool SelectedAsAsset { get; set; }
    }
}
