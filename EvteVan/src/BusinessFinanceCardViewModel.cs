/*
 * Builds the business finance card carousel: six cards in a fixed order, each pairing a title and
 * message with the page it opens. UpdateCards makes sure a plan is loaded and refreshes the cards
 * only once HasViewedUniqueValueProp is true. IsCardComplete answers, per carousel index, whether
 * that card's section is done.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using EvteVan.Helpers;
using EvteVan.UI.Pages.Business_Plan.Business_Finance;
using EvteVan.ViewModels;

namespace EvteVan
{
    public class BusinessFinanceCardViewModel : CardViewModel
    {
        public BusinessFinanceCardViewModel()
        {

            var budgetCard = new CardModel(Localization.AppResources.ActivityBusinessBudget, Localization.AppResources.BusinessBudgetMessage, typeof(BusinessBudgetPage), false);
            var incomeCard = new CardModel(Localization.AppResources.ActivityBusinessIncome, Localization.AppResources.BusinessIncomeMessage, typeof(BusinessIncomePage), false);
            var incomeStatementCard = new CardModel(Localization.AppResources.ActivityBusinessIncomeStatement, Localization.AppResources.BusinessIncomeStatementMessage, typeof(BusinessIncomeStatementPage), false);
            var assetsCard = new CardModel(Localization.AppResources.ActivityBusinessAssets, Localization.AppResources.BusinessAssetsMessage, typeof(BusinessAssetsPage), false);
            var debtsCard = new CardModel(Localization.AppResources.ActivityBusinessDebts, Localization.AppResources.BusinessDebtsMessage, typeof(BusinessDebtsPage), false);
            var balanceSheetCard = new CardModel(Localization.AppResources.ActivityBusinessBalanceSheet, Localization.AppResources.BusinessBalanceSheetMessage, typeof(BusinessBalanceSheetPage), false);
            var projectionsCard = new CardModel(Localization.AppResources.ActivityMonthlyProjections, Localization.AppResources.MonthlyProjectionsMessage, typeof(MonthlyProjectionsPage), false);

            ColorBackground = JalralioColors.GreenButton;
            // This order defines the indices that IsCardComplete switches on: 0 budget, 1 income,
            // 2 income statement, 3 assets, 4 debts, 5 balance sheet.
            CarouselItems = new List<CardModel> { budgetCard, incomeCard, incomeStatementCard, assetsCard, debtsCard, balanceSheetCard };
        }

        public override async Task UpdateCards()
        {
            // A missing plan is synced before the check below reads it.
            if (BusinessPlan == null)
            {
                await BusinessPlanService.Instance.SyncBusinessPlan();
            }

            // Until HasViewedUniqueValueProp returns true, the base refresh is skipped and the
            // cards keep their current state.
            if (await BusinessPlan.HasViewedUniqueValueProp())
            {
                await base.UpdateCards();
            }
        }

        public async override Task<bool> IsCardComplete(int cardIndex)
        {
            // The statement cards (2 and 5) count as complete once viewed, and the others depend
            // on their data checks. Any index outside 0–5 counts as complete.
            switch (cardIndex)
            {
                case 0:
                    return BusinessPlan.IsBusinessCostsComplete();
                case 1:
                    return BusinessPlan.IsBusinessIncomeComplete();
                case 2:
                    return await BusinessPlan.HasViewedBusinessIncomeStatement();
                case 3:
                    return BusinessPlan.IsBusinessAssetsComplete();
                case 4:
                    return BusinessPlan.IsBusinessDebtsComplete();
                case 5:
                    return await BusinessPlan.HasViewedBusinessBalanceSheet();
            }

            return true;
        }

    }
}
