/*
 * Runs a step-by-step, single-choice questionnaire that fills one Industry record, one field per
 * question, and turns the stored answers back into text for the overview. InitAsync takes the
 * record from BusinessPlan, finds the saved industry and segment in the current localized lists,
 * and opens a complete section at index 7. LoadCurrentQuestion must then build the options for
 * CurrentIndex into ItemsInList. UpdateItemInList marks the tapped option and sets Next, and
 * SaveCurrentQuestion writes the chosen option into the field for the current index. The industry
 * must be saved at index 0 before index 1 can load its segments, and the record only goes back to
 * BusinessPlan at index 7.
 */
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Runs questions 0–6, one per field, then an overview at 7. Answers 2–6 are stored 1-based, as
    /// the list index plus one, and -1 means unanswered.
    /// </summary>
    public class MarketAnalysisViewModel : SwappableContentViewModel
    {
        /// <summary>
        /// The chosen industry option. It starts as an empty item, so it is not null before
        /// InitAsync runs, but InitAsync can set it to null when the saved code is not in the list.
        /// </summary>
        private SelectableItem industryCode = new SelectableItem();
        /// <summary>
        /// The chosen segment option, held apart from MarketAnalysis so that LoadCurrentQuestion
        /// can put the same item back into a fresh segment list.
        /// </summary>
        private SelectableItem industrySegmentCode = new SelectableItem();
        /// <summary>
        /// The options for the current question. Each question load and each selection replaces
        /// this list with a new object rather than editing it in place.
        /// </summary>
        private List<SelectableItem> itemsInList = new List<SelectableItem>();
        private string companyName = string.Empty;
        /// <summary>
        /// The answer record that SaveCurrentQuestion fills field by field.
        /// BusinessPlan.MarketAnalysis is assigned from it only at index 7.
        /// </summary>
        public Industry MarketAnalysis = new Industry();

        /// <summary>
        /// The page binds its question list to this property two-way, so replacing the list here
        /// redraws the options.
        /// </summary>
        public List<SelectableItem> ItemsInList
        {
            get => itemsInList;
            set
            {
                this.RaiseAndUpdate(ref itemsInList, value);
            }
        }

        /// <summary>
        /// Reads from the kept SelectableItem, not from MarketAnalysis.IndustryCode, so it shows
        /// whatever InitAsync or SaveCurrentQuestion last stored in industryCode.
        /// </summary>
        public string IndustryDisplay { 
            get => industryCode.DisplayValue;
        }
        public string IndustrySegmentDisplay { 
            get => industrySegmentCode.DisplayValue; 
        }

        /// <summary>
        /// Stored values are 1-based, so 1 maps to Display0. Example: the third option is stored as
        /// 3 and shows Display2. Any value not listed throws when the property is read.
        /// </summary>
        public string MarketGrowthDisplay
        {
            get
            {
                switch (MarketAnalysis.Growth)
                {
                    // Both 0 and 4 show Display3.
                    case 0:
                        return AppResources.MarketAnalysisIndustyGrowthItemsDisplay3;
                    case 1:
                        return AppResources.MarketAnalysisIndustyGrowthItemsDisplay0;
                    case 2:
                        return AppResources.MarketAnalysisIndustyGrowthItemsDisplay1;
                    case 3:
                        return AppResources.MarketAnalysisIndustyGrowthItemsDisplay2;
                    case 4:
                        return AppResources.MarketAnalysisIndustyGrowthItemsDisplay3;
                    case -1:
                    case 5:
                        // Both -1 and 5 return the literal text Custom rather than a localized
                        // resource.
                        return "Custom";
                    default:
                        throw new System.Exception($"Something went wrong with saving Industry Growth - Value: {MarketAnalysis.Growth}");
                }
            }
        }

        /// <summary>
        /// Both 0 and 1 show Display0. Unanswered (-1) shows the literal "-1".
        /// </summary>
        public string MarketAgeDisplay
        {
            get
            {
                // Example: the third market-age option is stored as 3 and shows Display2. Stored 4
                // shows Display3, and stored 5 or more throws.
                switch (MarketAnalysis.MarketAge)
                {
                    case 0:
                        return AppResources.MarketAnalysisMarketAgeItemsDisplay0;
                    case 1:
                        return AppResources.MarketAnalysisMarketAgeItemsDisplay0;
                    case 2:
                        return AppResources.MarketAnalysisMarketAgeItemsDisplay1;
                    case 3:
                        return AppResources.MarketAnalysisMarketAgeItemsDisplay2;
                    case 4:
                        return AppResources.MarketAnalysisMarketAgeItemsDisplay3;
                    case -1:
                        return "-1";
                    default:
                        throw new System.Exception($"Something went wrong with saving Market Age - Value: {MarketAnalysis.MarketAge}");
                }
            }
        }

        public string RegulationsDisplay
        {
            get
            {
                // Same mapping as market age: stored 1 to 4 show Display0 to Display3, 0 shares
                // Display0, -1 gives the literal "-1", and anything else throws.
                switch (MarketAnalysis.Regulations)
                {
                    case 0:
                        return AppResources.MarketAnalysisIndustryRegulationItemsDisplay0;
                    case 1:
                        return AppResources.MarketAnalysisIndustryRegulationItemsDisplay0;
                    case 2:
                        return AppResources.MarketAnalysisIndustryRegulationItemsDisplay1;
                    case 3:
                        return AppResources.MarketAnalysisIndustryRegulationItemsDisplay2;
                    case 4:
                        return AppResources.MarketAnalysisIndustryRegulationItemsDisplay3;
                    case -1:
                        return "-1";
                    default:
                        throw new System.Exception($"Something went wrong with saving Regulations - Value: {MarketAnalysis.Regulations}");
                }
            }
        }

        /// <summary>
        /// Only up to 3 is accepted here. Any higher value throws.
        /// </summary>
        public string VolatilityDisplay
        {
            get
            {
                // Example: the second volatility option is stored as 2 and shows Display1.
                switch (MarketAnalysis.Volatility)
                {
                    case 0:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay0;
                    case 1:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay0;
                    case 2:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay1;
                    case 3:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay2;
                    case -1:
                        return "-1";
                    default:
                        throw new System.Exception($"Something went wrong with saving Volatility - Value: {MarketAnalysis.Volatility}");
                }
            }
        }

        /// <summary>
        /// This uses the volatility texts for competitor counts.
        /// </summary>
        public string CompetitionDisplay
        {
            get
            {
                // Stored 1 to 3 map to volatility Display0 to Display2, so a stored 4 or more
                // reaches default and throws.
                switch (MarketAnalysis.Competitors)
                {
                    case 0:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay0;
                    case 1:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay0;
                    case 2:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay1;
                    case 3:
                        return AppResources.MarketAnalysisIndustryVolatilityItemsDisplay2;
                    case -1:
                        return "-1";
                    default:
                        throw new System.Exception($"Something went wrong with saving Competition - Value: {MarketAnalysis.Competitors}");
                }
            }
        }

        /// <summary>
        /// Contains no await, so it completes synchronously. It uses the subsection check, and the
        /// page calls it after InitAsync to decide whether to jump to the overview.
        /// </summary>
        public override async Task<bool> IsComplete()
        {
            return BusinessPlan.IsMarketAnalysisSubSectionComplete();
        }

        public override async Task InitAsync()
        {
            // A missing saved section starts empty, and Next stays disabled until an answer is
            // picked.
            MarketAnalysis = BusinessPlan.MarketAnalysis;
            if (MarketAnalysis == null)
            {
                MarketAnalysis = new Industry();
                IsNextButtonEnabled = false;
            }
            else
            {
                // A fresh localized industry list, so the saved code is matched by Code against
                // the texts of the current language.
                var industryValues = LocalizationConstants.MarketAnalysisIndustryValues();
                // The stored codes are matched against the current localized lists. Codes that no
                // longer match become empty items.
                industryCode = industryValues.FirstOrDefault(i => i.Code == this.MarketAnalysis.IndustryCode);
                // The segment lookup and the jump to the overview happen only when the saved
                // industry code is found. Otherwise CurrentIndex is left as it was.
                if (industryCode != null)
                {
                    // The segment list depends on the industry, so it is looked up from the
                    // industry that was just matched.
                    var segmentValues = LocalizationConstants.GetSegmentValuesFromIndustry(this.industryCode.Code);
                    industrySegmentCode = segmentValues.FirstOrDefault(i => i.Code == this.MarketAnalysis.SegmentCode);
                    // mark industry and industry segment as selected (for special items - other industry, other segment)

                    if (industryCode != null)
                        industryCode.IsSelected = true;
                    else
                        industryCode = new SelectableItem();

                    // Marking the items selected lets LoadCurrentQuestion put them back into the
                    // freshly built lists.
                    if (industrySegmentCode != null)
                        industrySegmentCode.IsSelected = true;
                    else
                        industrySegmentCode = new SelectableItem();

                    // This uses IsMarketAnalysisComplete, which is a different check from the
                    // IsMarketAnalysisSubSectionComplete call in IsComplete.
                    if (BusinessPlan.IsMarketAnalysisComplete())
                    {
                        IsNextButtonEnabled = true;
                        // A fully complete section opens on the overview, index 7.
                        CurrentIndex = 7;
                    }
                }
            }
            // Next is made visible on every path, whether or not it was enabled above.
            IsNextButtonVisible = true;
            // Builds the options for CurrentIndex. That is 7 for a complete section; otherwise it
            // is whatever index the base class holds.
            LoadCurrentQuestion();
        }
    

        /// <summary>
        /// Only items whose DisplayValue equals the new item's stay selected. Next follows the new
        /// item's own IsSelected state.
        /// </summary>
        public void UpdateItemInList(SelectableItem newItem)
        {
            // ToList makes a new list of the same item objects, so the flags below change the
            // shared items while the list reference changes.
            var itemsInList = ItemsInList.ToList();
            foreach (SelectableItem item in itemsInList)
            {
                // Items are matched by DisplayValue, not by reference, so every option with the
                // same text as newItem is selected and every other option is cleared.
                if (item.DisplayValue != newItem.DisplayValue)
                {
                    item.IsSelected = false;
                }
                else
                {
                    item.IsSelected = true;
                }
            }
            // Assigning a new list raises the change notification that an in-place edit would not.
            this.ItemsInList = itemsInList;

            // If newItem is one of the list's own items, the loop has just set it to true, so Next
            // is enabled. An outside item keeps its own flag.
            if (newItem.IsSelected)
            {
                IsNextButtonEnabled = true;
            }
            else
            {
                IsNextButtonEnabled = false;
            }
        }

        public override void LoadCurrentQuestion()
        {
            // This clears the list object that is currently bound before a new list replaces it.
            ItemsInList.Clear();

            // Starts empty, so index 7 and any index not listed below leave ItemsInList empty.
            List<SelectableItem> selectableItems = new List<SelectableItem>();
            switch (CurrentIndex)
            {
                case 0:
                    // The title has App.ViewModel.CompanyName put into it. The titles for indexes
                    // 6 and 7 don't.
                    Title = AppResources.MarketAnalysisIndustryWhatIsYour.replaceCompanyName(App.ViewModel.CompanyName);
                    selectableItems = LocalizationConstants.MarketAnalysisIndustryValues();

                    // The null-safe check covers InitAsync leaving industryCode null when the
                    // saved code was not found.
                    if (industryCode?.IsSelected ?? false)
                    {
                        selectableItems.ReplaceItem(industryCode);
                    }

                    // Back is hidden on the first question and on the overview, and shown on
                    // indexes 1 to 6.
                    IsBackButtonVisible = false;
                    break;
                case 1:
                    Title = AppResources.MarketAnalysisIndustrySegmentsWhatIs.replaceCompanyName(App.ViewModel.CompanyName);
                    // This depends on industryCode having been set at index 0. An empty code
                    // yields that lookup's segment list.
                    selectableItems = LocalizationConstants.GetSegmentValuesFromIndustry(this.industryCode.Code);
                    if (industrySegmentCode.IsSelected)
                    {
                        selectableItems.ReplaceItem(industrySegmentCode);
                    }
                    // Only index 1 sets IsBackButtonEnabled. The other indexes set visibility
                    // alone.
                    IsBackButtonEnabled = true;
                    IsBackButtonVisible = true;
                    break;
                case 2:
                    Title = AppResources.MarketAnalysisIndustryGrowthIsYour.replaceCompanyName(App.ViewModel.CompanyName);
                    selectableItems = LocalizationConstants.MarketAnalysisIndustryGrowing();
                    // Growth is 1-based, so SelectItem gets value minus one. A value of 0 passes
                    // this check and gives index -1.
                    if (MarketAnalysis.Growth >= 0 && MarketAnalysis.Growth <= selectableItems.Count)
                    {
                        selectableItems.SelectItem(MarketAnalysis.Growth - 1);
                    }
                    IsBackButtonVisible = true;
                    break;
                case 3:
                    Title = AppResources.MarketAnalysisMarketAgeHowOld.replaceCompanyName(App.ViewModel.CompanyName);
                    selectableItems = LocalizationConstants.MarketAnalysisMarketAge();
                    // Stored 1-based. Example: MarketAge 2 selects list index 1.
                    if (MarketAnalysis.MarketAge != -1)
                    {
                        selectableItems.SelectItem(MarketAnalysis.MarketAge - 1);
                    }
                    IsBackButtonVisible = true;
                    break;
                case 4:
                    Title = AppResources.MarketAnalysisIndustryRegulationHow.replaceCompanyName(App.ViewModel.CompanyName);
                    selectableItems = LocalizationConstants.MarketAnalysisIndustryRegulation();
                    // Example: Regulations 4 selects list index 3. -1 leaves every option
                    // unselected.
                    if (MarketAnalysis.Regulations != -1)
                    {
                        selectableItems.SelectItem(MarketAnalysis.Regulations - 1);
                    }
                    IsBackButtonVisible = true;
                    break;
                case 5:
                    Title = AppResources.MarketAnalysisIndustryVolatilityIsYour.replaceCompanyName(App.ViewModel.CompanyName);
                    selectableItems = LocalizationConstants.MarketAnalysisIndustryVolatility();
                    if (MarketAnalysis.Volatility != -1)
                    {
                        selectableItems.SelectItem(MarketAnalysis.Volatility - 1);
                    }
                    IsBackButtonVisible = true;
                    break;
                case 6:
                    // This title is used as it is, without the company name.
                    Title = AppResources.MarketAnalysisHowManyCompetitors;
                    selectableItems = LocalizationConstants.MarketAnalysisCompetitors();
                    if (MarketAnalysis.Competitors != -1)
                    {
                        selectableItems.SelectItem(MarketAnalysis.Competitors - 1);
                    }
                    IsBackButtonVisible = true;
                    break;
                // The overview builds no options, so ItemsInList is empty here.
                case 7:
                    Title = AppResources.MarketAnalysisOverview;
                    IsBackButtonVisible = false;
                    break;
            }
            // A copy is assigned so the bound list is a new instance.
            ItemsInList = new List<SelectableItem>(selectableItems);
            // The change is raised again by name, in addition to whatever the ItemsInList setter
            // raises.
            OnPropertyChanged("ItemsInList");
        }

        /// <summary>
        /// Returns (false, message) when the question has no answer. Index 7 writes the whole
        /// section to the plan and queues it for upload.
        /// </summary>
        public override async Task<(bool,string)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            // Without an argument, the answer is the first item in the current list whose
            // IsSelected is true.
            if (selectedItem == null)
            {
                selectedItem = ItemsInList.FirstOrDefault(i => i.IsSelected);
            }

            switch (CurrentIndex)
            {
                case 0:
                    // selectedItem was already filled from the list above, so the else branch
                    // repeats the same lookup and only runs when nothing is selected.
                    if (selectedItem != null)
                    {
                        industryCode = selectedItem;
                    }
                    else
                    {
                        industryCode = ItemsInList.FirstOrDefault(i => i.IsSelected);
                    }
                    // With no selection the code becomes empty. The record's IndustryCode is
                    // overwritten with that empty value before the method returns false.
                    MarketAnalysis.IndustryCode = industryCode?.Code ?? string.Empty;
                    if (string.IsNullOrEmpty(MarketAnalysis.IndustryCode))
                        return (false, AppResources.MarketAnalysisSelectIndustry);
                    break;
                case 1:
                    if (selectedItem != null)
                    {
                        industrySegmentCode = selectedItem;
                    }
                    else
                    {
                        industrySegmentCode = ItemsInList.FirstOrDefault(i => i.IsSelected);
                    }
                    // As at index 0, a missing segment stores an empty SegmentCode and then
                    // reports the select-segment message.
                    MarketAnalysis.SegmentCode = industrySegmentCode?.Code ?? string.Empty;
                    if (string.IsNullOrEmpty(MarketAnalysis.SegmentCode))
                        return (false, AppResources.MarketAnalysisSelectSegment);
                    break;
                case 2:
                    // The answer is stored as its list position plus one. Example: the third
                    // option has IndexOf 2 and is stored as 3. An item that is not in ItemsInList
                    // has IndexOf -1, so 0 is stored.
                    if (selectedItem != null)
                        MarketAnalysis.Growth = ItemsInList.IndexOf(selectedItem) + 1;
                    else
                        return (false, AppResources.MarketAnalysisSelectGrowth);
                    break;
                case 3:
                    if (selectedItem != null)
                        MarketAnalysis.MarketAge = ItemsInList.IndexOf(selectedItem) + 1;
                    else
                        return (false, AppResources.MarketAnalysisSelectMarketAge);
                    break;
                case 4:
                    if (selectedItem != null)
                        MarketAnalysis.Regulations = ItemsInList.IndexOf(selectedItem) + 1;
                    else
                        return (false, AppResources.MarketAnalysisSelectRegulations);
                    break;
                case 5:
                    if (selectedItem != null)
                        MarketAnalysis.Volatility = ItemsInList.IndexOf(selectedItem) + 1;
                    else
                        return (false, AppResources.MarketAnalysisSelectVolatility);
                    break;
                case 6:
                    if (selectedItem != null)
                        MarketAnalysis.Competitors = ItemsInList.IndexOf(selectedItem) + 1;
                    else
                        return (false, AppResources.MarketAnalysisSelectHowManyCompetitors);
                    break;
                case 7:
                    // This is the only step that hands the record to BusinessPlan. Indexes 0 to 6
                    // change MarketAnalysis alone.
                    BusinessPlan.MarketAnalysis = MarketAnalysis;
// Marks the market-analysis section in SecureStorageService so that it is queued for upload.
SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.Info_MarketAnalysis, true);
                    break;
                // Any other index saves nothing and still reports success.
                default:
                    break;
            }
            // Success is reported with an empty message, which callers can tell apart from the
            // failure messages above.
            return (true,string.Empty);
        }

    }
}
