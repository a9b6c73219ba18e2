/*
 * Business income list page: it sets its title, switches the inherited view model to
 * BusinessIncome so the view model's texts and names follow, and logs a Mixpanel click event.
 */
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    public class BusinessIncomePage : BaseFinanceListPage<BusinessIncomeViewModel>, ICustomNavigationIcon
    {
        public BusinessIncomePage()
        {
            Title = AppResources.ActivityBusinessIncome;
            ViewModel.FinanceType = FinanceType.BusinessIncome;
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.BusinessFinance.BusinessIncomeClicked);
        }
    }
}
