/*
 * Mirrors the assets editor for company debts. InitAsync appends each localized debt to the
 * current entries as fixed-frequency. SaveAsync rebuilds CompanyDebts from the edited entries,
 * records a completed activity the first time, and queues the section for upload on every save.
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
    public class BusinessDebtsViewModel : BaseFinanceListViewModel
    {
        public override async Task InitAsync()
        {
            var updatedFinances = Finances.ToList();
            BaseFinanceUtils.Localize(FinanceType.BusinessDebts, BusinessPlan.CompanyDebts);
            foreach (var debt in BusinessPlan.CompanyDebts)
            {
                updatedFinances.Add(new FinanceModel(debt)
                {
                    TypeOfFinance = FinanceType.BusinessDebts,
                    FrequencyOfFinance = FinanceFrequency.Fixed
                });
            }
            Finances = updatedFinances;
        }

        public override async Task SaveAsync()
        {
            // Rebuilding from Finances drops deleted rows, and each saved debt gets new CreatedAt
            // and UpdatedAt strings formatted with the current culture.
            BusinessPlan.CompanyDebts.Clear();

            foreach (var finance in Finances)
            {
                BusinessPlan.CompanyDebts.Add(new Debt
                {
                    Amount = finance.DollarValue,
                    Code = finance.Code,
                    IsSure = true,
                    Literal = finance.FinanceName,
                    CreatedAt = DateTime.UtcNow.ToString(),
                    UpdatedAt = DateTime.UtcNow.ToString()
                });

            }

            // The local activity is saved only once, but the upload below is queued regardless.
            if (!await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.BusinessDebtsView))
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.BusinessDebtsView)
                {
                    Event = "completed"
                });
            }

            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.BusinessDebtsView);
        }
    }
}
