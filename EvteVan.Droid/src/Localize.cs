using System.Globalization;
using System.Threading;

namespace EvteVan.Droid
{
    /// <summary>
    /// Maps the device's locale to a .NET culture.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            // Android writes locales as en_US; .NET wants en-US.
            string netLanguage = Java.Util.Locale.Default.ToString().Replace("_", "-");
            try
            {
                return new CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                return new CultureInfo(Java.Util.Locale.Default.Language);
            }
        }

        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
