/*
 * Lists personal assets through the shared finance list page: it sets the localized title, sets
 * the view model's FinanceType to PersonalAssets, and logs a Mixpanel click event.
 */
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class PersonalAssetsPage : BaseFinanceListPage<PersonalAssetsViewModel>, ICustomNavigationIcon
    {
        public PersonalAssetsPage()
        {
            {
                Title = AppResources.PersonalAssetsTitle;
                ViewModel.FinanceType = FinanceType.PersonalAssets;
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.PersonalFinance.PersonalAssetsClicked);
            }
        }
    }
}
