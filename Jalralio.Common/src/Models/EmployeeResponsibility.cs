/*
 * Ties a responsibility id to a company and an employee, with hour figures and ownership flags.
 * The four nullable members have no attributes, so their own names are the JSON keys and a missing
 * value stays null.
 */
using Newtonsoft.Json;

namespace Jalralio.Common.Models
{
    public class EmployeeResponsibility:BaseObject
    {
        /// <summary>
        /// Ignore lets a JSON null leave these ints at 0 rather than failing.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        [JsonProperty("company_id", NullValueHandling = NullValueHandling.Ignore)]
        public int CompanyId { get; set; }
        [JsonProperty("employee_id", NullValueHandling = NullValueHandling.Ignore)] 
        public int EmployeeId { get; set; }
        public int? frequency_hours_needed { get; set; }
        public int? hours_needed { get; set; }
        public bool? is_my_responsibility { get; set; }
        public bool? is_other_responsibility { get; set; }
        [JsonProperty("selected_as_responsibility", NullValueHandling = NullValueHandling.Ignore)]
        public bool SelectedAsResponsibility { get; set; }
        [JsonProperty("responsibility_id", NullValueHandling = NullValueHandling.Ignore)]
        public int ResponsibilityId { get; set; }
    }
}
