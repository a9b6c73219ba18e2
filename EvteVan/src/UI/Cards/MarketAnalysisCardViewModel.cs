/*
 * Builds the market section's carousel of five cards, each tied to a page type, and reports for
 * each card whether its part of the business plan is complete. The constructor fixes the card
 * order, and IsCardComplete keys its checks to that same order. UpdateCards runs once the list is
 * in place.
 */
using EvteVan.Localization;
using Jalralio.Common;
using EvteVan.ViewModels;

namespace EvteVan.UI.Cards
{
    public class MarketAnalysisCardViewModel : CardViewModel
    {
        public MarketAnalysisCardViewModel()
        {
            var marketAnalysisCard = new CardModel(AppResources.MarketAnalysisTitle, AppResources.MarketAnalysisMessage, typeof(MarketAnalysisPage), false);
            var customerAnalysisCard = new CardModel(AppResources.CustomerAnalysisTitle, AppResources.CustomerAnalysisMessage, typeof(CustomerAnalysisPage), false);
            var customerPreferencesCard = new CardModel(AppResources.CustomerPreferenceTitle, AppResources.CustomerPreferenceMessage, typeof(CustomerPreferencesPage), false);
			var competitionAnalysisCard = new CardModel(AppResources.CompetitiveAnalysisTitle, AppResources.CompetitiveAnalysisMessage, typeof(CompetitorAnalysisPage), false);
            var competitorFocus = new CardModel(AppResources.CompetitorFocusTitle, AppResources.CompetitorFocusMessage, typeof(CompetitorFocusPage), false);

            // Only the first card starts out able to open its activity.
            marketAnalysisCard.CanStartActivity = true;
            // The whole carousel uses the green button colour from JalralioColors as its
            // background.
            ColorBackground = Helpers.JalralioColors.GreenButton;

            // This order sets the card indexes 0 to 4 that IsCardComplete switches on.
            CarouselItems = new System.Collections.Generic.List<CardModel>
            {
                marketAnalysisCard,
                customerAnalysisCard,
                customerPreferencesCard,
                competitionAnalysisCard,
                competitorFocus
            };
            // Runs after CarouselItems is assigned, so it works on all five cards.
            UpdateCards();
        }

        /// <summary>
        /// The case numbers must match the order of CarouselItems in the constructor. An index
        /// outside 0–4 counts as complete.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> IsCardComplete(int cardIndex)
        {
			// Contains no await, so each case returns the synchronous BusinessPlan check directly.
			switch (cardIndex)
			{
                case 0:
                    return BusinessPlan.IsMarketAnalysisSubSectionComplete();
                case 1:
                    return BusinessPlan.IsCustomerAnalysisComplete();
                case 2:
                    return BusinessPlan.IsCustomerPreferencesComplete();
                case 3:
                    return BusinessPlan.IsCompetitiveAnalysisComplete();
                case 4:
                    return BusinessPlan.HasCompletedCompetitorsFocus();
                default:
                    return true;
			}
        }
    }
}
