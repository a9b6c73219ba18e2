/*
 * Lists finance categories numbered by group: personal ones from 0, business ones from 10, and the
 * two New_ costs from 20.
 */
namespace EvteVan
{
	public enum FinanceType{
		PersonalBudget = 0,
		PersonalIncome = 1,
		PersonalAssets = 2,
		PersonalDebts = 3,
		BusinessBudget = 10,
		BusinessIncome = 11,
		BusinessAssets = 12,
		BusinessDebts = 13,
		New_InitialCost = 20,
		New_OperatingCost = 21

	}
}
