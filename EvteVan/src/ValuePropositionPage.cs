/*
 * Drives a three-step survey for picking and ranking value propositions. The page shows a grouped
 * multi-select list, a ranking layout and an overview as swappable views, and forwards selection
 * changes to the view model. The view model keeps the chosen items in SelectedItems, which every
 * step reads. Step 0 fills it from ticked rows in GroupedItems, step 1 numbers the items and
 * builds a ComparisonMatrix for pairwise ranking, and step 2 copies the ordered items into the
 * business plan with ranks from 1 upward. LoadCurrentQuestion prepares the step given by
 * CurrentIndex and SaveCurrentQuestion validates or stores it, while InitAsync restores earlier
 * choices from the business plan before the first LoadCurrentQuestion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvteVan;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.RangeSlider.Forms;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Helpers;

namespace EvteVan
{
    /// <summary>
    /// Page that hosts the three survey views; it owns only the layouts and leaves all selection
    /// state to the view model.
    /// </summary>
    public class ValuePropositionPage : SwappableContentPage<ValuePropositionViewModel>, ICustomNavigationIcon
    {
        #region private members
        /// <summary>
        /// Step 0 view; its selection limits come from NUM_ITEMS_TO_SELECT and its list binds to
        /// GroupedItems.
        /// </summary>
        MultiSelectQuestionLayout valuePropList;
        SortableListOverviewLayout overview;
        ValueRankingLayout rankingLayout;
        #endregion

        public ValuePropositionPage()
        {
            this.Title = AppResources.ValuePropTitle;

            valuePropList = new MultiSelectQuestionLayout();
            overview = new SortableListOverviewLayout();
            rankingLayout = new ValueRankingLayout();

            //set min and max values for selection
            valuePropList.MinimumSelected = ValuePropositionViewModel.NUM_ITEMS_TO_SELECT;
            // Minimum and maximum are equal, so exactly NUM_ITEMS_TO_SELECT (5) rows are expected,
            // the same count UpdateItemInList checks before showing Next.
            valuePropList.MaximumSelected = ValuePropositionViewModel.NUM_ITEMS_TO_SELECT;

            //Set each page of the survey. These will be used as a carousel.
            SetViewsForSwappableContent(new List<View>
            {
                valuePropList,
                rankingLayout,
                overview
            });

            //Set up bindings for the list views.
            valuePropList.SelectableList.SetBinding(ListView.ItemsSourceProperty, "GroupedItems");
            // Grouping must be on because GroupedItems holds one Grouping per category header
            // rather than a flat list of items.
            valuePropList.SelectableList.IsGroupingEnabled = true;
            // Logs the analytics event each time the page is constructed, not each time it
            // appears.
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.ProductsAndServices.ValuePropositionClicked);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handlers are attached here and removed in OnDisappearing, so revisiting the page
            // does not subscribe them twice and run UpdateItemInList or NextButtonDelegate more
            // than once per event.
            valuePropList.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
            ViewModel.RankingComplete += NextButtonDelegate;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            valuePropList.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
            ViewModel.RankingComplete -= NextButtonDelegate;
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();
            // When the section is already finished, the user lands on the overview instead of the
            // first step.
            if (await ViewModel.IsComplete())
            {
                // Syncs the layout's selection counter with the restored items before the views
                // are switched.
                valuePropList.UpdateSelectedCount(ViewModel.SelectedItemsCount);
                // The view switch and the step reload happen after awaits, so they are posted to
                // the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.DisplayLast();
                    ViewModel.LoadCurrentQuestion();
                    IsRedoEnabled = true;
                });
            }
        }

        public async override Task ResetBackAndNextNavigation()
        {
            // Once Reset has run, the step for whatever CurrentIndex then holds is rebuilt.
            await Reset();
            ViewModel.LoadCurrentQuestion();
        }

        /// <summary>
        /// Every tap or untap in the grouped list is forwarded, so SelectedItems and the Next
        /// button stay in step with the view.
        /// </summary>
        private void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            ViewModel.UpdateItemInList(e.SelectedItem);
        }
    }

    /// <summary>
    /// Holds the chosen items in SelectedItems across all three steps and maps them to and from
    /// BusinessPlan.ValuesPropositions.
    /// </summary>
    public class ValuePropositionViewModel : SortingViewModel
    {
        /// <summary>
        /// Category groups shown in step 0; refreshGroupedItems replaces the whole list and raises
        /// a change instead of editing it in place.
        /// </summary>
        public List<Grouping<string, SelectableItem>> GroupedItems { get; set; } = new List<Grouping<string, SelectableItem>>();

        /// <summary>
        /// Exact number of propositions the user must pick; the page uses it for both the minimum
        /// and the maximum selection.
        /// </summary>
        public static int NUM_ITEMS_TO_SELECT = 5;

        /// <summary>
        /// Reset to 0 only when ranking starts; it feeds the [from] part of
        /// ValueComparinsonIndexString.
        /// </summary>
        int currentValueComparisonIndex = 0;

        public int SelectedItemsCount
        {
            get
            {
                return SelectedItems.Count;
            }
        }


        /// <summary>
        /// Fills the [from] and [to] placeholders of TextOneOf; for example, index 0 and limit 5
        /// put 0 and 5 into the text.
        /// </summary>
        public string ValueComparinsonIndexString
        {
            get
            {
                return AppResources.TextOneOf
                    .Replace("[from]", string.Format("{0}", currentValueComparisonIndex))
                    .Replace("[to]", string.Format("{0}", ValuePropositionViewModel.NUM_ITEMS_TO_SELECT));
            }
        }

        /// <summary>
        /// Applies one selection change from the list: a ticked item is replaced if already held or
        /// added if new, an unticked item is removed, and Next shows only when exactly
        /// NUM_ITEMS_TO_SELECT remain.
        /// </summary>
        public void UpdateItemInList(SelectableItem newItem)
        {
            //We need to reset all items as they can no longer be selected
            foreach (Grouping<string, SelectableItem> group in GroupedItems)
            {
                // ResetItems is called on every group before the selection list itself changes.
                group.ResetItems();
            }

            if (newItem.IsSelected)
            {
                //This is a listed that's already been modified. We check for this because the same item is sent when it's deselected and reselected.
                if (SelectedItems.Contains(newItem))
                {
                    SelectedItems.ReplaceItem(newItem);
                    //This is a new list item, so we just add it to the list
                }
                else
                {
                    this.SelectedItems.Add(newItem);
                }
            }
            else
            {
                //Remove item from list
                if (SelectedItems.Contains(newItem))
                {
                    SelectedItems.Remove(newItem);
                }
            }

            // With a limit of 5, four ticks leave Next hidden, the fifth shows it, and unticking
            // one hides it again.
            if (SelectedItemsCount == NUM_ITEMS_TO_SELECT)
            {
                IsNextButtonVisible = true;
            }
            else
            {
                IsNextButtonVisible = false;
            }
        }

        /// <summary>
        /// Rebuilds SelectedItems from saved propositions before the first step is shown.
        /// </summary>
        public async override Task InitAsync()
        {
            if(BusinessPlan.ValuesPropositions.Count > 0)
            {
                //Convert the saved value propositions to selectable items
                List<SelectableItem> all = LocalizationConstants.CustomerPreferencesAllOptions();
                List<string> selectedCodes = new List<string>();
                // Sorting by Rank puts SelectedItems in saved rank order; for example, stored
                // ranks 2, 1, 3 are added as 1, 2, 3.
                var competitorPrefs = BusinessPlan.ValuesPropositions.OrderBy(p => p.Rank);
                foreach (var preference in competitorPrefs)
                {
                    // Entries without a code are skipped, so the restored list can hold fewer than
                    // NUM_ITEMS_TO_SELECT items.
                    if (preference.Code != null && preference.Code != "")
                    {
                        // Restored items are marked selected and labelled by looking their code up
                        // among all preference options.
                        SelectedItems.Add(new SelectableItem() { IsSelected = true, Code = preference.Code, DisplayValue = LocalizationConstants.FindLabelByCode(preference.Code, all) });
                        selectedCodes.Add(preference.Code);
                    }
                }
                this.refreshGroupedItems(selectedCodes.ToArray());
            }

            // Runs whether or not anything was restored.
            LoadCurrentQuestion();
        }

        /// <summary>
        /// Builds the title, Next visibility and data for the step in CurrentIndex; an index other
        /// than 0, 1 or 2 only clears GroupedItems.
        /// </summary>
        public override void LoadCurrentQuestion()
        {
            // GroupedItems is emptied for every step, and only step 0 refills it.
            GroupedItems.Clear();

            FormattedString questionTitle = new FormattedString();
            string text;
            List<IDraggableListItem> rankList;
            switch (CurrentIndex)
            {
                case 0:
                    //Ask value prop question
                    text = AppResources.ChooseNvaluesValueProp.Replace("[number]", string.Format("{0}", NUM_ITEMS_TO_SELECT));
                    
                    LocalizationSpans.Add(questionTitle.Spans, text);
                    this.Title = questionTitle;

                    // Restored or earlier selections may already meet the count, so Next can show
                    // straight away.
                    if (SelectedItemsCount == NUM_ITEMS_TO_SELECT)
                    {
                        IsNextButtonVisible = true;
                    }
                    else
                    {
                        IsNextButtonVisible = false;
                    }
                    this.refreshGroupedItems();
                    break;
                case 1:
                    //instructions for ranking
                    LocalizationSpans.Add(questionTitle.Spans, AppResources.ValuePropositionBetter);
                    this.Title = questionTitle;
                    // Next stays hidden during ranking; the page reacts to RankingComplete
                    // instead.
                    IsNextButtonVisible = false;

                    this.currentValueComparisonIndex = 0;

                    // Items are numbered 1 to n in their current order before the comparison
                    // matrix is built from them.
                    for (int i = 0; i < SelectedItems.Count; ++i)
                    {
                        SelectedItems[i].SelectedIndex = i + 1;
                    }

                    this.matrix = new ComparisonMatrix(this.SelectedItems);
                    this.tryQuickSort();
                    this.DataHasChanged = true;
                    break;
                case 2:
                    //overview
                    questionTitle.Spans.Add(new Span() { Text = EvteVan.Localization.AppResources.TextOverview, FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.JalralioGreen, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) });
                    this.Title = questionTitle;
                    IsNextButtonVisible = true;
                    // Renumbering by list position makes SelectedIndex match whatever order
                    // SelectedItems holds when the overview opens.
                    for (int i = 0; i < SelectedItems.Count; ++i)
                    {
                        SelectedItems[i].SelectedIndex = i + 1;
                    }
                    rankList = new List<IDraggableListItem>();
                    foreach (SelectableItem item in SelectedItems)
                    {
                        rankList.Add(item);
                    }
                    //put them in sort order
                    this.SortedItems = rankList;
                    OnPropertyChanged("SortedItems");
                    break;
            }
        }

        /// <summary>
        /// Returns whether the value proposition section of the business plan is complete.
        /// </summary>
        /// <returns><c>true</c> if this instance is complete; otherwise, <c>false</c>.</returns>
        public async override Task<bool> IsComplete()
        {
            return BusinessPlan.IsValuePropositionComplete();
        }

        /// <summary>
        /// Validates or stores the step in CurrentIndex and returns a success flag with a message;
        /// the message is empty on success.
        /// </summary>
        public async override Task<ValueTuple<bool, string>> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            List<SelectableItem> items;
            string format;
            List<IDraggableListItem> rankList;
            switch (CurrentIndex)
            {
                case 0:
                    //Clear previous selected list
                    this.SelectedItems.Clear();
                    items = new List<SelectableItem>();
                    //loop through groups to get list of selected
                    foreach (Grouping<string, SelectableItem> group in GroupedItems)
                    {
                        foreach (SelectableItem item in group)
                        {
                            if (item.IsSelected)
                            {
                                items.Add(item);
                            }
                        }
                    }
                    //count validation
                    format = AppResources.TextSelectNitems.Replace("[number]", string.Format("{0}", ValuePropositionViewModel.NUM_ITEMS_TO_SELECT));
                    // Exactly NUM_ITEMS_TO_SELECT rows are required; with 4 or 6 ticked the call
                    // returns false along with the message naming 5.
                    if (items.Count != NUM_ITEMS_TO_SELECT)
                    {
                        return (false, format);
                    }
                    else
                    {
                        this.SelectedItems = items;
                    }
                    break;
                case 1:
                    // Step 1 stores nothing itself; it only notifies listeners that SortedItems
                    // changed.
                    OnPropertyChanged("SortedItems");
                    break;
                case 2:
                    //save to business plan
                    rankList = new List<IDraggableListItem>();
                    // SelectedIndex decides the order, but stored ranks come from position, so
                    // indices 3, 1, 2 become ranks 1, 2, 3 and gaps such as 1, 4, 7 close up to 1,
                    // 2, 3.
                    items = SelectedItems.OrderBy(i => i.SelectedIndex).ToList();
                    foreach (SelectableItem item in items)
                    {
                        rankList.Add(item);
                    }
                    // The saved list is replaced wholesale, so ranks from an earlier save never
                    // mix with new ones.
                    BusinessPlan.ValuesPropositions.Clear();
                    for (int i = 1; i <= rankList.Count; ++i)
                    {
                        SelectableItem item = rankList[i-1] as SelectableItem;
                        BusinessPlan.ValuesPropositions.Add(new ValueProposition()
                        {
                            Code = item.Code,
                            Rank = i,
                            Literal = item.DisplayValue
                        });
                    }
                    // Marks the value propositions section for upload now that the plan has
                    // changed.
                    SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.ValuePropositions, true);
                    break;


            }

            return (true, string.Empty);
        }

        /// <summary>
        /// Builds the four category groups from fresh option lists and passes each selected item to
        /// ReplaceItem on the list that holds its code.
        /// </summary>
        private void refreshGroupedItems(string[] selectedCodes = null)
        {
            // Any exception inside is swallowed, leaving GroupedItems as it was, which after
            // LoadCurrentQuestion is the cleared list.
            try
            {

                List<SelectableItem> qualities = LocalizationConstants.CustomerPreferencesQualities();
                List<SelectableItem> customerservice = LocalizationConstants.CustomerPreferencesCustomerServices();
                List<SelectableItem> location = LocalizationConstants.CustomerPreferencesLocation();
                List<SelectableItem> prices = LocalizationConstants.CustomerPreferencesPrices();

                //resetting the selected from a previous attempt to choose values
                //this code removes the selected values from the declaration, and replaces them with their selected values
                foreach (SelectableItem factor in SelectedItems)
                {
                    // Lists are checked in the order qualities, customer service, location,
                    // prices, and a code is matched only in the first list that has it.
                    if (qualities.FirstOrDefault(x => x.Code == factor.Code) != null)
                    {
                        qualities.ReplaceItem(factor);
                    }
                    else if (customerservice.FirstOrDefault(x => x.Code == factor.Code) != null)
                    {
                        customerservice.ReplaceItem(factor);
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

                // Display order differs from lookup order: prices come first, then customer
                // service, qualities and location, each under its own header.
                List<Grouping<string, SelectableItem>> grouped = new List<Grouping<string, SelectableItem>>();
                grouped.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList0, prices));
                grouped.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList1, customerservice));
                grouped.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList2, qualities));
                grouped.Add(new Grouping<string, SelectableItem>(AppResources.CompetitorsComparisonCompetitiveList3, location));
                GroupedItems = grouped;
                // A change notice is needed because the property is reassigned, not modified in
                // place.
                OnPropertyChanged("GroupedItems");
            }
            catch (Exception)
            {

            }
        }
    }
}
