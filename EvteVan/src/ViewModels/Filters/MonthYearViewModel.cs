/*
 * Month/year text field view model that validates on every FieldValue set, updating IsValid and
 * ShowErrorMessage together, and supports commit and rollback of the text like the other field
 * view models.
 */
using Jalralio.Azure.Api;
using Jalralio.Common.Models;
using EvteVan.Localization;
using EvteVan.Models;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace EvteVan.ViewModels.Filters
{
    public class MonthYearViewModel : BaseFieldViewModel
    {
        private string fieldValue = string.Empty;
        private string rollBackField = string.Empty;

        public MonthYearViewModel() { }

        public string FieldValue
        {
            get { return fieldValue; }
            set
            {
                RaiseAndUpdate(ref fieldValue, value);
                // Validation runs after the value is stored, so an invalid entry stays in
                // FieldValue and only raises the error flags.
                IsValid = IsValidDate(value);
                ShowErrorMessage = !IsValid;
            }
        }

        private bool IsValidDate(string date)
        {
            // A null or empty value counts as valid, so a blank field shows no error.
            if(string.IsNullOrEmpty(date))
            {
                return true;
            }

            // Only text of exactly seven characters, such as two month digits, a slash and four
            // year digits, is checked further; any other length is invalid.
            if(date.Length== 7)
            {
                DateTime thisDay = DateTime.Now;
                // A seven-character string without '/' leaves dateSplit with one element, and a
                // part with no digits cannot be parsed; both are invalid.
                var dateSplit = date.Split('/');
                if (dateSplit.Length < 2)
                {
                    return false;
                }
                var sMonth = Regex.Replace(dateSplit[0], "[^0-9]", "");
                var sYear = Regex.Replace(dateSplit[1], "[^0-9]", "");
                if (sMonth.Length == 0 || sYear.Length == 0)
                {
                    return false;
                }
                
                if (int.Parse(sMonth) < 1 || int.Parse(sMonth) > 12)
                {
                    return false;
                }

                // A year after the current one is rejected, as is the current year with a later
                // month; for example "1/23456" passes the length and month checks but fails here.
                if (int.Parse(sYear) > thisDay.Year)
                {
                    return false;
                }

                if (int.Parse(sYear) == thisDay.Year && int.Parse(sMonth) > thisDay.Month)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        public override void RollBackField()
        {
            FieldValue = rollBackField;
        }

        public override void CommitField()
        {
            rollBackField = FieldValue;
        }
    }
}
