/*
 * Runs a two-step mission question inside the swappable-content flow, choosing what to show by
 * CurrentIndex. At index 0 the title shows the selected vision as a formatted heading, and the
 * user must enter non-blank mission text. At index 1 the title becomes the statement heading, and
 * saving writes the mission to the business plan and queues the Mission section for upload.
 * InitAsync must copy the stored mission into Mission before the first LoadCurrentQuestion,
 * because the step-1 comparison relies on that starting value.
 */
using EvteVan.Helpers;
using EvteVan.Localization;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Jalralio.Common;

namespace EvteVan.ViewModels
{
    public class MissionViewModel : SwappableContentViewModel
    {
        /// <summary>
        /// Working copy bound to the editor; the business plan only receives it when the step at
        /// index 1 is saved.
        /// </summary>
        private string mission;
        public string Mission
        {
            get
            {
                return mission;
            }
            set
            {
                RaiseAndUpdate(ref mission, value);
            }
        }

        public string Vision
        {
            get
            {
                // Read from the plan on every get; nothing here raises a change notification for
                // Vision.
                return BusinessPlan.Vision.SelectedVision;
            }
        }

        public string PlaceholderText => AppResources.MissionPlaceholder;

        public string SecondTitle
        {
            get
            {
                return JalralioUtils.replaceCompanyName(AppResources.MissionMessageQuestion, BusinessPlan.CompanyInfo.Name);
            }
        }

        public LayoutOptions TitleHorizontalOptions
        {
            get
            {
                // Index 0 keeps the two-line vision heading at the start edge; every other index
                // centers the title.
                if (CurrentIndex == 0)
                    return LayoutOptions.Start;
                else
                    return LayoutOptions.Center;
            }
        }

        public TextAlignment TitleHorizontalTextAlignment
        {
            get
            {
                if (CurrentIndex == 0)
                    return TextAlignment.Start;
                else
                    return TextAlignment.Center;
            }
        }

        public override async Task<bool> IsComplete()
        {
            return BusinessPlan.IsMissionComplete();
        }

        public override async Task InitAsync()
        {
            // Seeding from the saved value means the step-1 comparison only reacts to real edits.
            Mission = BusinessPlan.Mission.CompanyMission;

            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            base.LoadCurrentQuestion();
            switch (CurrentIndex)
            {
                case 0:
                    var title = new FormattedString();
                    title.Spans.Add(new Span { Text = AppResources.MissionYourVision + "\n", FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.JalralioGreen });                    
                    // The null fallback keeps the span text non-null when no vision has been
                    // chosen yet.
                    title.Spans.Add(new Span { Text = BusinessPlan.Vision.SelectedVision ?? "", FontAttributes = FontAttributes.None });
                    Title = title;
                    break;
                case 1:
                    Title = JalralioUtils.replaceCompanyName(AppResources.MissionHereIsStatement, BusinessPlan.CompanyInfo.Name);
                    break;
            }
            // Both getters depend on CurrentIndex, so the view is told to re-read them after each
            // question change; otherwise the alignment would keep the previous step's values.
            OnPropertyChanged("TitleHorizontalTextAlignment");
            OnPropertyChanged("TitleHorizontalOptions");
        }

        public override async Task<(bool, string)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 0:
                    // The null-conditional chain yields a null name instead of throwing when the
                    // plan or its CompanyInfo is missing.
                    if (string.IsNullOrWhiteSpace(Mission))
                        return (false, JalralioUtils.replaceCompanyName(AppResources.TextEnterWhatYourBusinessStandsFor, BusinessPlan?.CompanyInfo?.Name));
                    break;
                case 1:
                    // The mission is stored and queued only when it differs from the saved value,
                    // so stepping through unchanged causes no upload.
                    if (Mission != BusinessPlan.Mission.CompanyMission)
                    {
                        BusinessPlan.Mission.CompanyMission = Mission;
                        SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.Mission, true);
                    }
                    break;
            }
            // Any index that was not rejected above reports success with an empty message.
            return (true, string.Empty);
        }
    }
}
