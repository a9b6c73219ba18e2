/*
 * JSON model pairing a uuid with a student id, both held as strings.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class UnsignedUserPost
    {
        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        [JsonProperty("student_id")]
        public string StudentId { get; set; }
    }
}
