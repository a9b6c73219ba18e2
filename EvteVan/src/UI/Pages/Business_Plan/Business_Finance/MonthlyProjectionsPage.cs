/*
 * The page sets its localized title and records a Mixpanel event each time an instance is
 * constructed, so the event fires whenever the page is built.
 */
using EvteVan.ViewModels.Business_Plan.Business_Finance;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan.UI.Pages.Business_Plan.Business_Finance
{
    class MonthlyProjectionsPage : SwappableContentPage<MonthlyProjectionsViewModel>, ICustomNavigationIcon
    {
        public MonthlyProjectionsPage()
        {
            Title = AppResources.ActivityMonthlyProjections;
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.BusinessFinance.MonthlyProjectionsClicked, null);
        }
    }
}
