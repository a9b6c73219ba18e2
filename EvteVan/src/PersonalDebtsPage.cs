/*
 * Lists personal debts through the shared finance list page: it sets the localized title, sets the
 * view model's FinanceType to PersonalDebts, and logs a Mixpanel click event.
 */
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class PersonalDebtsPage : BaseFinanceListPage<PersonalDebtsViewModel>, ICustomNavigationIcon
    {
        public PersonalDebtsPage()
        {
            {
                Title = AppResources.PersonalDebtsTitle;
                ViewModel.FinanceType = FinanceType.PersonalDebts;
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.PersonalFinance.PersonalDebtsClicked);
            }
        }
    }
}
