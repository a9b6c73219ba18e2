/*
 * Backs a page that lists the finance entries of one FinanceType: personal or business costs,
 * incomes, assets or debts. FinanceType picks every heading, empty-list text and dialog string,
 * and Finances holds the entries bound to the list. Edits never change the list in place;
 * AddOrUpdateFinance, DeleteCurrentFinance and RemoveFinance copy it, change the copy and assign
 * it back, so the Finances setter raises change notices for Total and the emptiness flags. The
 * commands open the add/edit popup with this view model, confirm removals, and on save await the
 * SaveAsync hook before leaving the page. Subclasses fill the list in InitAsync and write it back
 * in SaveAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvteVan.Localization;
using EvteVan.UI.Pages.Popup_Pages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using EvteVan.Helpers;
using Jalralio.Common.Models;
using Jalralio.Common;
using EvteVan.ViewModels;
using Jalralio.Common.enums;
using System.Runtime.CompilerServices;

namespace EvteVan
{
    public class BaseFinanceListViewModel: BaseViewModel
    {
        FinanceType financeType;

        public BaseFinanceListViewModel()
        {
            AddFinanceCommand = new Command(AddFinance);
            SaveAndContinueCommand = new Command(SaveAndContinue);
            EditFinanceCommand = new Command(EditFinance);
            RemoveFinanceCommand = new Command(RemoveFinance);
        }

        public FinanceType FinanceType
        {
            get => financeType;
            set
            {
                // TotalTitle, Title and EmptyText have no setters and are computed from the type,
                // so they are raised here for bound views to re-read them.
                RaiseAndUpdate(ref financeType, value);
                OnPropertyChanged(nameof(TotalTitle));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(EmptyText));
            }
        }

        /// <summary>
        /// Notified only through the Finances setter, so it stays current only when the list is
        /// replaced, not when it is edited in place.
        /// </summary>
        public bool ListIsEmpty
        {
            get
            {
                return finances.Count == 0;
            }
        }

		public bool ListIsNotEmpty
		{
            get
            {
                return !ListIsEmpty;
            }
        }

        /// <summary>
        /// Starts empty, so ListIsEmpty is true until a subclass assigns a list in InitAsync.
        /// </summary>
        List<FinanceModel> finances =  new List<FinanceModel>();

        public List<FinanceModel> Finances
        {
            get => finances;
            set
            {
                RaiseAndUpdate(ref finances, value);
                OnPropertyChanged(nameof(Total));
                OnPropertyChanged(nameof(ListIsEmpty));
                OnPropertyChanged(nameof(ListIsNotEmpty));
            }
        }

        public bool DataHasChanged;

		/// <summary>
		/// Personal and business variants of each kind share one resource string; any other value
		/// falls back to the literal "Total".
		/// </summary>
		public string TotalTitle
        {
            get
            {
                switch (this.FinanceType)
                {
                    case EvteVan.FinanceType.PersonalBudget:
                        return AppResources.PersonalBudgetPersonalCostsTotals;
                    case EvteVan.FinanceType.BusinessBudget:
                        return AppResources.PersonalBudgetPersonalCostsTotals;
                    case EvteVan.FinanceType.PersonalIncome:
                        return AppResources.PersonalBudgetPersonalIncomesTotals;
                    case EvteVan.FinanceType.BusinessIncome:
                        return AppResources.PersonalBudgetPersonalIncomesTotals;
                    case EvteVan.FinanceType.PersonalAssets:
                        return AppResources.PersonalAssetsTotals;
                    case EvteVan.FinanceType.BusinessAssets:
                        return AppResources.PersonalAssetsTotals;
                    case EvteVan.FinanceType.PersonalDebts:
                        return AppResources.PersonalDebtsTotals;
                    case EvteVan.FinanceType.BusinessDebts:
                        return AppResources.PersonalDebtsTotals;
                    default:
                        return "Total";
                }
            }
        }

        /// <summary>
        /// Debts and assets are plain sums. Other types become a monthly figure through
        /// GetTotalCost: a day ×30, a week ×4, a year ÷12, month and fixed as is, variable by its
        /// monthly cost. Example: 10 a day plus 120 a year gives 300 + 10 = 310.
        /// </summary>
        public string Total
        {
            get
            {
                double sum;
                var suffix = string.Empty;

                // Debt and asset lists add DollarValue as is and get no suffix; every other type
                // gets the monthly figure and the suffix template.
                if (this.FinanceType == EvteVan.FinanceType.BusinessDebts || this.FinanceType == EvteVan.FinanceType.PersonalDebts || this.FinanceType == EvteVan.FinanceType.BusinessAssets || this.FinanceType == EvteVan.FinanceType.PersonalAssets)
                {
                    sum = Finances.Sum(finance => finance.DollarValue);
                }
                else
                {
                    // The resource is a template whose "[sum]" placeholder is replaced with the
                    // formatted amount below.
                    suffix = AppResources.PersonalBudgetMonthlyTotal;
                    sum = Finances.GetTotalCost();
                }


                // C0 formats as currency in the current culture with no decimal places, so under
                // en-US 310.4 shows as "$310".
                var sumText = Math.Round(sum, 2).ToString("C0");

                if (!string.IsNullOrEmpty(suffix))
                    return suffix.Replace("[sum]", sumText);

                return sumText;
            }
        }

        /// <summary>
        /// Unlike TotalTitle, most types have their own empty-list message; the literal fallback
        /// covers any value not listed.
        /// </summary>
        public string EmptyText
        {
            get
            {
                switch (this.FinanceType)
                {
                    case EvteVan.FinanceType.PersonalBudget:
                        return AppResources.PersonalBudgetEmptyList;
                    case EvteVan.FinanceType.PersonalIncome:
                    case EvteVan.FinanceType.BusinessIncome:
                        return AppResources.PersonalBudgetPersonalIncomesEmptyList;
                    case EvteVan.FinanceType.PersonalAssets:
                        return AppResources.PersonalBudgetPersonalAssetsEmptyList;
                    case EvteVan.FinanceType.PersonalDebts:
                        return AppResources.PersonalBudgetPersonalDebtsEmptyList;
                    case EvteVan.FinanceType.BusinessBudget:
                        return AppResources.PersonalBudgetPersonalCostsEmptyList;
                    case EvteVan.FinanceType.BusinessAssets:
                        return AppResources.BusinessAssetsEmptyList;
                    case EvteVan.FinanceType.BusinessDebts:
                        return AppResources.BusinessDebtsEmptyList;
                }

                return "Your list is empty...";
            }
        }
        /// <summary>
        /// Business variants put App.ViewModel.CompanyName into the resource through
        /// replaceCompanyName; personal ones are used as is, and an unlisted type yields an empty
        /// title.
        /// </summary>
        public string Title
        {
            get
            {
                switch (this.FinanceType)
                {
                    case EvteVan.FinanceType.PersonalBudget:
                        return AppResources.PersonalBudgetMonthlyCosts;
                    case EvteVan.FinanceType.BusinessBudget:
                        return AppResources.PersonalBudgetPersonalCostsDoYouPayFor.replaceCompanyName(App.ViewModel.CompanyName);
                    case EvteVan.FinanceType.PersonalIncome:
                        return AppResources.PersonalBudgetPersonalIncomes;
                    case EvteVan.FinanceType.BusinessIncome:
                        return AppResources.BusinessFinanceBusinessIncome.replaceCompanyName(App.ViewModel.CompanyName);
                    case EvteVan.FinanceType.PersonalAssets:
                        return AppResources.PersonalAssetsWhatDoYouOwn;
                    case EvteVan.FinanceType.BusinessAssets:
                        return AppResources.BusinesssAssetsWhatDoYouOwn.replaceCompanyName(App.ViewModel.CompanyName);
                    case EvteVan.FinanceType.PersonalDebts:
                        return AppResources.PersonalDebtsDoYouHaveFollowing;
                    case EvteVan.FinanceType.BusinessDebts:
                        return AppResources.BussinessDebtsTitle.replaceCompanyName(App.ViewModel.CompanyName);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Passes throwException as true, so a FinanceType with no name list throws instead of
        /// returning an empty array.
        /// </summary>
        public KeyValuePair<string, string>[] AllNames
        {
            get
            {
                return BaseFinanceUtils.GetAllNames(FinanceType, true);
            }
        }
        
        /// <summary>
        /// Empty hooks that subclasses override: InitAsync loads Finances and SaveAsync writes them
        /// back.
        /// </summary>
        public async virtual Task SaveAsync() { }

        public virtual async Task InitAsync() { }

        /// <summary>
        /// Re-raises only Total and Title so bound views re-read them; the emptiness flags are not
        /// raised here.
        /// </summary>
        public virtual void ReloadList()
        {
            OnPropertyChanged(nameof(Total));
            OnPropertyChanged(nameof(Title));
        }

        /// <summary>
        /// Matches on FinanceName ignoring case, so "Rent" and "rent" count as one entry. A new
        /// name is appended. A known name keeps its position and name but takes the incoming
        /// DollarValue and FrequencyOfFinance. Example: with [Rent, Fuel], adding "fuel" at 50
        /// removes Fuel from index 1, sets its value to 50, and inserts its Clone back at index 1.
        /// </summary>
        public void AddOrUpdateFinance(FinanceModel finance)
        {
            var list = Finances.ToList();
            var foundItem = list.FirstOrDefault(a => a.FinanceName.ToLower() == finance.FinanceName.ToLower());

            if (foundItem == null)
            {
                list.Add(finance);
            }
            else
            {
                var index = list.IndexOf(foundItem);
                if (index == -1)
                    index = 0;

                // The matched object itself is updated before Clone is called, so any other holder
                // of that reference also sees the new value and frequency.
                list.Remove(foundItem);
                foundItem.DollarValue = finance.DollarValue;
                foundItem.FrequencyOfFinance = finance.FrequencyOfFinance;

                list.Insert(index, foundItem.Clone() as FinanceModel);
            }


            // Assigning the copy is what fires the Total and emptiness notifications.
            Finances = list;
        }

        /// <summary>
        /// elementToDelete is a position in Finances; ElementAt throws ArgumentOutOfRangeException
        /// when it lies outside the list. Every entry that shares that entry's name, ignoring case,
        /// is removed, not only the one at the index.
        /// </summary>
        public void DeleteCurrentFinance(int elementToDelete)
        {
            var list = Finances.ToList();
            var financeToDelete = list.ElementAt(elementToDelete);
            list.RemoveAll(a => a.FinanceName.ToLower() == financeToDelete.FinanceName.ToLower());
            Finances = list;

        }

        #region CommandsHandler
        public ICommand AddFinanceCommand { get; set; }

        /// <summary>
        /// Hands this view model to the popup so the popup can call back into it.
        /// </summary>
        private async void AddFinance()
        {
            await Navigation.PushPopupAsync(new AddFinancePopupPage(this));
        }

        public ICommand SaveAndContinueCommand { get; set; }

        /// <summary>
        /// The page is popped only after SaveAsync completes, so the subclass has written the list
        /// back before navigation leaves.
        /// </summary>
        private async void SaveAndContinue()
        {
            await SaveAsync();
            await Navigation.PopAsync();
        }

        public ICommand EditFinanceCommand { get; set; }

		/// <summary>
		/// item is the tapped element; an argument that is not a FinanceModel becomes null and is
		/// passed to the popup as null.
		/// </summary>
		private async void EditFinance(object item)
        {
            var financeElement = item as FinanceModel;
            await Navigation.PushPopupAsync(new AddFinancePopupPage(this, financeElement));
        }

        public ICommand RemoveFinanceCommand { get; set; }

		/// <summary>
		/// Personal and business kinds share one dialog title; an unlisted type gives an empty
		/// title.
		/// </summary>
		private string RemoveItemDialogTitle
        {
            get
            {
                switch (this.FinanceType)
                {
                    case EvteVan.FinanceType.PersonalBudget:
                    case EvteVan.FinanceType.BusinessBudget:
                        return AppResources.RemoveCostItem;

                    case EvteVan.FinanceType.PersonalIncome:
                    case EvteVan.FinanceType.BusinessIncome:
                        return AppResources.RemoveIncomeItem;

                    case EvteVan.FinanceType.PersonalAssets:
                    case EvteVan.FinanceType.BusinessAssets:
                        return AppResources.RemoveAssetItem;

                    case EvteVan.FinanceType.PersonalDebts:
                    case EvteVan.FinanceType.BusinessDebts:
                        return AppResources.RemoveDebtItem;
                }

                return string.Empty;
            }
        }

		/// <summary>
		/// Same pairing as the title above; an unlisted type gives an empty message.
		/// </summary>
		private string RemoveItemDialogConfirmation
        {
            get
            {
                switch (this.FinanceType)
                {
                    case EvteVan.FinanceType.PersonalBudget:
                    case EvteVan.FinanceType.BusinessBudget:
                        return AppResources.RemoveCostItemConfirmation;

                    case EvteVan.FinanceType.PersonalIncome:
                    case EvteVan.FinanceType.BusinessIncome:
                        return AppResources.RemoveIncomeItemConfirmation;

                    case EvteVan.FinanceType.PersonalAssets:
                    case EvteVan.FinanceType.BusinessAssets:
                        return AppResources.RemoveAssetItemConfirmation;

                    case EvteVan.FinanceType.PersonalDebts:
                    case EvteVan.FinanceType.BusinessDebts:
                        return AppResources.RemoveDebtItemConfirmation;
                }

                return string.Empty;
            }
        }

		/// <summary>
		/// Nothing changes unless the user confirms. List.Remove drops only the first entry equal
		/// to item, unlike DeleteCurrentFinance, which removes every entry with that name. An item
		/// that is not in the list leaves it unchanged, but Finances is still reassigned.
		/// </summary>
		public async void RemoveFinance(object item)
        {
            if (!await Application.Current.MainPage.DisplayAlert(RemoveItemDialogTitle, 
                                                                 RemoveItemDialogConfirmation, 
                                                                 AppResources.ActionYes, 
                                                                 AppResources.ActionNo))
                return;
            
            var financeElement = item as FinanceModel;

            var list = Finances.ToList();
            list.Remove(financeElement);
            Finances = list;
        }
        #endregion

		/// <summary>
		/// Label for the done button; it is the same resource for every FinanceType.
		/// </summary>
		public string TextSaveAndContinue
		{
			get
			{
				return AppResources.ActionDone;
			}
		}
    }
}
