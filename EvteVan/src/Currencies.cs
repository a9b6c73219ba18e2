using System.Globalization;
using System.Linq;
using Jalralio.Azure.Api;

namespace EvteVan
{
    /// <summary>
    /// Amounts are shown with the current culture ("C", "C0"); RestoreCurrency puts the user's
    /// currency into that culture.
    /// </summary>
    public static class Currencies
    {
        /// <summary>
        /// Format for an amount typed next to CurrencySymbol: fixed-point with the currency's
        /// decimals and no symbol or group separator, so double.Parse reads it back.
        /// </summary>
        public static string CurrencyFormat()
        {
            return "F" + CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
        }

        public static string CurrencySymbol()
        {
            return CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
        }

        /// <summary>
        /// Starts again from the culture the app started with and gives it the symbol and
        /// decimals of the profile's currency code (e.g. "EUR"), so numbers keep the device's
        /// format. With no known code the starting culture is restored. caller names where the
        /// profile came from ("Login", "GetUserProfile").
        /// </summary>
        public static void RestoreCurrency(UserProfile profile, string caller)
        {
            var culture = (CultureInfo)App.InitialCultureInfo.Clone();
            var currencyCode = profile?.CurrencyCode;

            if (!string.IsNullOrEmpty(currencyCode))
            {
                // The starting culture is tried first, so its own currency keeps its own symbol.
                var currencyCulture = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                    .OrderByDescending(c => c.Name == culture.Name)
                    .FirstOrDefault(c => new RegionInfo(c.Name).ISOCurrencySymbol == currencyCode);
                if (currencyCulture != null)
                {
                    culture.NumberFormat.CurrencySymbol = currencyCulture.NumberFormat.CurrencySymbol;
                    culture.NumberFormat.CurrencyDecimalDigits = currencyCulture.NumberFormat.CurrencyDecimalDigits;
                }
            }

            // The callers are async methods, and a culture set there goes back to the caller's
            // when they return, so it is also made the default that later work starts from.
            CultureInfo.CurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
        }
    }
}
