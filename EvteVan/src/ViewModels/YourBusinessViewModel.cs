/*
 * Runs a five-step company-info questionnaire: name (0), description (1), legal entity (2), growth
 * stage (3) and overview (4). InitAsync makes sure CompanyInfo exists, copies the name and
 * description into local properties, and matches the stored legal-entity and growth-stage codes
 * against freshly built option lists. LoadCurrentQuestion sets the title, back-button state and
 * option list for the current index. SaveCurrentQuestion validates each step: steps 2 and 3 write
 * their codes to the plan at once, while name and description are written only at step 4, which
 * also queues CompanyInfo for upload. UpdateItemInList syncs list selection with the option the
 * view picked.
 */
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.ComponentModel;
using Jalralio.Common;

namespace EvteVan.ViewModels
{
    public class YourBusinessViewModel : SwappableContentViewModel
    {
        /// <summary>
        /// Local working copy; CompanyInfo.Name gets it only when step 4 is saved, while step 0
        /// just sets DataHasChanged.
        /// </summary>
        private string name = string.Empty;
        public string CompanyName
        {
            get
            {                
                return name;
            }
            set
            {
                RaiseAndUpdate(ref name, value);
            }
        }

        private string description = string.Empty;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                RaiseAndUpdate(ref description, value);
            }
        }

        /// <summary>
        /// Current legal-entity choice; InitAsync replaces it with the matching option or with null
        /// when no code matches, which is why every reader null-checks it.
        /// </summary>
        private SelectableItem LegalEntityCode = new SelectableItem();
        public string LegalEntityValue
        {
            get
            {
                if (LegalEntityCode != null)
                    return LegalEntityCode.DisplayValue;
                else
                    return string.Empty;
            }
        }

        private SelectableItem GrowthStageCode = new SelectableItem();
        public string GrowthStageValue
        {
            get
            {
                if (GrowthStageCode != null)
                    return GrowthStageCode.DisplayValue;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Holds options only for steps 2 and 3; the other steps leave it empty.
        /// </summary>
        private List<SelectableItem> itemsInList = new List<SelectableItem>();
        public List<SelectableItem> ItemsInList
        {
            get
            {
                return itemsInList;
            }
            set
            {
                RaiseAndUpdate(ref itemsInList, value);
            }
        }

        public override async Task InitAsync()
        {
            var legalEntityCodes = LocalizationConstants.MisionVisionValueYourBusinessLegalEntityValues();
            var growthStageCodes = LocalizationConstants.MisionVisionValueYourBusinessStageOfBusinessValues();

            // Ensures CompanyInfo exists so that the later saves can write to it without null
            // checks.
            if (BusinessPlan.CompanyInfo == null)
                BusinessPlan.CompanyInfo = new CompanyInfo();

            CompanyName = BusinessPlan.CompanyInfo?.Name ?? "";
            Description = BusinessPlan.CompanyInfo?.Description ?? "";
            // Matches on Code, with a null stored code compared as empty; when no option matches
            // the field becomes null and later steps treat that as no choice.
            LegalEntityCode = legalEntityCodes.FirstOrDefault(v => v.Code.Equals(BusinessPlan.CompanyInfo?.LegalEntity ?? string.Empty));
            // The selected flag is what lets LoadCurrentQuestion carry this choice into the fresh
            // list at step 2.
            if (LegalEntityCode != null)
                LegalEntityCode.IsSelected = true;
            GrowthStageCode = growthStageCodes.FirstOrDefault(v => v.Code.Equals(BusinessPlan.CompanyInfo?.GrowthStage ?? string.Empty));
            if (GrowthStageCode != null)
                GrowthStageCode.IsSelected = true;

            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            base.LoadCurrentQuestion();
            ItemsInList.Clear();
            var itemList = new List<SelectableItem>();
            switch (CurrentIndex)
            {
                case 0:
                    Title = AppResources.ProfileEditCompanyName;
                    // The back button is hidden and disabled on the first step and on the overview
                    // step.
                    IsBackButtonEnabled = false;
                    IsBackButtonVisible = false;
                    break;
                case 1:
                    Title = AppResources.ProfileEditBusinessDesc;                    
                    IsBackButtonEnabled = true;
                    IsBackButtonVisible = true;
                    break;
                case 2:
                    var titleLegalEntity = new FormattedString();
                    // Uses the local CompanyName, so a name typed at step 0 appears here before it
                    // reaches the plan.
                    titleLegalEntity.Spans.Add(new Span { Text = AppResources.TextLegalEntity + " " + CompanyName + AppResources.question, FontAttributes = FontAttributes.Bold });                    
                    Title = titleLegalEntity;
                    IsBackButtonEnabled = true;
                    IsBackButtonVisible = true;
                    itemList = LocalizationConstants.MisionVisionValueYourBusinessLegalEntityValues();
                    // An earlier choice that is still marked selected is handed to ReplaceItem on
                    // the newly built list.
                    if (LegalEntityCode?.IsSelected ?? false)
                        itemList.ReplaceItem(LegalEntityCode);
                    break;
                case 3:
                    Title = AppResources.TextStageOfBusiness;
                    itemList = LocalizationConstants.MisionVisionValueYourBusinessStageOfBusinessValues();
                    if (GrowthStageCode?.IsSelected ?? false)
                        itemList.ReplaceItem(GrowthStageCode);
                    IsBackButtonEnabled = true;
                    IsBackButtonVisible = true;
                    break;
                case 4:
                    var title = new FormattedString();
                    title.Spans.Add(new Span { Text = AppResources.TextOverview, FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.GreenButton });                    
                    Title = title;
                    IsBackButtonEnabled = false;
                    IsBackButtonVisible = false;
                    break;
            }

            // For steps 0, 1 and 4 itemList stays empty, so the view gets an empty option list.
            ItemsInList = new List<SelectableItem>(itemList);
            OnPropertyChanged("ItemsInList");
        }

        public override async Task<(bool, string)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 0:
                    // DataHasChanged only records that the name differs from the plan; the plan
                    // itself is not updated until step 4.
                    if (string.IsNullOrWhiteSpace(CompanyName))
                        return (false, AppResources.YourBusinessNameNecessary);
                    if (CompanyName != BusinessPlan.CompanyInfo.Name)
                        DataHasChanged = true;
                    break;
                case 1:
                    if (string.IsNullOrWhiteSpace(Description))
                        return (false, AppResources.YourBusinessDescNecessary);
                    if (Description != BusinessPlan.CompanyInfo.Description)
                        DataHasChanged = true;
                    break;
                case 2:
                    // An item passed in by the caller takes priority; otherwise the first selected
                    // entry in the displayed list is used.
                    if (selectedItem != null)
                        LegalEntityCode = selectedItem;
                    else
                        LegalEntityCode = ItemsInList.FirstOrDefault(i => i.IsSelected);
                    // Written to the plan immediately; an empty code fails the step, but the plan
                    // keeps that empty value.
                    BusinessPlan.CompanyInfo.LegalEntity = LegalEntityCode?.Code ?? string.Empty;
                    if (string.IsNullOrEmpty(BusinessPlan.CompanyInfo.LegalEntity))
                        return (false, AppResources.MisionVisionValueYourBusinessSelectLegalEntity);
                    break;
                case 3:
                    if (selectedItem != null)
                        GrowthStageCode = selectedItem;
                    else
                        GrowthStageCode = ItemsInList.FirstOrDefault(i => i.IsSelected);
                    // Same pattern as step 2: caller's item first, then the list's selection, then
                    // an immediate write and an empty-code check.
                    BusinessPlan.CompanyInfo.GrowthStage = GrowthStageCode?.Code ?? string.Empty;
                    if (string.IsNullOrEmpty(BusinessPlan.CompanyInfo.GrowthStage))
                        return (false, AppResources.MisionVisionValueYourBusinessSelectGrowthStage);
                    break;
                case 4:
                    // Commits all four values and queues CompanyInfo for upload every time this
                    // step is saved, whether or not DataHasChanged was set.
                    BusinessPlan.CompanyInfo.Name = CompanyName;
                    BusinessPlan.CompanyInfo.Description = Description;
                    BusinessPlan.CompanyInfo.LegalEntity = LegalEntityCode?.Code ?? string.Empty;
                    BusinessPlan.CompanyInfo.GrowthStage = GrowthStageCode?.Code ?? string.Empty;
                    SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.CompanyInfo, true);
                    break;
            }
            return (true, string.Empty);
        }

        /// <summary>
        /// Marks selected every item whose DisplayValue equals newItem's and clears the rest, then
        /// reassigns the list so the change is announced.
        /// </summary>
        public void UpdateItemInList(SelectableItem newItem)
        {
            // ToList copies only the references, so the flags change on the same item objects the
            // previous list holds.
            var itemsList = ItemsInList.ToList();
            foreach (var item in itemsList)
            {
                if (item.DisplayValue != newItem.DisplayValue)
                    item.IsSelected = false;
                else
                    item.IsSelected = true;
            }
            //UpdateList
            ItemsInList = itemsList;

            // The Next button follows newItem's own IsSelected flag rather than the result of the
            // loop.
            if (newItem.IsSelected)
                IsNextButtonEnabled = true;
            else
                IsNextButtonEnabled = false;
        }

        public override async Task<bool> IsComplete()
        {
            // Reads the plan held by BusinessPlanService.Instance rather than the inherited
            // BusinessPlan property.
            return BusinessPlanService.Instance.BusinessPlan.IsCompanyInfoComplete();
        }
    }
}
