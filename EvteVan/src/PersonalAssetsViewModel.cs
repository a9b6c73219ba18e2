/*
 * Moves the business plan's personal assets into the shared finance list and writes the edited
 * list back. InitAsync localizes the stored assets, then appends one fixed-frequency entry per
 * asset to whatever Finances already holds. SaveAsync rebuilds the assets from Finances, records a
 * one-time "completed" activity and queues the section for upload.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using Jalralio.Common.enums;

namespace EvteVan
{
	public class PersonalAssetsViewModel : BaseFinanceListViewModel
	{
		public override async Task InitAsync()
		{
			var list = Finances.ToList();

			BaseFinanceUtils.Localize<Asset>(FinanceType.PersonalAssets, BusinessPlan.PersonalAssets);
			foreach (var personalAsset in BusinessPlan.PersonalAssets)
			{
				list.Add(new FinanceModel(personalAsset) { TypeOfFinance = FinanceType.PersonalAssets, FrequencyOfFinance = FinanceFrequency.Fixed });
			}

			Finances = list;
		}

		public override async Task SaveAsync()
		{
			// Clearing first makes the saved list mirror Finances exactly, and every entry gets
			// fresh UTC timestamps, so CreatedAt is reset on each save.
			BusinessPlan.PersonalAssets.Clear();
			foreach (var finance in Finances)
			{
				BusinessPlan.PersonalAssets.Add(
				new Asset()
				{
					Amount = finance.DollarValue,
					Code = finance.Code,
					IsSure = true,
					Literal = finance.FinanceName,
					CreatedAt = System.DateTime.UtcNow.ToString(),
					UpdatedAt = System.DateTime.UtcNow.ToString()
				});
			}
			if (!await LocalDbHelper.Instance.DoesActivityTypeExist (BpSection.PersonalAssets))
			{
				await LocalDbHelper.Instance.SaveActivityLocally (new Activities (BpSection.PersonalAssets) { Event = "completed" });
			}
			SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.PersonalAssets, true);
		}
	}
}
