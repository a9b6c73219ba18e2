/*
 * JSON model pairing a student id with a currency code string under the keys id, student_id and
 * currency_code.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class StudentCurrencyCode : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("student_id")]
        public int StudentId { get; set; }

        [JsonProperty("currency_code")]
        public string CurrencyCode { get; set; }
    }
}
