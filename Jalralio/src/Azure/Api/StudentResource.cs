/*
 * JSON model linking a student id to a resource id, the resource counterpart of StudentLender.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class StudentResource : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("student_id")]
        public int StudentId { get; set; }

        [JsonProperty("resource_id")]
        public int ResourceId { get; set; }
    }
}
