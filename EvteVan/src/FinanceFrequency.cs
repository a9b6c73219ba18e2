/*
 * Lists six frequencies: four periods from day to year, then fixed and variable.
 */
namespace EvteVan
{	
	public enum FinanceFrequency
	{
		Day = 0,
		Week =1,
		Month =2,
		Year =3,
		Fixed = 4,
		Variable = 5
	}
}
