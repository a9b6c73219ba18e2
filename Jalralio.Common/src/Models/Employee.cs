/*
 * Maps an employee record to JSON keys; each instance starts at Id -1 until deserialization or
 * GenerateNewId replaces it.
 */
using Newtonsoft.Json;
using System;
using Jalralio.Common.enums;

namespace Jalralio.Common.Models
{
    public class Employee : BaseObject
    {
        public Employee()
        {
            // Runs after BaseObject's constructor; on a fresh instance this -1 is also the seed
            // GenerateNewId uses. Deserialization overwrites it when the JSON holds an id.
            Id = -1;
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("education_level")]
        public string EducationLevel { get; set; }

        [JsonProperty("professional_experience", NullValueHandling = NullValueHandling.Ignore)]
        public YearsExperience YearsOfExperience { get; set; }

        [JsonProperty("management_responsibilities", NullValueHandling = NullValueHandling.Ignore)]
        public bool HasManagementResponsibilities { get; set; }

        [JsonProperty("earning", NullValueHandling = NullValueHandling.Ignore)]
        public double Salary { get; set; }

        [JsonProperty("earning_frequency", NullValueHandling = NullValueHandling.Ignore)]
        public int SalaryFrequency { get; set; } // Salary frequency paid

        [JsonProperty("selected_as_employee", NullValueHandling = NullValueHandling.Ignore)]
        public bool Selected { get; set; }

        public void GenerateNewId()
        {
            // Seeds Random with the current Id, so equal Ids always produce the same new Id within
            // one runtime; Next(0, 1000000) yields 0 through 999999.
            Id = new Random(Id).Next(0, 1000000); //random id
        }
    }
}
