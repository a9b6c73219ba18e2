/*
 * A contract for reading the current CultureInfo and for setting a new one.
 */
using System.Globalization;

namespace EvteVan
{
	public interface ILocalize {
		CultureInfo GetCurrentCultureInfo ();		
		void SetLocale(CultureInfo ci);
    }
}
