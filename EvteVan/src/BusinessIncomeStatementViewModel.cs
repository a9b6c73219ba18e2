/*
 * Rebuilds the two row lists of a statement view model from the business plan, then raises
 * property-changed for the matching total so bound views refresh.
 */
namespace EvteVan
{
    using Jalralio.Common.enums;
    using Jalralio.Common.Models;

    /// <summary>
    /// Income comes from the business plan's products chosen as income (the company incomes) and
    /// costs from its company costs.
    /// </summary>
    public class BusinessIncomeStatementViewModel : BaseStatementViewModel
    {
        public override void UpdatePositiveFinances()
        {
            // Clearing first makes each call rebuild the list instead of appending duplicates to
            // rows from an earlier call.
            this.PositiveFinances.Clear();

            // Only products flagged SelectedAsProfitableItem become income rows; if none are
            // flagged, the list stays empty.
            foreach (Product p in this.BusinessPlan.Products.FindAll(product => product.SelectedAsProfitableItem))
            {
                this.PositiveFinances.Add(new FinanceModel(p));
            }

            OnPropertyChanged(nameof(PositivePrice));
        }

        public override void UpdateNegativeFinances()
        {
            this.NegativeFinances.Clear();

            // Costs are localized as business budget items before being wrapped, and each
            // resulting row carries that same finance type.
            BaseFinanceUtils.Localize(FinanceType.BusinessBudget, this.BusinessPlan.CompanyCosts);

            foreach (Cost c in this.BusinessPlan.CompanyCosts)
            {
                this.NegativeFinances.Add(new FinanceModel(c) { TypeOfFinance = FinanceType.BusinessBudget});
            }

            OnPropertyChanged(nameof(NegativePrice));
        }
    }
}
