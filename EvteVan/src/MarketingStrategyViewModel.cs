/*
 * A two-step view model for choosing and ordering marketing channels. Step 0 lists the localized
 * channel values for multi-select, pre-checking those whose codes are already in
 * BusinessPlan.Channels. Step 1 shows the selected items as a draggable overview for ordering.
 * InitAsync must run before LoadCurrentQuestion so that customerChannels and SelectedItems are
 * filled. SaveCurrentQuestion writes the step-0 selection and then the step-1 order back into
 * BusinessPlan.Channels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvteVan.Localization;
using System;
using EvteVan.Helpers;
using System.Runtime.CompilerServices;
using Jalralio.Common.Models;

namespace EvteVan
{
    public class MarketingStrategyViewModel : SwappableContentViewModel
    {
        /// <summary>
        /// A shared threshold used for next-button visibility, the step-0 check in UpdateItemInList
        /// and IsComplete; with 1, a single selection is enough.
        /// </summary>
        public static int NUM_ITEMS_TO_SELECT = 1;

        public ResetableObservableCollection<SelectableItem> ItemsInList { get; set; } = new ResetableObservableCollection<SelectableItem>();
        List<SelectableItem> customerChannels = new List<SelectableItem>();
        public int SelectedItemsCount
        {
            get
            {
                // Recounted from ItemsInList on every read, so it reflects the current checkbox
                // state.
                return ItemsInList.Where(i => i.IsSelected).Count();
            }
        }

        public override async Task InitAsync()
        {
            var chanelsValuesList = LocalizationConstants.MarketingChannelsValues();

            foreach (MarketingChannel channel in BusinessPlan?.Channels)
            {
                // Saved channels whose code has no localized value are skipped silently.
                var item = chanelsValuesList.FirstOrDefault(c => c.Code == channel.ValueCode);

                if (item != null)
                {
                    item.IsSelected = true;
                    customerChannels.Add(item);
                }
            }

            // SelectedItems starts from the saved channels, so step 1 has items even before step 0
            // is saved again.
            SelectedItems = customerChannels;

            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            // The list is cleared on every load, so switching steps rebuilds it rather than
            // appending to it.
            ItemsInList.Clear();

            var formattedText = new FormattedString();
            List<SelectableItem> valuesList = new List<SelectableItem>();

            switch (CurrentIndex)
            {
                case 0:
                Title = Helpers.JalralioUtils.replaceCompanyName(EvteVan.Localization.AppResources.MarketingChannelsTitleList, App.ViewModel.CompanyName);
                valuesList = LocalizationConstants.MarketingChannelsValues();

                foreach (var item in customerChannels)
                {
                    // ReplaceItem is applied to the fresh values list once for each saved channel
                    // before the list is displayed.
                    valuesList.ReplaceItem(item);
                }

                if (valuesList.Count > 0)
                {
                    foreach (var value in valuesList)
                    {
                        ItemsInList.Add(value);
                    }
                }

                // The next button appears only once the selection meets the threshold.
                if (SelectedItemsCount >= NUM_ITEMS_TO_SELECT)
                {
                    IsNextButtonVisible = true;
                }
                else
                {
                    IsNextButtonVisible = false;
                }
                break;

                case 1:
                {
                    formattedText.Spans.Add(new Span
                    {
                        Text = Localization.AppResources.TextOverview,
                        FontAttributes = FontAttributes.Bold,
                        ForegroundColor = JalralioColors.JalralioGreen,
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                    });

                    Title = formattedText;
                    IsBackButtonVisible = false;

                    // Numbers the selected items from 1 in their current order; for example, three
                    // selections get 1, 2 and 3. The cast assumes every entry is a SelectableItem.
                    for (int i = 0; i < SelectedItems.Count; i++)
                    {
                        ((SelectableItem)SelectedItems[i]).SelectedIndex = i + 1;
                    }

                    var listSelected = new List<IDraggableListItem>();
                    foreach (var item in SelectedItems)
                    {
                        listSelected.Add((IDraggableListItem)item);
                    }

                    SortedItems = listSelected;
                    // The property change is raised explicitly after SortedItems is assigned.
                    OnPropertyChanged("SortedItems");
                    break;
                }

            }

        }

        public void UpdateItemInList(SelectableItem newItem)
        {
            // Called after a selection changes; it resets the list items and re-evaluates the next
            // button against the threshold.
            ItemsInList.ResetItems();

            if (SelectedItemsCount >= NUM_ITEMS_TO_SELECT)
            {
                IsNextButtonVisible = true;
            }
            else
            {
                IsNextButtonVisible = false;
            }
        }

        public override async Task<(bool, string)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 0:
                // Channels are cleared before validation, so an empty selection leaves
                // BusinessPlan.Channels empty while returning the error text.
                BusinessPlan.Channels.Clear();

                var items = ItemsInList.Where(i => i.IsSelected).ToList();

                if (items.Count <= 0)
                {
                    return (false, Localization.AppResources.CustomerAnalysisSelectHobby);
                }

                foreach (var item in items)
                {
                    // New channels carry only their code; their order is filled in at step 1.
                    BusinessPlan.Channels.Add(new MarketingChannel{ValueCode = item.Code});
                }

                SelectedItems = items;
                break;

                case 1:

                // Step 1 writes positions 1..n in the overview's order, e.g. three channels get 1, 2, 3, and
                // marks the section for upload.
                int order = 1;

                foreach (SelectableItem sorted in SortedItems)
                {
                    // Only sorted items that still match a channel take a number. If the second of
                    // three has no match, the third receives 2.
                    var item = BusinessPlan.Channels.FirstOrDefault(c => c.ValueCode == sorted.Code);
                    if (item != null)
                    {
                        item.OrderList = order;
                        order++;
                    }
                }

                SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.ConnectingWithCustomers, true);

                break;
            }

            // Every path that is not an error returns true with an empty message, including
            // indices other than 0 and 1.
            return (true, string.Empty);
        }

        public override async Task<bool> IsComplete()
        {
            // Completion depends only on the channel count, not on whether the order was saved.
            return BusinessPlan.Channels.Count >= NUM_ITEMS_TO_SELECT;
        }
    }
}
