/*
 * Links an education code to an employee id with a selection flag; JSON nulls in its int or bool
 * fields fail deserialization.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class EmployeeEducation : BaseObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("education_code")]
        public string EducationCode { get; set; }

        [JsonProperty("employee_id")]
        public int EmployeeId { get; set; }

        [JsonProperty("selected_as_employee_education")]
        public bool Selected { get; set; }
    }
}
