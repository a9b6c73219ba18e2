/*
 * Lists personal income through the shared finance list page: it sets the localized title, sets
 * the view model's FinanceType to PersonalIncome, and logs a Mixpanel click event.
 */
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class PersonalIncomePage : BaseFinanceListPage<PersonalIncomesViewModel>, ICustomNavigationIcon
    {
        public PersonalIncomePage()
        {
            {
                Title = AppResources.PersonalIncomeTitle;
                ViewModel.FinanceType = FinanceType.PersonalIncome;
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.PersonalFinance.PersonalIncomeClicked);
            }
        }
    }
}
