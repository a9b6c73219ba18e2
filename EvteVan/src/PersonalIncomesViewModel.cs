/*
 * Moves the business plan's personal incomes into the shared finance list and writes the edited
 * list back. InitAsync localizes the incomes and appends one entry per income to the current
 * Finances. Each entry keeps the frequency from its FinanceModel constructor. SaveAsync rebuilds
 * the incomes, storing that frequency as its integer enum value.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using Jalralio.Common.enums;

namespace EvteVan
{
	public class PersonalIncomesViewModel : BaseFinanceListViewModel
	{
		public override async Task InitAsync()
		{
			var list = Finances.ToList();

			BaseFinanceUtils.Localize<Income>(FinanceType.PersonalIncome, BusinessPlan.PersonalIncomes);
			foreach (var personalIncome in BusinessPlan.PersonalIncomes)
			{
				list.Add(new FinanceModel(personalIncome));
			}

			Finances = list;
		}
		public override async Task SaveAsync()
		{
			BusinessPlan.PersonalIncomes.Clear();
			foreach (var finance in Finances)
			{
				BusinessPlan.PersonalIncomes.Add(
				new Income()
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
			// Only the first save writes the "completed" activity; the section is queued for
			// upload on every save.
			if (!await LocalDbHelper.Instance.DoesActivityTypeExist (BpSection.PersonalIncomes))
			{
				await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.PersonalIncomes) { Event = "completed" });
			}
			SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.PersonalIncomes, true);
		}
	}
}
