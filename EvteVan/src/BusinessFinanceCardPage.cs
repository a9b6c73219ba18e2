/*
 * Carousel page for the business finance cards, with an empty back-button title and a new card
 * view model as its binding context.
 */
using EvteVan.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan
{
    [Preserve(AllMembers = true)]
    public class BusinessFinanceCardPage : CardCarouselPage
    {
        public BusinessFinanceCardPage()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            Title = AppResources.ClassBusinessFinanceTitleNonNumber;
            BindingContext = new BusinessFinanceCardViewModel();
        }
    }
}
