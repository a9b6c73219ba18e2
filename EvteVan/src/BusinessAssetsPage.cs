/*
 * Sets up a finance list page for business assets: it sets the localized title, tells the view
 * model which finance type to list, and logs a usage event on construction.
 */
namespace EvteVan
{
    using EvteVan.Localization;
    using Plugin.Connectivity;
    using Xamarin.Forms;

    public class BusinessAssetsPage : BaseFinanceListPage<BusinessAssetsViewModel>
    {
        public BusinessAssetsPage()
        {
            this.Title = AppResources.BusinessAssetsTitle;

            this.ViewModel.FinanceType = EvteVan.FinanceType.BusinessAssets;

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.BusinessFinance.BusinessAssetsClicked);
        }
    }
}
