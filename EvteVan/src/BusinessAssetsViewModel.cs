/*
 * Edits the business plan's company assets as a finance list. InitAsync appends each localized
 * asset as a fixed-frequency entry. SaveAsync writes the edited list back, records the section as
 * completed once and queues it for upload.
 */
using Jalralio.Common;
using Jalralio.Common.enums;
using EvteVan.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common.Models;
using Xamarin.Auth;
using Xamarin.Essentials;

namespace EvteVan
{
    public class BusinessAssetsViewModel : BaseFinanceListViewModel
    {
        public override async Task InitAsync()
        {
            // Copying to a new list and assigning it back keeps the entries already present and
            // replaces the Finances reference instead of mutating it.
            var updatedFinances = Finances.ToList();
            BaseFinanceUtils.Localize(FinanceType.BusinessAssets, BusinessPlan.CompanyAssets);
            foreach (var asset in BusinessPlan.CompanyAssets)
            {
                updatedFinances.Add(new FinanceModel(asset)
                {
                    TypeOfFinance = FinanceType.BusinessAssets,
                    FrequencyOfFinance = FinanceFrequency.Fixed
                });
            }
            Finances = updatedFinances;
        }

        public override async Task SaveAsync()
        {
            // Clearing first makes the save a full replacement: removed rows disappear, and both
            // timestamps of every row become the save time.
            BusinessPlan.CompanyAssets.Clear();

            foreach (var finance in Finances)
            {
                BusinessPlan.CompanyAssets.Add(new Asset
                {
                    Amount = finance.DollarValue,
                    Code = finance.Code,
                    IsSure = true,
                    Literal = finance.FinanceName,
                    CreatedAt = DateTime.UtcNow.ToString(),
                    UpdatedAt = DateTime.UtcNow.ToString()
                });
            }

            if (!await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.BusinessAssetsView))
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.BusinessAssetsView)
                {
                    Event = "completed"
                });
            }

            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.BusinessAssetsView);
        }
    }
}
