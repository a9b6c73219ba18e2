/*
 * Lists three pricing units with explicit values from zero to two.
 */
namespace EvteVan
{

	public enum PriceOptions{
		Item = 0,
		Hour = 1,
		Other = 2
	}
}
