/*
 * Models a student account for JSON exchange, holding identity, profile, token and timestamps
 * under snake_case keys, plus lists of special conditions and ethnicities. Three constructors
 * cover an empty instance, an email and password pair, and a full profile. DateOfBirth is derived
 * from BirthYear rather than stored.
 */
#region

using System;
using System.Collections.Generic;
using Jalralio.Common.Models;
using Newtonsoft.Json;

#endregion

namespace Jalralio.Common
{
    public class Student
    {
        public Student()
        {
        }

        /// <summary>
        /// The parameters share the property names, so this. is what directs each assignment to the
        /// property. Without it, the parameter would be assigned to itself and the property would
        /// stay unset.
        /// </summary>
        public Student(string Email, string Password)
        {
            this.Email = Email;
            this.Password = Password;
        }

        public Student(string Email, string Password, string FirstName, string LastName, int BirthYear, string Gender)
        {
            this.Email = Email;
            this.Password = Password;
            this.FirstName = FirstName;
            this.LastName = LastName;
            this.BirthYear = BirthYear;
            this.Gender = Gender;
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("mixpanel_unique_id")]
        public string MixpanelUniqueId { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("year_of_birth")]
        public int BirthYear { get; set; }

        /// <summary>
        /// This property has only a getter, so it is written but never read back. BirthYear 1990
        /// gives "1990-01-01", and an unset year of 0 gives "0-01-01".
        /// </summary>
        [JsonProperty("date_of_birth")]
        public string DateOfBirth
        {
            get { return $"{BirthYear}-01-01"; }
        }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// The field is non-nullable, so a missing created_at leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty("authentication_token")]
        public string AutenticationToken { get; set; }

        [JsonProperty("language_code")]
        public string LanguageCode { get; set; }

        [JsonProperty("company_id")]
        public int CompanyId { get; set; }

        [JsonProperty("zip_code")]
        public string ZipCode { get; set; }

        [JsonProperty("last_date_question")]
        public DateTime? LastUpdatedAtQuestion { get; set; }

        public List<SpecialCondition> SpecialConditions { get; set; } = new List<SpecialCondition>();

        public List<Ethnicity> Ethnicities { get; set; } = new List<Ethnicity>();
    }
}
