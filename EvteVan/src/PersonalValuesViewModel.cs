/*
 * Holds the state for the personal values steps: picking exactly NUM_ITEMS_TO_SELECT values from
 * six localized groups, ranking them by pairwise comparison, and writing the ordered list into
 * BusinessPlan.Values. CurrentIndex chooses the step in both LoadCurrentQuestion and
 * SaveCurrentQuestion: 0 builds GroupedItems and checks the pick, 1 numbers the picks and starts
 * the comparison sort, 2 shows SortedItems and on save stores the ranks. InitAsync restores values
 * saved in the plan, ordered by PersonalRank, so they come back already ticked. SelectedItems and
 * SortedItems come from SortingViewModel and carry data from one step to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Values = Jalralio.Common.Models.Values;

namespace EvteVan
{
    public class PersonalValuesViewModel : SortingViewModel
    {
        /// <summary>
        /// Used as both the required count and the number shown in the prompt and error texts.
        /// </summary>
        public const int NUM_ITEMS_TO_SELECT = 5;

        /// <summary>
        /// Shown in the ranking progress text; reset to 0 each time step 1 loads.
        /// </summary>
        private int currentValueComparisonIndex;

        /// <summary>
        /// Fills the TextOneOf template; with the index at 0, "[from]" becomes "0" and "[to]"
        /// becomes "5".
        /// </summary>
        public string ValueComparinsonIndexString => AppResources.TextOneOf.Replace("[from]", string.Format("{0}", currentValueComparisonIndex)).Replace("[to]", string.Format("{0}", NUM_ITEMS_TO_SELECT));
        public int SelectedItemsCount => SelectedItems.Count;

        /// <summary>
        /// Replaced whole by refreshGroupedItems and cleared at the start of every
        /// LoadCurrentQuestion, so it is empty on steps 1 and 2.
        /// </summary>
        public List<Grouping<string, SelectableItem>> GroupedItems { get; set; } = new List<Grouping<string, SelectableItem>>();

        public void UpdateItemInList(SelectableItem newItem)
        {
            foreach (var item in GroupedItems)
                item.ResetItems();

            // A ticked item already present is replaced, so each item appears once; an unticked
            // item is removed, and unticking one that is absent changes nothing.
            if (newItem.IsSelected)
            {
                if (SelectedItems.Contains(newItem)) SelectedItems.ReplaceItem(newItem);
                else SelectedItems.Add(newItem);
            }
            else
            {
                if (SelectedItems.Contains(newItem)) SelectedItems.Remove(newItem);
            }

            // Next shows only at exactly five; four or six picks hide it.
            if (SelectedItemsCount == NUM_ITEMS_TO_SELECT) IsNextButtonVisible = true;
            else IsNextButtonVisible = false;
        }

        public override async Task InitAsync()
        {
            //Init data even if its the first question
            if (BusinessPlan.Values.Count > 0)
            {
                List<string> valueCodes = new List<string>();
                // Sorting by PersonalRank means the code at position i gets SelectedIndex i + 1 in
                // refreshGroupedItems; saved ranks 3, 1, 2 come back in the order 1, 2, 3.
                foreach (var value in BusinessPlan.Values.OrderBy(v => v.PersonalRank))
                {
                    // When refreshGroupedItems succeeds, these entries are replaced by the
                    // matching group instances; codes found in no group are dropped there.
                    SelectedItems.Add(new SelectableItem { IsSelected = true, Code = value.ValueCode, DisplayValue = value.ValueLiteralUs });
                    valueCodes.Add(value.ValueCode);
                }
                refreshGroupedItems(valueCodes.ToArray());
            }
            // At step 0 this calls refreshGroupedItems again without codes, which merges the
            // restored SelectedItems into fresh group lists.
            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            GroupedItems.Clear();
            FormattedString localizedTitle = new FormattedString();
            switch (CurrentIndex)
            {
                case 0:
                    // The "[number]" placeholder becomes the required count, 5.
                    string selectedPersonalValuesQuestion = AppResources.ChooseNvalues.Replace("[number]", string.Format("{0}", NUM_ITEMS_TO_SELECT));
                    LocalizationSpans.Add(localizedTitle.Spans, selectedPersonalValuesQuestion);
                    Title = localizedTitle;
                    // A restored or earlier selection of five shows Next right away.
                    if (SelectedItemsCount == NUM_ITEMS_TO_SELECT)
                        IsNextButtonVisible = true;
                    else
                        IsNextButtonVisible = false;
                    // Without codes, the current SelectedItems objects are merged into new group
                    // lists, so ticks survive a return to this step.
                    refreshGroupedItems();
                    break;
                case 1:
                    LocalizationSpans.Add(localizedTitle.Spans, AppResources.PersonalValuesMoreImportant);
                    Title = localizedTitle;
                    IsNextButtonVisible = false;

                    currentValueComparisonIndex = 0;

                    // Picks are numbered 1 to n in their current order before the matrix is built;
                    // five picks get 1 to 5.
                    for (int i = 0; i < SelectedItems.Count; i++)
                    {
                        SelectedItems[i].SelectedIndex = (i + 1);
                    }
                    // The comparison matrix is built from the numbered picks and the sort is
                    // started over it.
                    matrix = new EvteVan.Helpers.ComparisonMatrix(SelectedItems);
                    tryQuickSort();
                    DataHasChanged = true;
                    break;
                case 2:
                    localizedTitle.Spans.Add(new Span { Text = AppResources.TextOverview, FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.JalralioGreenSummaryLabel, FontSize = JalralioFonts.LargeLabel.FontSize(), FontFamily = JalralioFonts.LargeLabel.FontFamily() });
                    Title = localizedTitle;
                    IsNextButtonVisible = true;
                    
                    // Step 2 shows the picks in their current order; the change is raised here so
                    // the overview list bound to SortedItems reloads.
                    SortedItems = SelectedItems.Select( i => (IDraggableListItem)i ).ToList();
                    OnPropertyChanged(nameof(SortedItems));
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Reads only the plan's own completion check.
        /// </summary>
        public override async Task<bool> IsComplete()
        {
            return BusinessPlan.IsPersonalValuesSectionComplete();
        }

        public override async Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 0:
                    // Cleared first and refilled from the ticks in every group; on a wrong count
                    // it is left empty and the error text is returned.
                    SelectedItems.Clear();
                    List<SelectableItem> selected = new List<SelectableItem>();
                    foreach (var grouping in GroupedItems)
                    {
                        foreach (var x in grouping)
                        {
                            if (x.IsSelected) selected.Add(x);
                        }
                    }
                    //Return false with error message to show to the user
                    string selectedPersonalValuesErrorPromptPersonal = AppResources.TextSelectNitems.Replace("[number]", string.Format("{0}", NUM_ITEMS_TO_SELECT));
                    // For example, four ticks return (false, message) and the step does not
                    // advance.
                    if (selected.Count != NUM_ITEMS_TO_SELECT)
                        return (false, selectedPersonalValuesErrorPromptPersonal);
                    SelectedItems = selected;

                    break;
                case 1:
                    // Step 1 stores nothing; it only raises the SortedItems change.
                    OnPropertyChanged(nameof(SortedItems));
                    break;
                case 2:
                    // The old values are copied before clearing so company choices can be carried
                    // into the new list.
                    List<Values> oldValues = new List<Values>(BusinessPlan.Values);
                    BusinessPlan.Values.Clear();
                    // i starts at 1, so PersonalRank equals the 1-based list position; the third
                    // item gets rank 3.
                    for (int i = 1; i <= SortedItems.Count; i++)
                    {
                        SelectableItem item = SortedItems[i - 1] as SelectableItem;
                        int companyRank = -1;
                        bool selectedAsCompanyValue = false;
                        // Matched by ValueCode: a value that was chosen as a company value keeps
                        // its CompanyRank and flag, any other gets -1 and false.
                        int index = oldValues.FindIndex(v => { return v.ValueCode == item.Code; });
                        if (index != -1 && oldValues[index].SelectedAsCompanyValue)
                        {
                            companyRank = (int)oldValues[index].CompanyRank;
                            selectedAsCompanyValue = true;
                        }
                        BusinessPlan.Values.Add(new Values
                        {
                            PersonalRank = i,
                            ValueCode = item.Code,
                            ValueLiteralUs = item.DisplayValue,
                            CompanyRank = companyRank,
                            SelectedAsCompanyValue = selectedAsCompanyValue
                        });
                    }

                    // The section is marked for upload after the plan is rewritten.
                    SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.PERSONAL_VALUES, true);

                    break;
                
            }
            // Every path except a failed step-0 check ends here with (true, empty string).
            return (true, string.Empty);
        }

        #region Private Methods

        /// <summary>
        /// Builds six group lists from the localized codes and labels. Without codes, the current
        /// SelectedItems objects are put into the lists in place of the matching fresh ones. With
        /// codes, the matching entries are ticked, numbered by position, and become the new
        /// SelectedItems and SortedItems in code order. Any exception is reported and leaves
        /// GroupedItems as it was.
        /// </summary>
        void refreshGroupedItems(string[] selectedCodes = null)
        {
            try
            {
                List<string> codes = LocalizationLists.CodesPersonalValuesAll();
                List<string> labels = LocalizationLists.LabelsPersonalValuesAll();

                List<SelectableItem> values1 = LocalizationConstants.PersonalValuesGroup2Values(codes, labels);
                List<SelectableItem> values2 = LocalizationConstants.PersonalValuesGroup3Values(codes, labels);
                List<SelectableItem> values3 = LocalizationConstants.PersonalValuesGroup4Values(codes, labels);
                List<SelectableItem> values4 = LocalizationConstants.PersonalValuesGroup5Values(codes, labels);
                List<SelectableItem> values5 = LocalizationConstants.PersonalValuesGroup6Values(codes, labels);
                List<SelectableItem> values6 = LocalizationConstants.PersonalValuesGroup7Values(codes, labels);

                if (selectedCodes is null)
                {
                    foreach (SelectableItem factor in SelectedItems)
                    {
                        // Each pick goes into the first group that holds its code; a pick matching
                        // no group is skipped.
                        if (values1.FirstOrDefault(x => x.Code == factor.Code) != null)
                            values1.ReplaceItem(factor);
                        else if (values2.FirstOrDefault(x => x.Code == factor.Code) != null)
                            values2.ReplaceItem(factor);
                        else if (values3.FirstOrDefault(x => x.Code == factor.Code) != null)
                            values3.ReplaceItem(factor);
                        else if (values4.FirstOrDefault(x => x.Code == factor.Code) != null)
                            values4.ReplaceItem(factor);
                        else if (values5.FirstOrDefault(x => x.Code == factor.Code) != null)
                            values5.ReplaceItem(factor);
                        else if (values6.FirstOrDefault(x => x.Code == factor.Code) != null)
                            values6.ReplaceItem(factor);
                    }
                }
                else
                {
                    List<IDraggableListItem> sortedItems = new List<IDraggableListItem>();
                    List<SelectableItem> selectedItems = new List<SelectableItem>();
                    // Codes not found are skipped but still use up an index, so if the second code
                    // is missing the third gets SelectedIndex 3.
                    for (int i = 0; i < selectedCodes.Count(); i++)
                    {
                        if (values1.FirstOrDefault(x => x.Code == selectedCodes[i]) != null)
                        {
                            SelectableItem value = values1.First(x => x.Code == selectedCodes[i]);
                            value.IsSelected = true;
                            value.SelectedIndex = i + 1;
                            selectedItems.Add(value);
                            values1.ReplaceItem(value);
                        }
                        else if (values2.FirstOrDefault(x => x.Code == selectedCodes[i]) != null)
                        {
                            SelectableItem value = values2.First(x => x.Code == selectedCodes[i]);
                            value.IsSelected = true;
                            value.SelectedIndex = i + 1;
                            selectedItems.Add(value);
                            values2.ReplaceItem(value);
                        }
                        else if (values3.FirstOrDefault(x => x.Code == selectedCodes[i]) != null)
                        {
                            SelectableItem value = values3.First(x => x.Code == selectedCodes[i]);
                            value.IsSelected = true;
                            value.SelectedIndex = i + 1;
                            selectedItems.Add(value);
                            values3.ReplaceItem(value);
                        }
                        else if (values4.FirstOrDefault(x => x.Code == selectedCodes[i]) != null)
                        {
                            SelectableItem value = values4.First(x => x.Code == selectedCodes[i]);
                            value.IsSelected = true;
                            value.SelectedIndex = i + 1;
                            selectedItems.Add(value);
                            values4.ReplaceItem(value);
                        } 
                        else if (values5.FirstOrDefault(x => x.Code == selectedCodes[i]) != null)
                        {
                            SelectableItem value = values5.First(x => x.Code == selectedCodes[i]);
                            value.IsSelected = true;
                            value.SelectedIndex = i + 1;
                            selectedItems.Add(value);
                            values5.ReplaceItem(value);
                        }
                        else if (values6.FirstOrDefault(x => x.Code == selectedCodes[i]) != null)
                        {
                            SelectableItem value = values6.First(x => x.Code == selectedCodes[i]);
                            value.IsSelected = true;
                            value.SelectedIndex = i + 1;
                            selectedItems.Add(value);
                            values6.ReplaceItem(value);
                        }
                    }
                    // Copied into a list of IDraggableListItem, the type SortedItems holds.
                    foreach (SelectableItem value in selectedItems)
                    {
                        sortedItems.Add(value);
                    }
                    SortedItems = sortedItems;
                    SelectedItems = selectedItems;
                }

                // Header names 1 to 6 pair with values1 to values6, in that order.
                List<Grouping<string, SelectableItem>> groupedValues = new List<Grouping<string, SelectableItem>>();
                groupedValues.Add(new Grouping<string, SelectableItem>(AppResources.PersonalValueCodesGroupName1, values1));
                groupedValues.Add(new Grouping<string, SelectableItem>(AppResources.PersonalValueCodesGroupName2, values2));
                groupedValues.Add(new Grouping<string, SelectableItem>(AppResources.PersonalValueCodesGroupName3, values3));
                groupedValues.Add(new Grouping<string, SelectableItem>(AppResources.PersonalValueCodesGroupName4, values4));
                groupedValues.Add(new Grouping<string, SelectableItem>(AppResources.PersonalValueCodesGroupName5, values5));
                groupedValues.Add(new Grouping<string, SelectableItem>(AppResources.PersonalValueCodesGroupName6, values6));

                GroupedItems = groupedValues;
                // Raised here so the list bound to GroupedItems reloads with the new groups.
                OnPropertyChanged(nameof(GroupedItems));
            }
            catch (Exception e)
            {
                // The error is reported through Crashes.TrackError instead of being thrown to the
                // caller.
                Crashes.TrackError(e);
            }
        }
        #endregion
    }
}
