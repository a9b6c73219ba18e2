/*
 * JSON model of a lender as returned by the lenders list: descriptive and contact strings plus
 * rate and timeline bounds. The numeric bounds use NullValueHandling.Ignore, so a JSON null is
 * skipped and leaves them at 0 instead of failing to convert into a non-nullable number.
 */
using System.Collections.Generic;
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class Lender : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "short_description")]
        public string ShortDescription { get; set; }

        [JsonProperty(PropertyName = "long_description")]
        public string LongDescription { get; set; }

        [JsonProperty(PropertyName = "icon_url")]
        public string IconUrl { get; set; }

        [JsonProperty(PropertyName = "site_url_label")]
        public string SiteUrlLabel { get; set; }

        [JsonProperty(PropertyName = "site_url")]
        public string SiteUrl { get; set; }

        [JsonProperty(PropertyName = "contact_phone")]
        public string ContactPhone { get; set; }

        [JsonProperty(PropertyName = "contact_email")]
        public string ContactEmail { get; set; }

        /// <summary>
        /// A missing or null bound and a real 0 both read as 0, so consumers cannot tell them
        /// apart.
        /// </summary>
        [JsonProperty(PropertyName = "max_rate", NullValueHandling = NullValueHandling.Ignore)]
        public double MaxRate { get; set; }

        [JsonProperty(PropertyName = "min_rate", NullValueHandling = NullValueHandling.Ignore)]
        public double MinRate { get; set; }

        [JsonProperty(PropertyName = "max_timeline", NullValueHandling = NullValueHandling.Ignore)]
        public double MaxTimeline { get; set; }

        [JsonProperty(PropertyName = "min_timeline", NullValueHandling = NullValueHandling.Ignore)]
        public int MinTimeline { get; set; }

        [JsonProperty(PropertyName = "max_interest_rate", NullValueHandling = NullValueHandling.Ignore)]
        public double MaxInterestRate { get; set; }

        [JsonProperty(PropertyName = "min_interest_rate", NullValueHandling = NullValueHandling.Ignore)]
        public double MinInterestRate { get; set; }

        [JsonProperty(PropertyName = "covid_url")]
        public string CovidUrl { get; set; }

        /// <summary>
        /// This plain field starts as an empty list, so callers can add to it without a null check.
        /// It carries no JsonProperty mapping.
        /// </summary>
        public List<Activity> ActivitiesOverview = new List<Activity>();
    }
}
