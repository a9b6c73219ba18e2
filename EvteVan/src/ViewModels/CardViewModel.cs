/*
 * Holds the data bound by the card views and tracks which cards in a carousel the user may start.
 * The detail properties read and write static fields, so every instance shares one set of card
 * details, and the static InCard methods return those same fields. UpdateCards locks every card
 * but the first. It then walks the cards in order, unlocking each one and marking it complete,
 * until IsCardComplete reports the first unfinished card. Derived classes supply the completion
 * test by overriding IsCardComplete.
 */
using Jalralio.Common.Models;
using EvteVan.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvteVan.ViewModels
{
    // Object to bind all the properties in SpecialistCard/TypeCard (XAML)
    public class CardViewModel : BaseViewModel
    {

        /// <summary>
        /// These static fields back the instance properties below. A value set through any instance
        /// is seen by every other instance and by the static accessors, but the change notification
        /// is raised only on the instance that was set.
        /// </summary>
        public static ImageSource iconSource = "";
        public static string shortDescription = "";
        public static string longDescription = "";
        public static string textFooter = "";
        public static string siteUrlLabel = "";
        public static string siteUrl = "";
        public static string contactEmail = "";
        public static string contactPhone = "";
        public static string covidUrl = "";
        public static string textFooterContact = "";
        public static string titleLenderOrResource = "";
        public static Color colorBackground = JalralioColors.GreenButton;
        public static Activity.ActivityType activityTypeLenderOrResource = Activity.ActivityType.MediaReviewLendersResources;
        /// <summary>
        /// Not initialised, so it reads 0 until some instance sets it.
        /// </summary>
        public static int idLenderOrResource;
        public static string typeCard = "";
        public static string idTypeCard = "";
        private int currentIndex;
        private List<CardModel> carouselItems = new List<CardModel>();

        public CardViewModel() { }

        public int CurrentIndex
        {
            get => currentIndex;
            set => RaiseAndUpdate(ref currentIndex, value);
        }

        //The list of cards to display in the view
        public List<CardModel> CarouselItems
        {
            get => carouselItems;
            set
            {
                RaiseAndUpdate(ref carouselItems, value);
                // CardCount is derived from this list, so its change is raised together with the
                // list's.
                OnPropertyChanged(nameof(CardCount));
            }
        }
        public ImageSource IconSource { get => iconSource; set => RaiseAndUpdate(ref iconSource, value); }
        public string ShortDescription { get => shortDescription; set => RaiseAndUpdate(ref shortDescription, value); }
        public string LongDescription { get => longDescription; set => RaiseAndUpdate(ref longDescription, value); }
        public string SiteUrlLabel { get => siteUrlLabel; set => RaiseAndUpdate(ref siteUrlLabel, value); }
        public string SiteUrl { get => siteUrl; set => RaiseAndUpdate(ref siteUrl, value); }
        public string ContactEmail { get => contactEmail; set => RaiseAndUpdate(ref contactEmail, value); }
        public string ContactPhone { get => contactPhone; set => RaiseAndUpdate(ref contactPhone, value); }
        public string CovidUrl { get => covidUrl; set => RaiseAndUpdate(ref covidUrl, value); }
        public string TextFooter { get => textFooter; set => RaiseAndUpdate(ref textFooter, value); }
        public string TextFooterContact { get => textFooterContact; set => RaiseAndUpdate(ref textFooterContact, value); }
        public Color ColorBackground { get => colorBackground; set => RaiseAndUpdate(ref colorBackground, value); }
        /// <summary>
        /// Returns 0 when the list is null.
        /// </summary>
        public int CardCount => CarouselItems?.Count ?? 0;
        public string TitleLenderOrResource { get => titleLenderOrResource; set => RaiseAndUpdate(ref titleLenderOrResource, value); }
        public Activity.ActivityType ActivityTypeLenderOrResource { get => activityTypeLenderOrResource; set => RaiseAndUpdate(ref activityTypeLenderOrResource, value); }
        public int IdLenderOrResource { get => idLenderOrResource; set => RaiseAndUpdate(ref idLenderOrResource, value); }
        public string TypeCard { get => typeCard; set => RaiseAndUpdate(ref typeCard, value); }
        public string IdTypeCard { get => idTypeCard; set => RaiseAndUpdate(ref idTypeCard, value); }



        //This method must be overridden by a derived class to
        //determine whether or not the action for the given card has been
        //completed. The base implementation treats every card as incomplete.
        public virtual Task<bool> IsCardComplete(int cardIndex) => Task.FromResult(false);

        //Update the pass/fail status for each card. Unlocks cards in sequential
        //order as prior cards are completed.
        public virtual async Task UpdateCards()
        {
            // LockAllCards indexes the first card, so an empty CarouselItems throws here, and a
            // null list throws as well.
            LockAllCards();
            //Place in array so we can update independently
            var cards = CarouselItems.ToArray();

            //The business plan might not be sync'd yet (e.g. if the
            //business setup page was seen prior to any sync), so
            //initiate a sync if so.
            if (BusinessPlan is null)
            {
                // The sync completes before the loop runs, so overrides of IsCardComplete can read
                // the synced plan.
                await BusinessPlanService.Instance.SyncBusinessPlan();
            }
            // Example: with four cards, where IsCardComplete returns true for 0 and 1 and false
            // for 2, cards 0 to 2 become startable and cards 0 and 1 are marked complete. The loop
            // then stops, so card 3 stays locked by LockAllCards. IsComplete is only set to true
            // here and never cleared.
            for (int i = 0; i < cards.Count(); i++)
            {
                //Unlock this card, as all prior cards are complete
                cards[i].CanStartActivity = true;

                if (!await this.IsCardComplete(i))
                {
                    break;
                }

                cards[i].IsComplete = true;
            }

            // Assigning a new list instance, which holds the same card objects, makes the bound
            // carousel and CardCount see a changed property.
            CarouselItems = new List<CardModel>(cards);
        }

        public void LockAllCards()
        {
            foreach (var card in CarouselItems)
            {
                card.CanStartActivity = false;
            }
            // The first card is always left startable, whatever the completion state.
            CarouselItems[0].CanStartActivity = true;
        }

        // Static methods
        public static string ShortDescriptionInCard()
        {
            // These static accessors return the shared fields directly, so each reflects the last
            // value set through any instance's property.
            return shortDescription;
        }

        public static string LongDescriptionInCard()
        {
            return longDescription;
        }

        public static string TextFooterInCard()
        {
            return textFooter;
        }

        public static Color ColorBackgroundInCard()
        {
            return colorBackground;
        }

        public static ImageSource IconSourceInCard()
        {
            return iconSource;
        }

        public static string SiteUrlLabelInCard()
        {
            return siteUrlLabel;
        }

        public static string SiteUrlInCard()
        {
            return siteUrl;
        }

        public static string ContactEmailInCard()
        {
            return contactEmail;
        }

        public static string ContactPhoneInCard()
        {
            return contactPhone;
        }

        public static string CovidUrlUrlInCard()
        {
            return covidUrl;
        }

        public static string TextFooterContactInCard()
        {
            return textFooterContact;
        }

        public static string TitleLenderOrResourceInCard()
        {
            return titleLenderOrResource;
        }

        public static Activity.ActivityType ActivityTypeLenderOrResourceInCard()
        {
            return activityTypeLenderOrResource;
        }

        public static int IdLenderOrResourceInCard()
        {
            return idLenderOrResource;
        }

        public static string TypeCardInCard()
        {
            return typeCard;
        }

        public static string IdTypeCardInCard()
        {
            return idTypeCard;
        }

    }
}
