/*
 * Defines the marketing strategy section as three carousel cards: marketing channels, promotion
 * channels and distribution channels. Each card opens its own page. Whether a card is complete is
 * decided from flags on BusinessPlan.Channels.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms.Internals;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.ViewModels;

namespace EvteVan
{
    [Preserve(AllMembers = true)]
    public class MarketingStrategyCardViewModel : CardViewModel
    {
        public MarketingStrategyCardViewModel()
        {
            CardModel marketingChannels = new CardModel(EvteVan.Localization.AppResources.MarketingChannelsTitle,
                                                         EvteVan.Localization.AppResources.MarketingChannelsMessage,
                                                         typeof(MarketingStrategyPage));
            CardModel promotionChannels = new CardModel(EvteVan.Localization.AppResources.PromotionChannelsTitle,
                                                          EvteVan.Localization.AppResources.PromotionChannelsMessage,
                                                          typeof(PromotionChannelsPage));
            CardModel distributionChannels = new CardModel(EvteVan.Localization.AppResources.DistributionChannelsTitle,
                                                         EvteVan.Localization.AppResources.DistributionChannelsMessage,
                                                         typeof(DistributionChannelsPage));

            // Only the first card is marked as startable here.
            marketingChannels.CanStartActivity = true;

            ColorBackground = JalralioColors.GreenButton;

            CarouselItems = new List<CardModel>()
            {
                marketingChannels,
                promotionChannels,
                distributionChannels,
            };

            // Called after CarouselItems is assigned so that it works on all three cards.
            UpdateCards();
        }



        public override async Task<bool> IsCardComplete(int cardIndex)
        {
            // The indices follow the CarouselItems order, and any index past 2 counts as complete.
            switch (cardIndex)
            {
                case 0:
                return BusinessPlan.Channels.Count > 0;

                case 1:
                // Each of the three purposes needs at least one channel flagged for it, and one
                // channel may cover several. For example, a single channel flagged for all three
                // completes the card.
                return BusinessPlan.Channels.Find(c => c.SelectedAsRaiseAwareness) != null &&
                        BusinessPlan.Channels.Find(c => c.SelectedAsEducate) != null &&
                        BusinessPlan.Channels.Find(c => c.SelectedAsStayInTouch) != null;

                case 2:
                // Any one channel flagged for distribution completes the card.
                return BusinessPlan.Channels.Find(c => c.SelectedAsDistribution) != null;

                default:
                return true;
            }
        }
    }

}
