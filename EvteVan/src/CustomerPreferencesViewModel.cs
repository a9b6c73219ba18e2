/*
 * Drives the customer preferences section in three steps chosen by CurrentIndex: pick exactly
 * eight buying factors from four grouped lists, rank them using a comparison matrix, then review
 * the order. InitAsync restores a saved selection from the business plan and loads the current
 * step. LoadCurrentQuestion rebuilds each step's data, and SaveCurrentQuestion validates the pick
 * in step 0 and, in step 2, writes the ranked factors back to the plan and flags the section for
 * upload. SelectedItems carries the choice from step to step.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalralio.Common;
using Xamarin.Forms;
using Jalralio.Common.enums;
using EvteVan.Helpers;
using EvteVan.Localization;
using System.Linq;
using Jalralio.Common.Models;
using EvteVan.ViewModels;

namespace EvteVan
{
	public class CustomerPreferencesViewModel : SortingViewModel
    {
        /// <summary>
        /// The page uses this for both minimum and maximum selection, so step 0 demands exactly
        /// this many items.
        /// </summary>
        public static int NUM_ITEMS_TO_SELECT = 8;

        public CustomerAnalysis CustomerAnalysis { get; set; } = new CustomerAnalysis();

        public List<Grouping<string, SelectableItem>> GroupedItems { get; set; } = new List<Grouping<string, SelectableItem>>();

        public CustomerPreferencesViewModel()
		{

		}

		/// <summary>
		/// Reset to 0 whenever step 1 loads; it fills the [from] slot of
		/// ValueComparinsonIndexString.
		/// </summary>
		int currentValueComparisonIndex = 0;
		public string ValueComparinsonIndexString
		{
			get
			{
				// With the index at 3 and eight items, [from] becomes "3" and [to] becomes "8" in
				// the localized text.
				return AppResources.TextOneOf.Replace("[from]", $"{currentValueComparisonIndex}")
					.Replace("[to]", $"{NUM_ITEMS_TO_SELECT}");
			}
		}

		public int SelectedItemsCount => SelectedItems.Count;

        /// <summary>
        /// Called from the page on every selection change; it recounts the selected items across
        /// all four groups and shows Next only when exactly eight are selected, so 7 or 9 hide it.
        /// </summary>
        public void UpdateItemInList(SelectableItem newItem)
        {
            foreach(Grouping<string,SelectableItem> group in GroupedItems)
            {
                group.ResetItems();
            }

            var temp = new List<SelectableItem>();
            foreach (Grouping<string, SelectableItem> group in GroupedItems)
            {
                foreach(SelectableItem item in group)
                {
                    if(item.IsSelected)
                    {
                        temp.Add(item);
                    }
                }
            }
            IsNextButtonVisible = (temp.Count == 8);
        }


        /// <summary>
        /// Restores the selection from the saved buying factors in rank order. SelectedIndex is
        /// the 1-based position, and codes found in none of the four lists are dropped. With no
        /// saved factors, SelectedItems is left as it was.
        /// </summary>
        public async override Task InitAsync()
        {
            CustomerAnalysis = BusinessPlan.CustomerAnalysis;

            if (CustomerAnalysis.BuyingFactors.Count > 0)
            {
                var updatedList = new List<SelectableItem>();
                // A plan loaded from the server lists the factors in its own order, not by rank.
                var selectedCodes = CustomerAnalysis.BuyingFactors.OrderBy(b => b.Rank).ToList();
                // Each saved code is looked up in qualities, then customer services, location and
                // prices, and the first list holding it supplies the item.
                var qualities = LocalizationConstants.CustomerPreferencesQualities();
                var customerServices = LocalizationConstants.CustomerPreferencesCustomerServices();
                var location = LocalizationConstants.CustomerPreferencesLocation();
                var prices = LocalizationConstants.CustomerPreferencesPrices();
                for (int i = 0; i < selectedCodes.Count; i++)
                {
                    if (qualities.FirstOrDefault(x => x.Code == selectedCodes[i].ValueCode) != null)
                    {
                        var storedItem = qualities.First(x => x.Code == selectedCodes[i].ValueCode);
                        storedItem.IsSelected = true;
                        // Because the position comes from the sorted loop, gaps in saved ranks
                        // close up: ranks 3, 1 and 7 become SelectedIndex 2, 1 and 3.
                        storedItem.SelectedIndex = i + 1;
                        updatedList.Add(storedItem);
                    }
                    else if (customerServices.FirstOrDefault(x => x.Code == selectedCodes[i].ValueCode) != null)
                    {
                        var storedItem = customerServices.First(x => x.Code == selectedCodes[i].ValueCode);
                        storedItem.IsSelected = true;
                        storedItem.SelectedIndex = i + 1;
                        updatedList.Add(storedItem);
                    }
                    else if (location.FirstOrDefault(x => x.Code == selectedCodes[i].ValueCode) != null)
                    {
                        var storedItem = location.First(x => x.Code == selectedCodes[i].ValueCode);
                        storedItem.IsSelected = true;
                        storedItem.SelectedIndex = i + 1;
                        updatedList.Add(storedItem);
                    }
                    else if (prices.FirstOrDefault(x => x.Code == selectedCodes[i].ValueCode) != null)
                    {
                        var storedItem = prices.First(x => x.Code == selectedCodes[i].ValueCode);
                        storedItem.IsSelected = true;
                        storedItem.SelectedIndex = i + 1;
                        updatedList.Add(storedItem);
                    }
                }
                SelectedItems = updatedList;
            }
            // Runs even with no saved factors, so the current step is always built after init.
            LoadCurrentQuestion();

        }

        /// <summary>
        /// Completion is decided by the business plan, not by this view model's own state.
        /// </summary>
        public override async Task<bool> IsComplete()
        {
            return BusinessPlan.IsCustomerPreferencesComplete();
        }

        public override void LoadCurrentQuestion()
        {
            // Cleared before the switch, so in steps 1 and 2 GroupedItems stays empty.
            GroupedItems.Clear();

            var formatted = new FormattedString();


            switch (CurrentIndex)
            {
                case 0:
                    {
                        EvteVan.Localization.LocalizationSpans.Add(formatted.Spans,AppResources.CustomerPreferencesChooseImportant);
                        Title = formatted;

                        var qualities = LocalizationConstants.CustomerPreferencesQualities();
                        var customerServices = LocalizationConstants.CustomerPreferencesCustomerServices();
                        var location = LocalizationConstants.CustomerPreferencesLocation();
                        var prices = LocalizationConstants.CustomerPreferencesPrices();

                        // Each previously selected item goes to ReplaceItem on the first list
                        // holding its code, searched in the same order as InitAsync; an item whose
                        // code is in none of the four lists is skipped.
                        foreach (var factor in SelectedItems)
                        {
                            if (qualities.FirstOrDefault(x => x.Code == factor.Code) != null)
                            {
                                qualities.ReplaceItem(factor);
                            }
                            else if (customerServices.FirstOrDefault(x => x.Code == factor.Code) != null)
                            {
                                customerServices.ReplaceItem(factor);
                            }
                            else if (location.FirstOrDefault(x => x.Code == factor.Code) != null)
                            {
                                location.ReplaceItem(factor);
                            }
                            else if (prices.FirstOrDefault(x => x.Code == factor.Code) != null)
                            {
                                prices.ReplaceItem(factor);
                            }

                        }

                        var temp = new List<Grouping<string, SelectableItem>>();

                        // Groups are shown as prices, customer services, qualities and location,
                        // which differs from the lookup order above; each header comes from a
                        // CompetitorsComparisonCompetitiveList resource.
                        temp.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList0, prices));
                        temp.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList1, customerServices));
                        temp.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList2, qualities));
                        temp.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList3, location));

                        // A new list is assigned and the change is raised by name because the page
                        // binds ItemsSource to "GroupedItems", and a plain List raises no change
                        // events of its own.
                        GroupedItems = temp;
                        OnPropertyChanged("GroupedItems");
                        break;
                    }
                case 1:
                    {
                        EvteVan.Localization.LocalizationSpans.Add(formatted.Spans, AppResources.CustomerPreferencesMoreImportant);

                        Title = formatted;
                        IsNextButtonVisible = false;
                        currentValueComparisonIndex = 0;

                        // Renumbers the picks 1 to n in their current order before the comparison
                        // matrix is built from them, e.g. eight items get 1 through 8.
                        for (int i = 0; i < SelectedItems.Count; i++)
                        {
                            SelectedItems[i].SelectedIndex = i + 1;
                        }

                        matrix = new Helpers.ComparisonMatrix(SelectedItems);

                        tryQuickSort();
                        DataHasChanged = true;

                        break;
                    }
                case 2:
                    {
                        formatted.Spans.Add(new Span { Text = AppResources.TextOverview, FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.JalralioGreen, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) });

                        Title = formatted;
                        IsNextButtonVisible = true;

                        // Exposes the picks as IDraggableListItem for the overview list; the step
                        // 2 save orders them by SelectedIndex.
                        SortedItems = SelectedItems.Select(i => (IDraggableListItem)i).ToList();

                        OnPropertyChanged("SortedItems");
                        break;
                    }
                default:
                    break;
            }
        }



        /// <summary>
        /// Returns (true, empty) on success; only step 0 can fail, with a message telling the user
        /// to select eight items.
        /// </summary>
        public async override Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 0:
                    {
                        // SelectedItems is cleared before the count check, so with seven items
                        // picked the method returns false and SelectedItems stays empty.
                        SelectedItems.Clear();

                        var temp = new List<SelectableItem>();

                        foreach(Grouping<string,SelectableItem> group in GroupedItems)
                        {
                            foreach(var item in group)
                            {
                                if(item.IsSelected)
                                {
                                    temp.Add(item);
                                }
                            }
                        }

                        if (temp.Count != 8)
                        {
                            return (false, AppResources.TextSelect8Items);
                        }

                        SelectedItems = temp;

                        break;
                    }
                case 1:
                    {
                        // Step 1 saves nothing itself; it only raises a change for SortedItems.
                        OnPropertyChanged("SortedItems");
                        break;
                    }
                case 2:
                    {
                        var ancientWrapper = new List<IDraggableListItem>();
                        // Orders by SelectedIndex so factors are stored lowest index first, e.g.
                        // indexes 2 and 1 store the item with 1 first.
                        var selectedList = new List<SelectableItem>(SelectedItems.OrderBy(i => i.SelectedIndex).ToList());

                        foreach (var item in selectedList)
                        {
                            ancientWrapper.Add(item);
                        }
                        // Clearing first makes the saved list replace, not extend, the plan's
                        // factors; each gets Rank from SelectedIndex, ValueCode from Code and
                        // ValueLiteralUs from DisplayValue.
                        BusinessPlan.CustomerAnalysis.BuyingFactors.Clear();
                        foreach (SelectableItem item in ancientWrapper)
                        {
                            BusinessPlan.CustomerAnalysis.BuyingFactors.Add(new Jalralio.Common.CustomerPreference()
                            {
                                Rank = item.SelectedIndex,
                                ValueCode = item.Code,
                                ValueLiteralUs = item.DisplayValue
                            });
                        }
                        // Marks the customer preferences section for upload once the plan holds
                        // the new factors.
                        SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.CustomerPreferences, true);
                        break;
                    }
                default:
                    break;
            }

            return (true, string.Empty);
        }
    }
}
