/*
 * Holds a customer analysis as a SQLite row, with -1 marking unset demographic numbers, and checks
 * whether it is filled in. IsAnlysisComplete tests the demographic and location answers, and
 * ArePreferencesComplete counts the stored buying preferences.
 */
using SQLite;
using System;
using System.Linq;

namespace EvteVan 
{
    public class CustomerAnalysisModel 
    {

        
        [PrimaryKey]
        public int Id { get; set; } = -1;

        public int OwnerId { get; set; } = -1;

        public int LowerCustomerAge { get; set; } = -1;

        public int UpperCustomerAge { get; set; } = -1;

        public int MalePercentage { get; set; } = -1;

        public int FemalePercentage { get; set; } = -1;

        public int LowerCustomerSalary { get; set; } = -1;

        public int UpperCustomerSalary { get; set; } = -1;

        public int SalaryPeriod { get; set; } = -1;

        public CustomerAnalysisModel()
        {


        }

        #region Customer Analysis Stats

        public int WalkingDistance { get; set; }

        public int ShortRide { get; set; }

        public int LongRide { get; set; }

        public int Online { get; set; }

        public string CustomerEducation { get; set; }

        public string CustomerOccupation { get; set; }

        public string CustomerHobbies { get; set; }

        public string CustomerBuyingPreferences { get; set; }


        public bool CompetitorsFilledOut { get; set; } = false;

        #endregion

		/// <summary>
		/// Returns false at the first missing answer; an OwnerId of -1 means the row belongs to no
		/// one yet.
		/// </summary>
		public bool IsAnlysisComplete()
		{
			if (OwnerId == -1) { return false; }
			//CUSTOMER FEMALE/MALE PERCENTAGE
			if (MalePercentage + FemalePercentage != 100) { return false; }
			// The sum check alone lets Male 101 with Female -1 through (101 + -1 = 100); this line
			// rejects that case.
			if (FemalePercentage == -1) { return false; }

			//CUSTOMER AGE
			if (LowerCustomerAge == -1) { return false; }
			if (UpperCustomerAge == -1) { return false; }
			
			//CUSTOMER SALARY
			if (LowerCustomerSalary == -1) { return false; }
			if (UpperCustomerSalary == -1) { return false; }
			if (SalaryPeriod == -1) { return false; }

			//CUSTOMER EDUCATION
			if (string.IsNullOrEmpty(CustomerEducation)) { return false; }

			//CUSTOMER OCCUPATION
			if (string.IsNullOrEmpty(CustomerOccupation)) { return false; }

			//CUSTOMER HOBBIES
			if (string.IsNullOrEmpty(CustomerHobbies)) { return false; }

            //CUSTOMER LOCATION
            if (WalkingDistance + ShortRide + LongRide + Online != 100) { return false; }

            return true;
		}

        public bool ArePreferencesComplete()
        {
            // Counts '|'-separated entries: null gives 0, "a|b|c|d|e|f|g|h" gives 8, and a
            // trailing '|' adds one empty entry.
            var totalSelected = CustomerBuyingPreferences?.Split('|')?.Count() ?? 0;
            if(totalSelected == 8)
            {
                return true;
            }
            return false;
        }
    }
}
