/*
 * Stores a team member as a SQLite and JSON row and converts it to and from the shared Employee
 * model. The extra string properties build display text from the stored fields and are excluded
 * from both the table and JSON. BaseSqlType carries student and company ids that both start at -1.
 */
using Newtonsoft.Json;
using SQLite;
using Jalralio.Common.Models;
using Jalralio.Common;
using Jalralio.Common.enums;

namespace EvteVan
{
    public class TeamMember
    {
        /// <summary>
        /// Id starts at -1 when the row is built with the empty constructor.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; } = -1;
        public TeamMember() {}
        public TeamMember(Employee employee)
        {
            Id                       = employee.Id;
            Name                     = employee.Name;
            Education                = employee.EducationLevel;
            // The years-of-experience enum is stored as its int value, and AsEmployee casts it
            // back.
            YearsExperience          = (int)employee.YearsOfExperience;
            ManagementResponsibilities = employee.HasManagementResponsibilities;
        }



        public int CompanyId { get; set; }
        public string Name { get; set; }
        public string Education { get; set; }
        public int YearsExperience { get; set; }
        public bool ManagementResponsibilities { get; set; }



        [Ignore, JsonIgnore]
        public string EducationString { get { return Education; } }
        [Ignore, JsonIgnore]
        public string ExperienceString { get { return $"{YearsExperience} years"; } }
        [Ignore, JsonIgnore]
        public string ManagementString { get { return ManagementResponsibilities ? "Yes" : "No"; } }
        /// <summary>
        /// For example, ManagementResponsibilities true and YearsExperience 3 give the education
        /// text followed by ", 3 years, MR: Yes".
        /// </summary>
        [Ignore, JsonIgnore]
        public string ShortDetails {
            get {
                return ManagementResponsibilities
                    ? $"{EducationString}, {YearsExperience} years, MR: Yes"
                    : $"{EducationString}, {YearsExperience} years, MR: No";
            }
        }



        /// <summary>
        /// Builds a fresh Employee on every read, so edits to the returned object do not change
        /// this row.
        /// </summary>
        [Ignore, JsonIgnore]
        public Employee AsEmployee {
            get => new Employee {
                Id = Id,
                Name = Name,
                EducationLevel = Education,
                YearsOfExperience = (Jalralio.Common.enums.YearsExperience)YearsExperience,
                HasManagementResponsibilities = ManagementResponsibilities
            };
        }
    }

    public class BaseSqlType
    {
        public int StudentId { get; set; } = -1;
        public int CompanyId { get; set; } = -1;

        public BaseSqlType() { }
    }
}
