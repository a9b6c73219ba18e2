/*
 * Holds the target-customer description of a plan: age and income ranges, gender and location
 * percentages, certainty flags, and lists of educations, interests, occupations, sample customers
 * and buying factors. Every scalar except Id uses NullValueHandling.Ignore, so a JSON null is
 * skipped on reading and the field keeps its initial value of 0, false or -1. On writing, these
 * value types are never null, so each key is always sent. The lists have no attribute and travel
 * under their C# names.
 */
#region

using System.Collections.Generic;
using Jalralio.Common;
using Newtonsoft.Json;

#endregion

namespace Jalralio.Common.Models
{
    public class CustomerAnalysis : BaseObject
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "is_age_sure", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsAgeSure { get; set; }

        [JsonProperty(PropertyName = "is_education_sure", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsEducationSure { get; set; }

        [JsonProperty(PropertyName = "is_income_sure", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsIncomeSure { get; set; }

        /// <summary>
        /// This property is read from from_income. The class does not check it against UpperSalary
        /// and sets no bounds on either value.
        /// </summary>
        [JsonProperty(PropertyName = "from_income", NullValueHandling = NullValueHandling.Ignore)]
        public double LowerSalary { get; set; }

        [JsonProperty(PropertyName = "to_income", NullValueHandling = NullValueHandling.Ignore)]
        public double UpperSalary { get; set; }

        [JsonProperty(PropertyName = "frequency", NullValueHandling = NullValueHandling.Ignore)]
        public int Frequency { get; set; }

        [JsonProperty(PropertyName = "is_location_sure", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsLocationSure { get; set; }

        /// <summary>
        /// LowerAge and UpperAge start at -1 and stay there when the JSON omits them or sends null.
        /// A reader therefore sees -1 for an age that was not given, while 0 is a value that was
        /// actually sent.
        /// </summary>
        [JsonProperty(PropertyName = "from_age", NullValueHandling = NullValueHandling.Ignore)]
        public int LowerAge { get; set; } = -1;

        /// <summary>
        /// The five location percentages and the three gender percentages are independent doubles.
        /// Nothing here makes either group add up to 100, so values such as 60, 30 and 20 are kept
        /// as given.
        /// </summary>
        [JsonProperty(PropertyName = "location_long_drive", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentLongDrive { get; set; }

        [JsonProperty(PropertyName = "location_online", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentOnline { get; set; }

        [JsonProperty(PropertyName = "location_other", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentOtherLocation { get; set; }

        [JsonProperty(PropertyName = "location_short_drive", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentShortDrive { get; set; }

        [JsonProperty(PropertyName = "location_walk", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentWalk { get; set; }

        [JsonProperty(PropertyName = "men_percentage", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentMale { get; set; }

        [JsonProperty(PropertyName = "women_percentage", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentFemale { get; set; }

        [JsonProperty(PropertyName = "other_percentage", NullValueHandling = NullValueHandling.Ignore)]
        public double PercentOtherGender { get; set; }

        [JsonProperty(PropertyName = "is_gender_sure", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsGenderSure { get; set; }

        [JsonProperty(PropertyName = "to_age", NullValueHandling = NullValueHandling.Ignore)]
        public int UpperAge { get; set; } = -1;

        /// <summary>
        /// The flag takes the value of is_education_not_important unchanged, so a true in that key
        /// gives IsEducationImportant true. The interest and occupation pairs below behave the same
        /// way.
        /// </summary>
        [JsonProperty(PropertyName = "is_education_not_important", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsEducationImportant { get; set; }

        [JsonProperty(PropertyName = "is_interest_not_important", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsInterestImportant { get; set; }

        [JsonProperty(PropertyName = "is_interest_sure", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsInterestSure { get; set; }

        [JsonProperty(PropertyName = "is_occupation_not_important", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsOccupationImportant { get; set; }

        [JsonProperty(PropertyName = "is_occupation_sure", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsOccupationSure { get; set; }

        public List<CustomerEducation> Educations { get; set; } = new List<CustomerEducation>();

        public List<CustomerInterest> Interests { get; set; } = new List<CustomerInterest>();

        public List<CustomerOccupation> Occupations { get; set; } = new List<CustomerOccupation>();

        public List<CustomerProfile> SampleCustomers { get; set; } = new List<CustomerProfile>();

        public List<CustomerPreference> BuyingFactors { get; set; } = new List<CustomerPreference>();
    }
}
