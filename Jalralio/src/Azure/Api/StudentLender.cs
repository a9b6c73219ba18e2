/*
 * JSON model linking a student to a lender; CreateStudentLender posts it and also returns it.
 */
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api
{
    public class StudentLender : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("student_id")]
        public int StudentId { get; set; }

        [JsonProperty("lender_id")]
        public int LenderId { get; set; }
    }
}
