/*
 * JSON model of a help resource. It shares Lender's name, description, icon, site, contact and
 * covid_url keys but has no rate or timeline bounds. Every value except Id is a string, so missing
 * keys leave null and consumers must check before display.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class Resource : BaseObject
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

        [JsonProperty(PropertyName = "covid_url")]
        public string CovidUrl { get; set; }
    }
}
