/*
 * Lists two wizard kinds, price per period and fixed amount, valued zero and one.
 */
namespace EvteVan
{

	public enum WizardType{
		PricePerPeriod = 0,
		FixedAmount = 1
	}
}
