/*
 * Sets up the green personal-finance carousel of six cards, each linking to a page, and reports
 * whether each card's step is finished. The constructor builds the cards in a fixed order, assigns
 * them to CarouselItems and then calls UpdateCards. IsCardComplete maps each position in that list
 * to a BusinessPlan check.
 */
using System;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;

namespace EvteVan
{
    public class PersonalFinanceCardViewModel : CardViewModel
    {
        public PersonalFinanceCardViewModel() : base()
        {
            // Only the budget card, first in the list, sets CanStartActivity.
            var personalBudgetModel = new CardModel(AppResources.PersonalBudgetTitle, AppResources.PersonalBudgetMessage, typeof(PersonalBudgetPage)) { CanStartActivity=true };
            var personalIncomeModel = new CardModel(AppResources.PersonalIncomeTitle, AppResources.PersonalIncomeMessage, typeof(PersonalIncomePage));
            var personalIncomeStatementModel = new CardModel(AppResources.IncomeStatementTitle, AppResources.IncomeStatementMessage, typeof(PersonalIncomeStatementPage));
            var personalAssetsModel = new CardModel(AppResources.PersonalAssetsTitle, AppResources.PersonalAssetsMessage, typeof(PersonalAssetsPage));
            var personalDebtModel = new CardModel(AppResources.PersonalDebtsTitle, AppResources.PersonalDebtsMessage, typeof(PersonalDebtsPage));
            var personalBalanceSheetModel = new CardModel(AppResources.BalanceSheetTitle, AppResources.BalanceSheetMessage, typeof(PersonalBalanceSheetPage));

            ColorBackground = JalralioColors.GreenButton;

            // List order must match the indexes in IsCardComplete: budget 0, income 1, income
            // statement 2, assets 3, debts 4, balance sheet 5.
            CarouselItems = new System.Collections.Generic.List<CardModel>() {
                personalBudgetModel,
                personalIncomeModel,
                personalIncomeStatementModel,
                personalAssetsModel,
                personalDebtModel,
                personalBalanceSheetModel,
            };

            UpdateCards();
        }

        /// <summary>
        /// Indexes 2 and 5 await whether a statement page was viewed. Any index outside 0 to 5
        /// returns true.
        /// </summary>
        public override async Task<bool> IsCardComplete(int cardIndex)
        {
            switch (cardIndex)
            {
                case 0:
                    return BusinessPlan.IsPersonalCostsComplete();
                case 1:
                    return BusinessPlan.IsPersonalIncomeComplete();
                case 2:
                    return await BusinessPlan.HasViewedPersonalIncomeStatement();
                case 3:
                    return BusinessPlan.IsPersonalAssetsComplete();
                case 4:
                    return BusinessPlan.IsPersonalDebtComplete();
                case 5:
                    return await BusinessPlan.HasViewedPersonalBalanceSheet();
            }
            return true;
        }
    }
}
