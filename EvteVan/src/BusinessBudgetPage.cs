/*
 * Business budget list page: it sets its title, switches the inherited view model to
 * BusinessBudget so the view model's texts follow, and logs a Mixpanel click event.
 */
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    public class BusinessBudgetPage : BaseFinanceListPage<BusinessBudgetViewModel>, ICustomNavigationIcon
    {
        public BusinessBudgetPage()
        {
            Title = AppResources.ActivityBusinessBudget;

            ViewModel.FinanceType = FinanceType.BusinessBudget;

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.BusinessFinance.BusinessBudgetClicked);
        }
    }
}
