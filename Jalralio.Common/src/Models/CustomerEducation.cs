/*
 * Maps an education code with its display literal, a customer profile id, an employee id and two
 * separate selection flags. None of its int or bool properties ignores nulls, so a JSON null for
 * any of them fails deserialization instead of keeping the default.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class CustomerEducation : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "education_code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "customer_profile_id")]
        public int CustomerProfileId { get; set; }

        [JsonProperty(PropertyName = "education_literal_us")]
        public string EducationLiteralUs { get; set; }

        [JsonProperty(PropertyName = "employee_id")]
        public int EmployeeId { get; set; }

        [JsonProperty(PropertyName = "selected_as_customer_education")]
        public bool SelectedAsCustomerEducation { get; set; }

        [JsonProperty(PropertyName = "selected_as_employee_education")]
        public bool SelectedAsEmployeeEducation { get; set; }
    }
}
