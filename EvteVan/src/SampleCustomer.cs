/*
 * Represents a sample customer stored as a SQLite row and turns its fields into a bulleted text
 * summary. It can be built from a CustomerProfile, which supplies codes only, and FormattedDetails
 * resolves those codes through LocalizationConstants lists when the matching display text is
 * empty.
 */
using System;
using Jalralio.Common.Models;
using EvteVan.Localization;
using SQLite;
using Xamarin.Forms;

namespace EvteVan
{
	public class SampleCustomer
	{

		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public int CompanyId { get; set; }
		public string Name { get; set; }
		public int Age { get; set; }

		public string Education { get; set; } = string.Empty;
		public string EducationCode { get; set; } = string.Empty;
		public string Occupation { get; set; } = string.Empty;
		public string OccupationCode { get; set; } = string.Empty;
		public string Hobbies { get; set; } = string.Empty;

        public string HobbiesCode { get; set; } = string.Empty;

        public string LivingDistance { get; set; } = string.Empty;
        public string LivingDistanceCode { get; set; } = string.Empty;


        /// <summary>
        /// -1 marks an unset salary value and period; a period of -1 matches no case in
        /// FormattedDetails.
        /// </summary>
        public double SalaryValue { get; set; } = -1;
        public int SalaryPeriod { get; set; } = -1;



        public SampleCustomer()
        {
            

        }

        /// <summary>
        /// Copies codes, not display text, so Education, Occupation, Hobbies and LivingDistance
        /// stay empty and FormattedDetails must look them up; IncomeFrequency is stored as its int
        /// value.
        /// </summary>
        public SampleCustomer(CustomerProfile customerProfile)
        {
            this.Name = customerProfile.Name;
            this.Age = customerProfile.Age;
            this.EducationCode = customerProfile.EducationCode;
            this.OccupationCode = customerProfile.ProfessionCode;
            this.HobbiesCode = customerProfile.InterestCode;
            this.SalaryValue = customerProfile.Income;
            this.SalaryPeriod = (int)customerProfile.IncomeFrequency;
            this.LivingDistanceCode = customerProfile.LocationCode;

        }

        

        /// <summary>
        /// Builds one line per fact, each starting with "• " and joined by newlines: age,
        /// occupation, salary, education, location, hobby. For occupation, education and location
        /// the display text wins over the code, but for the hobby the code wins over the text.
        /// </summary>
        public string FormattedDetails
		{
			get
			{
                string salaryPeriod = string.Empty;
                // A period matching none of the four frequencies, such as the default -1, leaves
                // the period text empty.
                switch (SalaryPeriod)
					{
						case (int)JalralioEnums.IncomeFrequency.FREQUENCY_DAY:
							salaryPeriod = AppResources.TextDay.ToLower();
							break;
						case (int)JalralioEnums.IncomeFrequency.FREQUENCY_WEEK:

							salaryPeriod = AppResources.TextWeek.ToLower();
							break;
						case (int)JalralioEnums.IncomeFrequency.FREQUENCY_MONTH:
							salaryPeriod = AppResources.TextMonth.ToLower();
							break;
						case (int)JalralioEnums.IncomeFrequency.FREQUENCY_YEAR:
							salaryPeriod = AppResources.TextYear.ToLower();
							break;
						default:
							break;
					}

					var formattedString = new FormattedString();
					


					string ageCounter = AppResources.CustomerAnalysisPsAge.Replace("%s", $"{Age}");
					string formatted = "• " + ageCounter;
					formattedString.Spans.Add(new Span { Text = "• " + ageCounter });

					if (!string.IsNullOrWhiteSpace(Occupation))
					{
						formatted += "\n• " + Occupation;
					}
					else if(!string.IsNullOrWhiteSpace(OccupationCode))
					{
						var occupationSelected = LocalizationConstants.CustomerEmploymentIndustry()
													.Find(occ => OccupationCode == occ.Code);
						// An unknown code falls back to the raw code, as it does for education and
						// hobby.
						formatted += "\n• " + (occupationSelected?.DisplayValue ?? OccupationCode);
					}

					string costCounter = AppResources.CustomerAnalysisPsMake;
					// "C0" formats as currency with no decimals in the current culture, e.g. 52000
					// gives $52,000 under en-US.
					costCounter = costCounter.Replace("%s", SalaryValue.ToString("C0"));
					costCounter = costCounter.Replace("[period]", salaryPeriod);
					formattedString.Spans.Add(new Span { Text = "\n• " + costCounter });
					formatted += "\n• " + costCounter;

					if (!string.IsNullOrWhiteSpace(Education))
					{
						formatted += "\n• " + Education;
					}
					else if(!string.IsNullOrWhiteSpace(EducationCode))
					{
						var educationSelected = LocalizationConstants.CustomerEducation()
													  .Find(edu => EducationCode == edu.Code);
						formatted += "\n• " + (educationSelected?.DisplayValue ?? EducationCode);
					}
					if (!string.IsNullOrEmpty(LivingDistance))
					{
						formatted += "\n• " + LivingDistance;
					}
					else if (!string.IsNullOrWhiteSpace(LivingDistanceCode))
					{
						// Find may return null for an unknown code, and that null result is passed
						// on to DisplayCustomerLocation.
						var locationSelected = LocalizationConstants.DisplayCustomerLocation(LocalizationConstants.CustomersLocations()
													  .Find(edu => LivingDistanceCode == edu.Code));
						formatted += "\n• " + locationSelected;
					}

			

					if (!string.IsNullOrWhiteSpace(HobbiesCode))
					{
						var hobby = LocalizationConstants.CustomerHobbies()
														 .Find(obj => HobbiesCode == obj.Code);

						string displayHobby = hobby?.DisplayValue ?? HobbiesCode;

						formatted += "\n• " + AppResources.CustomerAnalysisEnjoys.Replace("%s", displayHobby);
					}
					else if (!string.IsNullOrWhiteSpace(Hobbies))
					{
						formatted += "\n• " + AppResources.CustomerAnalysisEnjoys.Replace("%s", Hobbies);
					}

					return formatted;
			}
		}
		
	}


    public class CustomerProfileControl:Frame
    {

    }
}
