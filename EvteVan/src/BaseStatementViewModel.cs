/*
 * Derives the localized titles and currency totals for a two-sided financial statement: an income
 * statement or a balance sheet, in personal or company form. Subclasses fill PositiveFinances and
 * NegativeFinances from the business plan. This class turns those lists into labels and formatted
 * sums. Callers set TypeOfStatement first, so titles and price formats match, and then call
 * ReloadFinances. ReloadFinances rebuilds both sides and caches the net amount that NetPrice and
 * NetTextColor read. The Save and Continue command simply pops the current page.
 */
using System;
using System.Collections.ObjectModel;
using EvteVan.Localization;
using EvteVan.Helpers;
using System.Windows.Input;
using Xamarin.Forms;
using Jalralio.Common.Models;
using EvteVan.ViewModels;

namespace EvteVan
{
	public abstract class BaseStatementViewModel : BaseViewModel
	{
        /// <summary>
        /// Holds income or assets, depending on the statement type; cleared and refilled by
        /// UpdatePositiveFinances.
        /// </summary>
        public ObservableCollection<FinanceModel> PositiveFinances { get; set; } = new ObservableCollection<FinanceModel>();

        /// <summary>
        /// Holds costs or debts; cleared and refilled by UpdateNegativeFinances.
        /// </summary>
        public ObservableCollection<FinanceModel> NegativeFinances { get; set; } = new ObservableCollection<FinanceModel>();

        StatementType type;
		protected BaseStatementViewModel()
		{
			// The command is created once here, so every subclass gets the same pop-the-page
			// behaviour.
			SaveAndContinueCommand = new Command(SaveAndContinue);
		}

        public StatementType TypeOfStatement
        {
            get
            {
                return type;
            }
            set
            {
                // Every title below switches on this value, so each title is re-raised. The price
                // properties are not raised here; they are refreshed by the Update methods and
                // ReloadFinances.
                type = value;
                OnPropertyChanged(nameof(TypeOfStatement));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(PositiveTitle));
                OnPropertyChanged(nameof(NegativeTitle));
                OnPropertyChanged(nameof(NetTitle));
            }
        }

        public string PositiveTitle
        {
            get
            {
                // Both income statement kinds share one label, and both balance sheet kinds share
                // another; any other type yields an empty string.
                switch (TypeOfStatement)
                {

                    case StatementType.IncomeStatement:
                    case StatementType.CompanyIncomeStatement:
                        return AppResources.PersonalIncomeStatementTotalIncome; // Total Income
                    case StatementType.BalanceSheet:
                    case StatementType.CompanyBalanceSheet:
                        return AppResources.TextTotalAssets; //Total Assets
                    default:
                        return string.Empty;
                }
            }
        }

        public string PositivePrice
        {
            get
            {
                // "C0" formats as currency with no decimals in the current culture, so 1234.56
                // becomes "$1,235" under en-US.
                string sum = PositiveFinances.GetTotalCost().ToString("C0");
                // Income statements place the sum into the localized monthly-total template at its
                // "[sum]" token. Balance sheets show the bare amount.
                if (TypeOfStatement == StatementType.IncomeStatement || TypeOfStatement == StatementType.CompanyIncomeStatement)
                    return AppResources.PersonalBudgetMonthlyTotal.Replace("[sum]", sum);

                return sum;
            }
        }

        public string NegativeTitle
        {
            get
            {
                switch (TypeOfStatement)
                {
                    case StatementType.IncomeStatement:
                    case StatementType.CompanyIncomeStatement:
                        return AppResources.PersonalIncomeStatementTotalCosts; //Total Cost
                    case StatementType.BalanceSheet:
                    case StatementType.CompanyBalanceSheet:
                        return AppResources.TextTotalDebts; //Total Debt
                    default:
                        return string.Empty;
                }
            }
        }

        public string NegativePrice
        {
            get
            {
                string sum = NegativeFinances.GetTotalCost().ToString("C0");
                if (TypeOfStatement == StatementType.IncomeStatement || TypeOfStatement == StatementType.CompanyIncomeStatement)
                    return AppResources.PersonalBudgetMonthlyTotal.Replace("[sum]", sum);

                return sum;
            }
        }

        public string NetTitle
        {
            get
            {
                switch (TypeOfStatement)
                {
                    case StatementType.IncomeStatement:
					case StatementType.CompanyIncomeStatement:
                        return AppResources.PersonalIncomeStatementTotalNetIncome; //Net Income
                    case StatementType.BalanceSheet:
					case StatementType.CompanyBalanceSheet:
						return AppResources.PersonalIncomeStatementTotalNetWorth; // Net worth
                    default:
                        return string.Empty;
                }
            }
        }

        public string NetPrice
        {
            get
            {
                // Reads the cached NetFinances, so this reflects the last ReloadFinances call
                // rather than the collections' current contents.
                string sum = NetFinances.ToString("C0");
                if (TypeOfStatement == StatementType.IncomeStatement || TypeOfStatement == StatementType.CompanyIncomeStatement)
                    return AppResources.PersonalBudgetMonthlyTotal.Replace("[sum]", sum);

                return sum;
            }
        }

        /// <summary>
        /// A negative net is shown in red; zero or positive uses the app's normal text colour.
        /// </summary>
        public Color NetTextColor => NetFinances < 0 ? Color.Red : JalralioColors.TextColor;

        /// <summary>
        /// Written only by ReloadFinances; it stays 0 until the first reload.
        /// </summary>
        double NetFinances { get; set; }

        /// <summary>
        /// Rebuilds both sides, then caches net as positive total minus negative total. For
        /// example, 5000 of assets and 3200 of debts gives 1800. A net of -200 would turn
        /// NetTextColor red.
        /// </summary>
        public void ReloadFinances()
        {
            UpdateNegativeFinances();
            UpdatePositiveFinances();

            NetFinances = PositiveFinances.GetTotalCost() - NegativeFinances.GetTotalCost();

            OnPropertyChanged(nameof(NetPrice));
            OnPropertyChanged(nameof(NetTextColor));
        }

        /// <summary>
        /// Rebuilds only the side that holds the model, checking the positive side first; a model
        /// on neither side does nothing. The rebuild reloads from the subclass's source data.
        /// NetFinances is not recomputed here.
        /// </summary>
        public void RemoveFinance(FinanceModel model)
        {
            if(PositiveFinances.Contains(model))
            {
                UpdatePositiveFinances();
                return;
            }

            if (NegativeFinances.Contains(model))
                UpdateNegativeFinances();
        }

        /// <summary>
        /// Implementations are expected to repopulate PositiveFinances and raise PositivePrice, as
        /// the shown subclasses do.
        /// </summary>
        public abstract void UpdatePositiveFinances();

        public abstract void UpdateNegativeFinances();

		public string Title
        {
            get
            {
                // Company variants insert App.ViewModel.CompanyName into their localized title;
                // the personal ones are fixed strings.
                switch (TypeOfStatement)
                {
                    case StatementType.IncomeStatement:
                        return AppResources.PersonalIncomeStatementYourPersonalIncome; //"Your Personal Income"
                    case StatementType.BalanceSheet:
                        return AppResources.PersonalBalanceSheetYourBalanceSheet; // Your Balance Sheet
                    case StatementType.CompanyIncomeStatement:
                        return JalralioUtils.replaceCompanyName(AppResources.BusinessFinanceCompanyIncomeStatement, App.ViewModel.CompanyName); // Your Business Income Statement
                    case StatementType.CompanyBalanceSheet:
                        return JalralioUtils.replaceCompanyName(AppResources.BusinessFinancesBusinessBalanceSheetTitle, App.ViewModel.CompanyName); // Your Business Balance Sheet
					default:
                        return string.Empty;
                }
            }
        }

        public string TextSaveAndContinue => AppResources.ActionDone;

        public ICommand SaveAndContinueCommand { get; set; }
        /// <summary>
        /// Run by SaveAndContinueCommand; it leaves the statement by popping the current page off
        /// the navigation stack.
        /// </summary>
        async void SaveAndContinue()
        {
            await Navigation.PopAsync();
        }
    }
}
