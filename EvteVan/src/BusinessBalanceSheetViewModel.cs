/*
 * Supplies the two sides of the balance sheet from the business plan: debts become negative
 * entries and assets become positive ones.
 */
using EvteVan.Helpers;
using Jalralio.Common.Models;
using SQLite;

namespace EvteVan
{
    public class BusinessBalanceSheetViewModel : BaseStatementViewModel
    {
        public override void UpdateNegativeFinances()
        {
            // Each update clears its collection, localizes the plan's names, refills the
            // collection from the plan, then raises the change for the matching price property so
            // bindings refresh.
            NegativeFinances.Clear();
            BaseFinanceUtils.Localize(FinanceType.BusinessDebts, BusinessPlan.CompanyDebts);
            foreach (var debt in BusinessPlan.CompanyDebts)
                NegativeFinances.Add(new FinanceModel(debt) { TypeOfFinance = FinanceType.BusinessDebts });
            OnPropertyChanged(nameof(NegativePrice));

        }

        public override void UpdatePositiveFinances()
        {
            PositiveFinances.Clear();
            BaseFinanceUtils.Localize(FinanceType.BusinessAssets, BusinessPlan.CompanyAssets);
            foreach (var assets in BusinessPlan.CompanyAssets)
                PositiveFinances.Add(new FinanceModel(assets) { TypeOfFinance = FinanceType.BusinessAssets });
            OnPropertyChanged(nameof(PositivePrice));

        }
    }
}
