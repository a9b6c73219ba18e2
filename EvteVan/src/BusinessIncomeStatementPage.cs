/*
 * Shows the business income statement. The constructor wraps a statement layout in a single-dot
 * layout, sets the view model's statement type and reloads its finances, then logs a usage event.
 * On each appearance the page checks the local database for this section's activity. If none
 * exists yet, it saves a "completed" activity and queues the section for upload.
 */
namespace EvteVan
{
    using System;
    using EvteVan.Helpers;
    using EvteVan.Localization;
    using EvteVan.UI.Layouts.Business_Plan.Personal_and_Business_Finance;
    using Jalralio.Common.enums;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public class BusinessIncomeStatementPage : BaseStatementPage<BusinessIncomeStatementViewModel>
    {
        public BusinessIncomeStatementPage()
        {
            this.Title = AppResources.BusinessIncomesStatementTitle;

            StatementLayout statementLayout = new StatementLayout();

            this.Content = new SingleDotLayoutNoTitle(statementLayout);

            this.ViewModel.TypeOfStatement = StatementType.CompanyIncomeStatement;

            this.ViewModel.ReloadFinances();

            MixpanelService.Instance.SaveEvent(
                MixpanelService.EventName.BusinessFinance.BusinessIncomeStatementClicked);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The existence check means the activity is saved and queued only on the first
            // appearance, not again on later ones.
            if (!await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.BusinessIncomeStatement))
            {
                var act = new Activities(BpSection.BusinessIncomeStatement)
                {
                    Event = "completed"
                };

                // The activity is stored locally first, and only then is the section marked to be
                // uploaded.
                await LocalDbHelper.Instance.SaveActivityLocally(act);
                SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.BusinessIncomeStatement, true);
            }
        }
    }
}
