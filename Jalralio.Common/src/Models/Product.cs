/*
 * Maps a priced item with profit figures, a category and selection flags; Id, Price, ProfitAmount
 * and ProfitFrequency start at -1, and the last three keep it when the JSON value is null.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class Product : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; } = -1;

        /// <summary>
        /// Derived from Id on each read and never serialized; a new product gives "-1".
        /// </summary>
        [JsonIgnore]
        public string Code => Id.ToString();

        [JsonProperty(PropertyName = "item")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "price_per")]
        public string PricePer { get; set; }

        [JsonProperty(PropertyName = "price", NullValueHandling = NullValueHandling.Ignore)]
        public double Price { get; set; } = -1;

        [JsonProperty(PropertyName = "profit_amount", NullValueHandling = NullValueHandling.Ignore)]
        public double ProfitAmount { get; set; } = -1;

        [JsonProperty(PropertyName = "profit_frequency", NullValueHandling = NullValueHandling.Ignore)]
        public int ProfitFrequency { get; set; } = -1;

        [JsonProperty(PropertyName = "selected_as_profitable_item", NullValueHandling = NullValueHandling.Ignore)]
        public bool SelectedAsProfitableItem { get; set; }

        public string CategoryName { get; set; }

        /// <summary>
        /// Computed and not serialized; Price 9.5 with PricePer "hour" gives "$9.5 / hour", with
        /// the number formatted by the current culture.
        /// </summary>
        [JsonIgnore]
        public string FormattedPricePer => $"${Price} / {PricePer}";

        [JsonProperty(PropertyName = "category_id", NullValueHandling = NullValueHandling.Ignore)]
        public int CategoryId { get; set; }
        public bool? is_price_sure { get; set; }
        public bool? is_profit_amount_sure { get; set; }
        public bool? selected_as_item { get; set; }
    }
}
