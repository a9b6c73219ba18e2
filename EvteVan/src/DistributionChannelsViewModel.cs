/*
 * Runs a two-step question about distribution channels for the business plan. InitAsync builds
 * ItemsInList from the localized marketing channel values, keeping only entries that match a
 * channel in BusinessPlan.Channels and pre-selecting those already marked for distribution. Step 0
 * lets the user tick channels, and SaveCurrentQuestion stores the ticked items in SelectedItems.
 * Step 1 shows them as a numbered list; saving it writes the choice back onto each plan channel
 * and queues the Channels section for upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    public class DistributionChannelsViewModel : SwappableContentViewModel
    {
        public int SelectedItemsCount
        {
            get
            {
                return ItemsInList.Where(i => i.IsSelected).Count();
            }
        }

        public List<string> ItemsInListSelected
        {
            get
            {
                var selectedItems = ItemsInList.Where(i => i.IsSelected);
                // Builds numbered display lines from the selected items in list order. The index n
                // counts only selected items, so numbering has no gaps: selecting the second and
                // fourth entries gives "1. …" and "2. …".
                return selectedItems.Select((j, n) => { return string.Format("{0}. {1}", n + 1, j.DisplayValue); }).ToList();
            }
        }

        public ResetableObservableCollection<SelectableItem> ItemsInList { get; set; } = new ResetableObservableCollection<SelectableItem>();

        /// <summary>
        /// Holds the channels that InitAsync finds already marked for distribution, and is then
        /// handed to SelectedItems.
        /// </summary>
        List<SelectableItem> customerChannels = new List<SelectableItem>();

        public DistributionChannelsViewModel()
        {
        }

        public override async Task InitAsync()
        {
            var channelsList = LocalizationConstants.MarketingChannelsValues();

            ItemsInList.Clear();


            foreach (var channel in BusinessPlan?.Channels)
            {
                // Localized entries are matched to plan channels by code. A plan channel with no
                // matching entry is left out of the list entirely.
                var customerChannel = channelsList.FirstOrDefault(c => c.Code == channel.ValueCode);
                if (customerChannel != null)
                {
                    if (channel.SelectedAsDistribution)
                    {
                        customerChannels.Add(customerChannel);
                    }
                    customerChannel.IsSelected = channel.SelectedAsDistribution;
                    ItemsInList.Add(customerChannel);
                }
            }


            SelectedItems = customerChannels;



            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            switch(CurrentIndex)
            {

            case 0: // Titles

                    Title = JalralioUtils.replaceCompanyName(AppResources.DistributionChannelsTitleList, App.ViewModel.CompanyName);
                    IsNextButtonVisible = true;
                    break;
            case 1: // bullets

                    Title =  JalralioUtils.replaceCompanyName( AppResources.DistributionChannelsTitleOverview, App.ViewModel.CompanyName);
                    IsBackButtonVisible = false;
                    // Raises the change for ItemsInListSelected so the bullet list is rebuilt from
                    // the selections made at step 0.
                    OnPropertyChanged("ItemsInListSelected");
                    break;
            }
        }

        public void UpdateItemInList(SelectableItem newItem)
        {
            ItemsInList.ResetItems();
        }


        public override async Task<(bool, string)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {

            switch (CurrentIndex)
            {
            case 0:

                    var tempList = ItemsInList.Where(i => i.IsSelected).ToList();

                    // An empty selection keeps the user on step 0 and returns the localized prompt
                    // as the error message.
                    if (tempList.Count <= 0)
                    {
                        return (false, AppResources.CustomerAnalysisSelectHobby);
                    }

                    SelectedItems = tempList;

                    break;
            case 1:

                    foreach (var channelList in BusinessPlan.Channels)
                    {
                        // A plan channel stays a distribution channel only if its ValueCode
                        // matches the Code of an item in SelectedItems, so channels unticked at
                        // step 0 are set back to false.
                        channelList.SelectedAsDistribution = SelectedItems.Find(c => c.Code.Equals(channelList.ValueCode)) != null;
                    }

                    // Flags the Channels section so the changed plan data is queued for upload.
                    SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.Channels, true);
                    break;
            }


            return (true, string.Empty);



        }



        public override async Task<bool> IsComplete()
        {
            // Complete once at least one plan channel is marked for distribution.
            return BusinessPlan.Channels.Find(c => c.SelectedAsDistribution) != null;
        }
    }
}
