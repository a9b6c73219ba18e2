/*
 * Business debts list page. It sets the view model's finance type to business debts and logs an
 * analytics event on construction.
 */
using EvteVan.Helpers;
using EvteVan.Localization;

namespace EvteVan
{
    public class BusinessDebtsPage : BaseFinanceListPage<BusinessDebtsViewModel>, ICustomNavigationIcon
    {
        public BusinessDebtsPage()
        {
            Title = AppResources.BusinessDebtsTitle;
            ViewModel.FinanceType = FinanceType.BusinessDebts;
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.BusinessFinance.BusinessDebtsClicked, (object)null);
        }
    }
}
