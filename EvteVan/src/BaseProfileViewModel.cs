/*
 * Provides the birth-year picker for profile screens. initializeBirthYearsPicker builds the list
 * and sets the selection. readBirthYearIfChanged maps the selection back to a year and sets the
 * shared dataChanged flag if the selection moved since initialization.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using EvteVan.ViewModels;

namespace EvteVan
{
    public class BaseProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Means no year. Index 0 maps back to it, and as text it matches no list entry.
        /// </summary>
        protected const int UNDEFINED_BIRTH_YEAR = -1;
        protected bool dataChanged = false;

        protected List<string> years = new List<string>();
        public List<string> BirthYears => years;
        /// <summary>
        /// Selection as initialization left it; readBirthYearIfChanged compares against it.
        /// </summary>
        private int initialBirthYearSelectedIndex;
        private int birthYearSelectedIndex;
        public int BirthYearSelectedIndex
        {
            get => birthYearSelectedIndex; set
            {
                RaiseAndUpdate(ref birthYearSelectedIndex, value);
            }
        }
        protected void initializeBirthYearsPicker(int selectedYear = UNDEFINED_BIRTH_YEAR)
        {
            BirthYearSelectedIndex = 0;
            years.Add("Not specified");
            int currentYear = DateTime.Now.Year;
            string selectedYearString = selectedYear.ToString();
            // Index i holds the current year minus i, so with current year Y, a selectedYear of Y
            // - 30 selects index 30. Any other year stays on index 0. Entries are appended to the
            // list, which is not cleared first.
            for (int i = 1; i <= 100; i++)
            {
                var birthYear = (currentYear - i).ToString();
                years.Add(birthYear);
                if (birthYear.Equals(selectedYearString))
                {
                    BirthYearSelectedIndex = i;
                }
            }
            initialBirthYearSelectedIndex = BirthYearSelectedIndex;
        }
        protected int readBirthYearIfChanged()
        {
            if (initialBirthYearSelectedIndex != BirthYearSelectedIndex)
            {
                dataChanged = true;
            }
            int birthYear = UNDEFINED_BIRTH_YEAR;
            if (BirthYearSelectedIndex > 0)
            {
                birthYear = int.Parse(years[BirthYearSelectedIndex]);
            }
            return birthYear;
        }
    }
}
