/*
 * Opens the personal budget list: the constructor sets a localized title, tags the view model with
 * FinanceType.PersonalBudget, and sends a Mixpanel event each time the page is constructed.
 */
using EvteVan.Helpers;
using EvteVan.Pages;
using EvteVan.Localization;
using EvteVan.Models;
using EvteVan.ViewModels;
using Jalralio.Common;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Jalralio.Azure.Api;

namespace EvteVan
{
    public class PersonalBudgetPage : BaseFinanceListPage<PersonalBudgetViewModel>, ICustomNavigationIcon
    {
        public PersonalBudgetPage()
        {
            this.Title = AppResources.PersonalBudgetTitle;
            this.ViewModel.FinanceType = FinanceType.PersonalBudget;

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.PersonalFinance.PersonalBudgetClicked, null);
        }
	}
}
