/*
 * JSON model storing a zip code for a student id, with the code held as a string rather than a
 * number.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class StudentZipCode : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("student_id")]
        public int StudentId { get; set; }

        [JsonProperty("zip_code")]
        public string ZipCode { get; set; }
    }
}
