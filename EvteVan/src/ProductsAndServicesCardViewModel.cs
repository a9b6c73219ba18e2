/*
 * Builds a green carousel of three cards, for products and services, value proposition and unique
 * value proposition, each opening its own page. Before delegating the card update to the base
 * class, it makes sure the business plan is loaded. It updates only once market analysis is
 * complete. IsCardComplete maps each card's position in the list to a completion check on the
 * business plan.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalralio.Common;
using EvteVan.Helpers;
using Xamarin.Forms.Internals;
using EvteVan.ViewModels;

namespace EvteVan
{
    /// <summary>
    /// Preserve(AllMembers = true) stops the Xamarin linker from stripping members that are reached
    /// only by reflection or binding.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ProductsAndServicesCardViewModel : CardViewModel
	{
        public ProductsAndServicesCardViewModel()
		{
            var productsCard = new CardModel(Localization.AppResources.ClassValuePropositionTitleNonNumber, Localization.AppResources.ProductsServicesMessage, typeof(ProductsServicesPage), false);
            var valuePropCard = new CardModel(Localization.AppResources.ValuePropTitle, Localization.AppResources.ValuePropMessage, typeof(ValuePropositionPage), false);
            var uvpCard = new CardModel(Localization.AppResources.UniqueValuePropTitle, Localization.AppResources.UniqueValuePropMessage, typeof(UniqueValuePropPage), false);

            ColorBackground = JalralioColors.GreenButton;
            // The order here defines the indices used in IsCardComplete: 0 products, 1 value
            // proposition, 2 unique value proposition.
            var cards = new List<CardModel> { productsCard, valuePropCard, uvpCard };
            CarouselItems = cards;
        }

        public async override Task UpdateCards()
        {
            // Syncs the business plan only when it has not been loaded yet.
            if (BusinessPlan == null)
                await BusinessPlanService.Instance.SyncBusinessPlan();

            // Until market analysis is complete, the base update is skipped and the cards stay as
            // they are.
            if (BusinessPlan.IsMarketAnalysisComplete())
                await base.UpdateCards();
        }

        public async override Task<bool> IsCardComplete(int cardIndex)
        {
            // Any index outside 0–2 counts as complete. Card 2 is the only one that needs an
            // awaited check.
            switch (cardIndex)
            {
                case 0:
                    return BusinessPlan.IsProductsComplete();
                case 1:
                    return BusinessPlan.IsValuePropositionComplete();
                case 2:
                    return await BusinessPlan.HasViewedUniqueValueProp();
                default:
                    return true;
            }
        }
    }
}
