using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Common;
using Jalralio.Common.Models;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Three steps: for each personal value, in personal rank order, whether the business shares it
    /// (0, beside the vision and mission); ranking the shared values by pairwise choice (1); the
    /// reorderable list of shared values (2), saved as the company values.
    /// </summary>
    public class SharedValuesViewModel : SortingViewModel
    {
        private List<Values> personalValues = new List<Values>();

        /// <summary>
        /// Position in personalValues of the value asked about on step 0.
        /// </summary>
        private int valueIndex;

        public SharedValuesViewModel()
        {
            YesCommand = new Command(() => answer(true));
            NoCommand = new Command(() => answer(false));
        }

        public ICommand YesCommand { get; }
        public ICommand NoCommand { get; }

        public FormattedString DisplayedValue
        {
            get
            {
                var text = new FormattedString();
                if (valueIndex < personalValues.Count)
                    text.Spans.Add(new Span { Text = personalValues[valueIndex].ValueLiteralUs, FontAttributes = FontAttributes.Bold, FontSize = JalralioFonts.LargeLabel.FontSize() });
                return text;
            }
        }

        public FormattedString Vision => VisionMissionValuesViewModel.Headed(AppResources.VisionTitle, BusinessPlan?.Vision?.SelectedVision);

        public FormattedString Mission => VisionMissionValuesViewModel.Headed(AppResources.ActivityMissionTitle, BusinessPlan?.Mission?.CompanyMission);

        public override async Task<bool> IsComplete()
        {
            return BusinessPlan.IsSharedValuesComplete();
        }

        /// <summary>
        /// The stored company values become the starting selection in company rank order, so a
        /// finished section opens on its overview.
        /// </summary>
        public override async Task InitAsync()
        {
            personalValues = BusinessPlan.Values.OrderBy(v => v.PersonalRank).ToList();
            SelectedItems = BusinessPlan.SharedValues.OrderBy(v => v.CompanyRank)
                                        .Select((v, i) => new SelectableItem(v.ValueCode, v.ValueLiteralUs) { IsSelected = true, SelectedIndex = i + 1 })
                                        .ToList();
            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            var title = new FormattedString();
            switch (CurrentIndex)
            {
                case 0:
                    LocalizationSpans.Add(title.Spans, AppResources.SharedValuesMessage);
                    Title = title;
                    // The yes and no buttons move on; the last answer goes to the next step.
                    IsNextButtonVisible = false;
                    IsBackButtonVisible = IsBackButtonEnabled = false;
                    valueIndex = 0;
                    OnPropertyChanged(nameof(DisplayedValue));
                    OnPropertyChanged(nameof(Vision));
                    OnPropertyChanged(nameof(Mission));
                    break;
                case 1:
                    LocalizationSpans.Add(title.Spans, JalralioUtils.replaceCompanyName(AppResources.SharedValuesMoreImportant, BusinessPlan?.CompanyInfo?.Name));
                    Title = title;
                    IsNextButtonVisible = false;
                    IsBackButtonVisible = IsBackButtonEnabled = true;
                    matrix = new ComparisonMatrix(SelectedItems);
                    tryQuickSort();
                    DataHasChanged = true;
                    break;
                case 2:
                    title.Spans.Add(new Span { Text = AppResources.TextOverview, FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.JalralioGreenSummaryLabel, FontSize = JalralioFonts.LargeLabel.FontSize(), FontFamily = JalralioFonts.LargeLabel.FontFamily() });
                    Title = title;
                    IsNextButtonVisible = true;
                    SortedItems = SelectedItems.OrderBy(i => i.SelectedIndex).Select(i => (IDraggableListItem)i).ToList();
                    OnPropertyChanged(nameof(SortedItems));
                    break;
            }
        }

        public override async Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 0:
                    if (SelectedItems.Count == 0)
                    {
                        // Nothing shared: the questions start over after the message.
                        valueIndex = 0;
                        OnPropertyChanged(nameof(DisplayedValue));
                        return (false, AppResources.SharedValuesSelectOne);
                    }
                    if (SelectedItems.Count == 1)
                    {
                        // A single value has nothing to be ranked against: moving the index onto
                        // the ranking step makes the page go on from there to the overview.
                        SelectedItems[0].SelectedIndex = 1;
                        CurrentIndex = 1;
                    }
                    break;
                case 2:
                    // Company rank is 1-based from the final list order; values left out are no
                    // longer company values.
                    var codes = SortedItems.Cast<SelectableItem>().Select(i => i.Code).ToList();
                    foreach (var value in BusinessPlan.Values)
                    {
                        int index = codes.IndexOf(value.ValueCode);
                        value.SelectedAsCompanyValue = index != -1;
                        value.CompanyRank = index != -1 ? index + 1 : -1;
                    }
                    SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.ValuesAnalysis, true);
                    break;
            }
            return (true, string.Empty);
        }

        /// <summary>
        /// Records the answer for the value shown and shows the next one; after the last one the
        /// page is asked to go on to the ranking. A first answer starts a fresh selection.
        /// </summary>
        private void answer(bool shared)
        {
            if (valueIndex >= personalValues.Count)
                return;

            if (valueIndex == 0)
                SelectedItems = new List<SelectableItem>();

            var value = personalValues[valueIndex];
            if (shared)
                SelectedItems.Add(new SelectableItem(value.ValueCode, value.ValueLiteralUs) { IsSelected = true });

            valueIndex++;
            OnPropertyChanged(nameof(DisplayedValue));
            if (valueIndex == personalValues.Count)
                CallNextView(this, EventArgs.Empty);
        }
    }
}
