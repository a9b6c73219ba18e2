/*
 * Shows the business balance sheet in the shared statement layout with the company balance sheet
 * statement type. It logs an analytics event on construction, and on first appearance it marks the
 * section completed and queues it for upload.
 */
using Jalralio.Common.enums;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Layouts.Business_Plan.Personal_and_Business_Finance;

namespace EvteVan
{
    public class BusinessBalanceSheetPage : BaseStatementPage<BusinessBalanceSheetViewModel>, ICustomNavigationIcon
    {
        public BusinessBalanceSheetPage()
        {
            Title = AppResources.BusinessBalanceSheetTitle;
            var statementLayout = new StatementLayout();
            Content = new SingleDotLayoutNoTitle(statementLayout);
            ViewModel.TypeOfStatement = StatementType.CompanyBalanceSheet;
            ViewModel.ReloadFinances();
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.BusinessFinance.BusinessBalanceSheetClicked, (object)null);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The existence check limits the activity record and the upload queueing to the first
            // appearance; later appearances skip both.
            if (!await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.BusinessBalanceSheetView))
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.BusinessBalanceSheetView)
                {
                    Event = "completed"
                });
                SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.BusinessBalanceSheetView);
            }
        }
    }
}
