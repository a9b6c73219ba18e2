using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    /// <summary>
    /// One personal value of the student, ranked personally and, when shared, for the company.
    /// </summary>
    public class Values : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("value_code")]
        public string ValueCode { get; set; }

        [JsonProperty("value_literal_us")]
        public string ValueLiteralUs { get; set; }

        [JsonProperty("personal_rank")]
        public double PersonalRank { get; set; } = -100d;

        [JsonProperty("company_rank")]
        public double CompanyRank { get; set; } = -100d;

        [JsonProperty("selected_as_company_value")]
        public bool SelectedAsCompanyValue { get; set; }
    }
}
