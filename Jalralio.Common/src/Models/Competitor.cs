/*
 * Describes one competitor as flat JSON-mapped scores and yes/no flags plus a list of
 * CompetitorAttribute entries. FocusCodes is a JSON-ignored working list of the value codes of
 * selected attributes: LoadFocusCodes fills it from Attributes, the caller edits it, and
 * SaveFocusCodes writes it back onto each attribute's Selected flag. SaveFocusCodes reads
 * FocusCodes without a null check, so LoadFocusCodes or an explicit assignment must come first.
 * Fields marked NullValueHandling.Ignore keep their default when the JSON value is null instead of
 * failing deserialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Jalralio.Common.Models
{
    public class Competitor : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "frequency_sell_target_age", NullValueHandling = NullValueHandling.Ignore)]
        public int FrequencySellTargetAge { get; set; }
        [JsonProperty(PropertyName = "frequency_sell_target_education", NullValueHandling = NullValueHandling.Ignore)]
        public int FrequencySellTargetEducation { get; set; }
        [JsonProperty(PropertyName = "frequency_sell_target_genre", NullValueHandling = NullValueHandling.Ignore)]
        public int FrequencySellTargetGenre { get; set; }
        [JsonProperty(PropertyName = "frequency_sell_target_income", NullValueHandling = NullValueHandling.Ignore)]
        public int FrequencySellTargetIncome { get; set; }
        [JsonProperty(PropertyName = "frequency_sell_target_interest", NullValueHandling = NullValueHandling.Ignore)]
        public int FrequencySellTargetInterest { get; set; }
        [JsonProperty(PropertyName = "frequency_sell_target_occupation", NullValueHandling = NullValueHandling.Ignore)]
        public int FrequencySellTargetOccupation { get; set; }
        [JsonProperty(PropertyName = "sell_same_target_age", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellSameTargetAge { get; set; }
        [JsonProperty(PropertyName = "sell_same_target_gender", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellSameTargetGender { get; set; }
        [JsonProperty(PropertyName = "sell_same_target_income", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellSameTargetIncome { get; set; }
        [JsonProperty(PropertyName = "sell_same_target_education", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellSameTargetEducation { get; set; }
        [JsonProperty(PropertyName = "sell_same_target_occupation", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellSameTargetOccupation { get; set; }
        [JsonProperty(PropertyName = "sell_same_target_interests", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellSameTargetInterests { get; set; }
        /// <summary>
        /// The JSON key is "sell_same_same_location", which differs from the property name;
        /// changing the key string changes which JSON field is read and written.
        /// </summary>
        [JsonProperty(PropertyName = "sell_same_same_location", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellSameLocation { get; set; }
        [JsonProperty(PropertyName = "distance_from_business", NullValueHandling = NullValueHandling.Ignore)]
        public int DistanceFromBusiness { get; set; }
        [JsonProperty(PropertyName = "sell_long_drive", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellLongDrive { get; set; }
        [JsonProperty(PropertyName = "sell_online", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellOnline { get; set; }
        [JsonProperty(PropertyName = "sell_short_drive", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellShortDrive { get; set; }
        [JsonProperty(PropertyName = "sell_walking_distance", NullValueHandling = NullValueHandling.Ignore)]
        public bool SellWalkingDistance { get; set; }
        [JsonProperty(PropertyName = "speed_rank", NullValueHandling = NullValueHandling.Ignore)]
        public int SpeedRank { get; set; }
        [JsonProperty(PropertyName = "customer_service_rank", NullValueHandling = NullValueHandling.Ignore)]
        public int CustomerServiceRank { get; set; }
        [JsonProperty(PropertyName = "price_rank", NullValueHandling = NullValueHandling.Ignore)]
        public int PriceRank { get; set; }
        [JsonProperty(PropertyName = "quality_rank", NullValueHandling = NullValueHandling.Ignore)]
        public int QualityRank { get; set; }
        [JsonProperty(PropertyName = "location_rank", NullValueHandling = NullValueHandling.Ignore)]
        public int LocationRank { get; set; }
        /// <summary>
        /// Never serialized; it only exists between LoadFocusCodes and SaveFocusCodes, so
        /// selections persist through Attributes alone.
        /// </summary>
        [JsonIgnore]
        public List<string> FocusCodes { get; set; }

        /// <summary>
        /// Starts as an empty list, so LoadFocusCodes on a new instance yields an empty FocusCodes;
        /// with no attribute it uses the key "Attributes" by default.
        /// </summary>
        public List<CompetitorAttribute> Attributes { get; set; } = new List<CompetitorAttribute>();

        /// <summary>
        /// Keeps Attributes order: attributes A (selected), B (not), C (selected) give ["A", "C"].
        /// Each call replaces FocusCodes with a new list.
        /// </summary>
        public void LoadFocusCodes()
        {
            FocusCodes = Attributes.FindAll(a => a.Selected == true).Select(a => a.ValueCode).ToList();

        }

        /// <summary>
        /// Sets every attribute's Selected to whether its ValueCode is in FocusCodes, so codes
        /// removed from the list are deselected and codes with no matching attribute are dropped;
        /// FocusCodes ["B"] over A, B, C leaves only B selected.
        /// </summary>
        public void SaveFocusCodes()
        {
            foreach (var att in Attributes)
                att.Selected = FocusCodes.Contains(att.ValueCode);
        }
    }

}
