using System.Collections.Generic;
using Jalralio.Common;
using EvteVan.Localization;
using System.Threading.Tasks;
using EvteVan.ViewModels;

namespace EvteVan
{
    /**
     * Description: This is the operations card which will go inside of the Questionnaire.
     *              It holds the data for the 4 pages (teams, key activities, key partnerships,
     *              and strengths and weaknesses). Main microactivity is holding all of those links.
     */
    public class OperationsCardViewModel : CardViewModel
    {
        /// <summary>
        /// Builds the four operations pages in display order. That order must match the indexes
        /// handled in IsCardComplete.
        /// </summary>
        public OperationsCardViewModel() : base()
        {
            CardModel teamCard = new CardModel(AppResources.TeamTitle, AppResources.TeamMessage, typeof(TeamPage), false);
            CardModel keyActivitiesCard = new CardModel(AppResources.KeyActivitiesTitle, AppResources.KeyActivitiesMessage, typeof(KeyActivitiesPage), false);
            CardModel keyPartnershipsCard = new CardModel(AppResources.KeyPartnershipsTitle, AppResources.KeyPartnershipsMessage, typeof(KeyPartnershipsPage), false);
            CardModel strengthsCard = new CardModel(AppResources.StrengthsAndWeaknessesTitle, AppResources.StrengthsAndWeaknessesMessage, typeof(StrengthsWeaknessesPage), false);

            // Only the team page is marked startable here. Key activities are assigned to
            // employees, who are created on the team page.
            teamCard.CanStartActivity = true;

            ColorBackground = Helpers.JalralioColors.GreenButton;
            CarouselItems = new List<CardModel>
            {
                teamCard,
                keyActivitiesCard,
                keyPartnershipsCard,
                strengthsCard
            };

            // Runs after CarouselItems is assigned, so it sees all four cards.
            UpdateCards();
        }

        /// <summary>
        /// Maps a carousel index to the completion check for that page. Indexes 0 to 3 follow the
        /// CarouselItems order, and any other index counts as complete.
        /// </summary>
        public override async Task<bool> IsCardComplete(int cardIndex)
        {
            switch (cardIndex)
            {
                case 0: return BusinessPlan.IsTeamComplete();
                case 1: return BusinessPlan.IsKeyActivitiesComplete();
                case 2: return BusinessPlan.IsKeyPartnershipsComplete();
                case 3: return await BusinessPlan.IsStrengthsAndWeaknessesComplete();
            }

            return true;
        }
    }
}
