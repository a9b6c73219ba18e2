/*
 * Member names double as JSON keys; selected_over_brand_value is typed object, so Json.NET fills
 * it with whatever value arrives, with objects and arrays arriving as JToken instances.
 */
namespace Jalralio.Common.Models
{
    public class BrandValue : BaseObject
    {
        public string brand_value_code { get; set; }
        public string brand_value_literal_us { get; set; }
        public int brand_value_proposition_rank { get; set; }
        public int brand_value_rank { get; set; }
        public int company_id { get; set; }
        public bool selected_as_brand_value_proposition { get; set; }
        public object selected_over_brand_value { get; set; }
    }
}
