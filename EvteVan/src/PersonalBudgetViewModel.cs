/*
 * Moves the business plan's personal costs into the shared finance list and writes the edited list
 * back. InitAsync localizes the costs and appends one entry per cost to the current Finances.
 * Unlike assets, each entry keeps whatever type and frequency its FinanceModel constructor gives
 * it. SaveAsync rebuilds the costs, storing the frequency as its integer enum value.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using Jalralio.Common.enums;

namespace EvteVan
{
	public class PersonalBudgetViewModel : BaseFinanceListViewModel
	{
		public override async Task InitAsync()
		{
			var list = Finances.ToList();

			BaseFinanceUtils.Localize<Cost>(FinanceType.PersonalBudget, BusinessPlan.PersonalCosts);
			foreach (var personalBudget in BusinessPlan.PersonalCosts)
			{
				list.Add(new FinanceModel(personalBudget));
			}

			Finances = list;
		}

		public override async Task SaveAsync()
		{
			BusinessPlan.PersonalCosts.Clear();
			foreach (var finance in Finances)
			{
				BusinessPlan.PersonalCosts.Add(
				new Cost()
				{
					Amount = finance.DollarValue,
					Code = finance.Code,
					IsSure = true,
					Literal = finance.FinanceName,
					Frequency = (int)finance.FrequencyOfFinance,
					CreatedAt = System.DateTime.UtcNow.ToString(),
					UpdatedAt = System.DateTime.UtcNow.ToString()
				});
			}
			// The activity is written only when none exists for this section, so repeated saves
			// add no second record; the upload is queued on every save.
			if (!await LocalDbHelper.Instance.DoesActivityTypeExist (BpSection.PersonalBudgets))
			{
				await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.PersonalBudgets) { Event = "completed" });
			}
			SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.PersonalBudgets, true);
		}
	}
}
