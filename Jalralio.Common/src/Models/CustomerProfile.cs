/*
 * Maps a customer's name, age, income and four code fields to JSON keys; the code properties use
 * differently worded keys such as "education_level" and "profession". Age and Income keep 0 when
 * the JSON value is null.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class CustomerProfile : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "age", NullValueHandling = NullValueHandling.Ignore)]
        public int Age { get; set; }

        [JsonProperty(PropertyName = "education_level")]
        public string EducationCode { get; set; }

        [JsonProperty(PropertyName = "location")]
        public string LocationCode { get; set; }

        [JsonProperty(PropertyName = "profession")]
        public string ProfessionCode { get; set; }

        [JsonProperty(PropertyName = "interest")]
        public string InterestCode { get; set; }

        [JsonProperty(PropertyName = "income", NullValueHandling = NullValueHandling.Ignore)]
        public double Income { get; set; }

        /// <summary>
        /// Never read from or written to JSON, so its value exists only in memory.
        /// </summary>
        [JsonIgnore]
        public double IncomeFrequency { get; set; }
    }
}
