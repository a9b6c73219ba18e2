/*
 * Shows the personal balance sheet, with assets as the positive side and debts as the negative
 * side. The constructor sets the statement type before reloading, so the titles and sums appear in
 * balance sheet form, then records an analytics event. Each time the page appears, it logs a
 * "completed" activity locally if none exists yet and queues the section for upload.
 */
using System;
using Jalralio.Common.enums;
using EvteVan.Helpers;
using EvteVan.UI.Layouts.Business_Plan.Personal_and_Business_Finance;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
	public class PersonalBalanceSheetPage : BaseStatementPage<PersonalBalanceSheetViewModel>, ICustomNavigationIcon
	{
        public PersonalBalanceSheetPage()
		{
            Title = Localization.AppResources.PersonalBalanceSheetTitle;

            var layout = new StatementLayout();
            Content = new SingleDotLayoutNoTitle(layout);

            // Must precede ReloadFinances so that the titles use the balance sheet wording.
            ViewModel.TypeOfStatement = StatementType.BalanceSheet;
            ViewModel.ReloadFinances();
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.PersonalFinance.PersonalBalanceSheetClicked);
		}
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Guards the save so that a completed activity is stored only when none of this
            // section type exists yet.
            bool hasSubmitted = await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.PersonalBalanceSheet);
            if(!hasSubmitted)
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.PersonalBalanceSheet)
                {
                    Event = "completed"
                });
            }
            // Runs on every appearance, whether or not the activity was new.
            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.PersonalBalanceSheet, true);
        }
    }


    public class PersonalBalanceSheetViewModel : BaseStatementViewModel
    {
        public override void UpdateNegativeFinances()
        {
            // Clearing first keeps repeated reloads from duplicating entries.
            NegativeFinances.Clear();

            // The source list goes through BaseFinanceUtils.Localize with the debt type before
            // each item is wrapped.
            BaseFinanceUtils.Localize(FinanceType.PersonalDebts, BusinessPlan.PersonalDebts);

            foreach (var item in BusinessPlan.PersonalDebts)
            {
                // Each debt is wrapped in a FinanceModel tagged PersonalDebts, so later code can
                // tell which list it came from.
                NegativeFinances.Add(new FinanceModel(item)
                {
                    TypeOfFinance = FinanceType.PersonalDebts
                });
            }
            // Only this side's total is raised; NetPrice waits for ReloadFinances.
            OnPropertyChanged(nameof(NegativePrice));
        }

        public override void UpdatePositiveFinances()
        {
            PositiveFinances.Clear();

            BaseFinanceUtils.Localize(FinanceType.PersonalAssets, BusinessPlan.PersonalAssets);

            foreach (var item in BusinessPlan.PersonalAssets)
            {
                PositiveFinances.Add(new FinanceModel(item)
                {
                    TypeOfFinance = FinanceType.PersonalAssets
                });
            }
            OnPropertyChanged(nameof(PositivePrice));
        }
    }
}
