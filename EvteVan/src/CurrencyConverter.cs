/*
 * Converts a bound amount to currency text and back: Convert formats it with the current culture's
 * currency pattern, while ConvertBack keeps only the digits and reads them as cents.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace EvteVan
{
    public class CurrencyConverter : IValueConverter
    {
        /// <summary>
        /// source to target
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return decimal.Parse(value.ToString()).ToString("C");
        }

        /// <summary>
        /// target to source
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // E.g. "$1,234.50" becomes "123450", returned as 1234.50; a minus sign is dropped too,
            // so the result is never negative.
            string input = Regex.Replace(value.ToString(), "\\D", "");
            if (input.Length <= 0)
            {
                return decimal.Zero;
            }
            long val;
            if (!long.TryParse(input, out val))
            {
                return decimal.Zero; // invalid input
            }
            return val <= 0 ? decimal.Zero : (decimal)val / 100;
        }
    }
}
