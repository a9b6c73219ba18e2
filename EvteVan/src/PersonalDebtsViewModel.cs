/*
 * Moves the business plan's personal debts into the shared finance list and writes the edited list
 * back. InitAsync localizes the debts, then appends one entry per debt to the current Finances,
 * tagged as a personal debt with fixed frequency. SaveAsync rebuilds the debts from Finances,
 * records a one-time "completed" activity and queues the section for upload.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Models;
using Jalralio.Common.enums;
using EvteVan.Helpers;

namespace EvteVan
{
	public class PersonalDebtsViewModel : BaseFinanceListViewModel
	{
		public override async Task InitAsync()
		{
			var list = Finances.ToList();

			BaseFinanceUtils.Localize<Debt>(FinanceType.PersonalDebts, BusinessPlan.PersonalDebts);
			foreach (var personalDebt in BusinessPlan.PersonalDebts)
			{
				list.Add(new FinanceModel(personalDebt) { TypeOfFinance = FinanceType.PersonalDebts, FrequencyOfFinance = FinanceFrequency.Fixed });
			}

			Finances = list;
		}
		public override async Task SaveAsync()
		{
			// Every Finances entry becomes a debt marked IsSure, with no frequency stored, and
			// both timestamps set to the current UTC time.
			BusinessPlan.PersonalDebts.Clear();
			foreach (var finance in Finances)
			{
				BusinessPlan.PersonalDebts.Add(
				new Debt()
				{
					Amount = finance.DollarValue,
					Code = finance.Code,
					IsSure = true,
					Literal = finance.FinanceName,
					CreatedAt = System.DateTime.UtcNow.ToString(),
					UpdatedAt = System.DateTime.UtcNow.ToString()
				});
			}
			if (!await LocalDbHelper.Instance.DoesActivityTypeExist (BpSection.PersonalDebts))
			{
				await LocalDbHelper.Instance.SaveActivityLocally (new Activities (BpSection.PersonalDebts) { Event = "completed" });
			}
			SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.PersonalDebts, true);
		}
	}
}
