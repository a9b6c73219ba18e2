/*
 * Shows the personal income statement, with incomes as the positive side and costs as the negative
 * side. Because the type is IncomeStatement, every total is wrapped in the monthly-total template.
 * The constructor sets the type, reloads and logs an analytics event. Each appearance saves a
 * local "completed" activity if none exists yet, and queues the section for upload.
 */
using Xamarin.Forms;
using EvteVan.ViewModels;
using EvteVan.UI.Layouts.Business_Plan.Personal_and_Business_Finance;
using EvteVan.Helpers;
using System;
using Jalralio.Common.enums;

namespace EvteVan
{
	public class PersonalIncomeStatementPage : BaseStatementPage<PersonalIncomeStatementViewModel>, ICustomNavigationIcon
	{
        public PersonalIncomeStatementPage()
		{
            Title = Localization.AppResources.PersonalIncomeStatementTitle;

            var layout = new StatementLayout();
            Content = new SingleDotLayoutNoTitle(layout);

            // Set before ReloadFinances so that the titles and the monthly price wording apply
            // from the start.
            ViewModel.TypeOfStatement = StatementType.IncomeStatement;
            ViewModel.ReloadFinances();
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.PersonalFinance.PersonalIncomeStatementClicked);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Skips the save when an activity for this section already exists, so only the first
            // visit stores one.
            bool hasSubmitted = await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.PersonalPL);
            if(!hasSubmitted)
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.PersonalPL)
                {
                    Event = "completed"
                });
            }
            // Queued on every appearance, regardless of the check above.
            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.PersonalPL, true);
        }
    }

	public class PersonalIncomeStatementViewModel : BaseStatementViewModel
	{
        public override void UpdatePositiveFinances()
        {
            // Cleared first so that repeated reloads replace the list instead of appending to it.
            PositiveFinances.Clear();

            BaseFinanceUtils.Localize(FinanceType.PersonalIncome, BusinessPlan.PersonalIncomes);

            foreach (var item in BusinessPlan.PersonalIncomes)
            {
                // Income items are tagged PersonalIncome when wrapped.
                PositiveFinances.Add(new FinanceModel(item)
                {
                    TypeOfFinance = FinanceType.PersonalIncome
                });
            }
            OnPropertyChanged(nameof(PositivePrice));
        }

        public override void UpdateNegativeFinances()
        {
            // Costs come from BusinessPlan.PersonalCosts, but they are localized and tagged as
            // PersonalBudget.
            NegativeFinances.Clear();
            BaseFinanceUtils.Localize(FinanceType.PersonalBudget, BusinessPlan.PersonalCosts);

            foreach (var item in BusinessPlan.PersonalCosts)
            {
                NegativeFinances.Add(new FinanceModel(item)
                {
                    TypeOfFinance = FinanceType.PersonalBudget
                });
            }
            // Raises only this side's total; the net is refreshed by ReloadFinances.
            OnPropertyChanged(nameof(NegativePrice));
        }
    }
}
