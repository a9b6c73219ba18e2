/*
 * Builds the carousel for the vision, mission and values section: six cards in a fixed order, each
 * opening its own page, on a green background. Only the business card can start an activity.
 * IsCardComplete maps each card's index to the business plan check for that step, so the list
 * order and the switch cases must stay aligned.
 */
using EvteVan.Localization;
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using System.Threading.Tasks;
using Jalralio.Common;
using EvteVan.Helpers;
using EvteVan.ViewModels;

namespace EvteVan
{
    [Preserve(AllMembers = true)]
    public class VisionMissionValuesCardViewModel : CardViewModel
    {
        public VisionMissionValuesCardViewModel()
        {
            CardModel yourBusiness = new CardModel(AppResources.YourBusinessTitle, AppResources.YourBusinessMessage, typeof(YourBusinessPage));
            CardModel personalValues = new CardModel(AppResources.PersonalValuesTitle, AppResources.PersonalValuesMessage, typeof(PersonalValuesPage));
            CardModel vision = new CardModel(AppResources.VisionTitle, AppResources.visionMessage, typeof(VisionPage));
            CardModel mission = new CardModel(AppResources.ActivityMissionTitle, AppResources.MissionMessage, typeof(MissionPage));
            CardModel sharedValues = new CardModel(AppResources.SharedValuesTitle, AppResources.SharedValuesMessage, typeof(SharedValuesPage));
            CardModel vmv = new CardModel(AppResources.ActivityVisionMissionValuesTitle, string.Empty, typeof(VisionMissionValuesPage));

            yourBusiness.CanStartActivity = true;

            ColorBackground = JalralioColors.GreenButton;

            var modelCards = new List<CardModel>()
            {
                yourBusiness,
                personalValues,
                vision,
                mission,
                sharedValues,
                vmv
            };
            
            CarouselItems = modelCards;
            // Runs only after CarouselItems holds all six cards.
            UpdateCards();
        }

        public override async Task<bool> IsCardComplete(int cardIndex)
        {
            // Indexes follow the list above: 0 your business, 1 personal values, 2 vision, 3
            // mission, 4 shared values, 5 the combined vision, mission and values page.
            switch (cardIndex)
            {
                case 0:
                    return BusinessPlan.IsCompanyInfoComplete();
                case 1:
                    return BusinessPlan.IsPersonalValuesSectionComplete();
                case 2:
                    return BusinessPlan.IsVisionComplete();
                case 3:
                    return BusinessPlan.IsMissionComplete();
                case 4:
                    return BusinessPlan.IsSharedValuesComplete();
                case 5:
                    // Only this check is awaited; the others return their result directly.
                    return await BusinessPlan.IsVisionMissionValuesComplete();
                default:
                    break;
            }

            // Any index outside 0 to 5 counts as complete.
            return true;
        }
    }
}
