/*
 * Two carousel pages that each set a localized title and a new view model as binding context; the
 * personal finance page shows "Back" as the back-button title on pages pushed above it, and the
 * other page shows an empty title.
 */
using EvteVan.Helpers;
using EvteVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan
{
    [Preserve(AllMembers = true)]
    public class PersonalFinanceCardPage : CardCarouselPage
    {
        public PersonalFinanceCardPage()
        {
            NavigationPage.SetBackButtonTitle(this, "Back");
            Title = Localization.AppResources.PersonalFinanceBpTitle;
            BindingContext = new PersonalFinanceCardViewModel();
        }
    }
    [Preserve(AllMembers = true)]
    public class ProductsServicesCardPage : CardCarouselPage
    {
        public ProductsServicesCardPage()
        {
            Title = @Localization.AppResources.ClassValuePropositionTitleNonNumber;
            BindingContext = new ProductsAndServicesCardViewModel();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }
    }
}
