/*
 * Walks the user through a vision in five steps selected by CurrentIndex. LoadCurrentQuestion sets
 * Title, EditorText and CanEdit for the current step, and SaveCurrentQuestion copies EditorText
 * back into that step's answer, returning false with a message to keep the user on the step. The
 * three answers and the pick exist only in this view model, and step 4 alone writes the plan,
 * records a completed activity and queues the section for upload. InitAsync seeds the overview
 * from the stored vision before the first load.
 */
using EvteVan.Helpers;
using EvteVan.Localization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Jalralio.Common;
using Jalralio.Common.enums;

namespace EvteVan.ViewModels
{
    /// <summary>
    /// Five steps: what the business stands for (0), how it improves its customers' lives (1) and
    /// its impact on the world (2), each typed in the shared editor; picking one of the three
    /// answers as the vision (3); and the chosen vision, editable with a long press (4), which is
    /// stored.
    /// </summary>
    public class VisionViewModel : SwappableContentViewModel
    {
        /// <summary>
        /// One editor serves steps 0, 1, 2 and 4: LoadCurrentQuestion fills it from the step's
        /// value and SaveCurrentQuestion copies it back.
        /// </summary>
        private string editorText = string.Empty;
        public string EditorText
        {
            get => editorText;
            set => RaiseAndUpdate(ref editorText, value);
        }

        private bool canEdit = true;
        public bool CanEdit
        {
            get => canEdit;
            set => RaiseAndUpdate(ref canEdit, value);
        }

        /// <summary>
        /// Answers are kept only here; they start empty and are filled from the editor text on
        /// save.
        /// </summary>
        private string standFor = string.Empty;
        public string StandFor
        {
            get => standFor;
            set => RaiseAndUpdate(ref standFor, value);
        }

        private string improveCustomerLives = string.Empty;
        public string ImproveCustomerLives
        {
            get => improveCustomerLives;
            set => RaiseAndUpdate(ref improveCustomerLives, value);
        }

        private string worldImpact = string.Empty;
        public string WorldImpact
        {
            get => worldImpact;
            set => RaiseAndUpdate(ref worldImpact, value);
        }

        // Selecting one answer clears the other two, so at most one is the vision.
        private bool standForSelected;
        public bool StandForSelected
        {
            get => standForSelected;
            set
            {
                RaiseAndUpdate(ref standForSelected, value);
                // Only true clears the others, and RaiseAndUpdate skips unchanged values, so the
                // false writes end the chain instead of bouncing between setters.
                if (value)
                {
                    ImproveLivesSelected = false;
                    WorldImpactSelected = false;
                }
            }
        }

        private bool improveLivesSelected;
        public bool ImproveLivesSelected
        {
            get => improveLivesSelected;
            set
            {
                RaiseAndUpdate(ref improveLivesSelected, value);
                if (value)
                {
                    StandForSelected = false;
                    WorldImpactSelected = false;
                }
            }
        }

        private bool worldImpactSelected;
        public bool WorldImpactSelected
        {
            get => worldImpactSelected;
            set
            {
                RaiseAndUpdate(ref worldImpactSelected, value);
                if (value)
                {
                    StandForSelected = false;
                    ImproveLivesSelected = false;
                }
            }
        }

        /// <summary>
        /// The vision shown on the overview: the stored one until step 3 picks another.
        /// </summary>
        private string selectedVision;

        public override async Task<bool> IsComplete()
        {
            // Read from the stored plan, not from the answers held here.
            return BusinessPlan.IsVisionComplete();
        }

        public override async Task InitAsync()
        {
            // Read before LoadCurrentQuestion so step 4 finds a value, which requires BusinessPlan
            // and its Vision to be loaded already.
            selectedVision = BusinessPlan.Vision.SelectedVision;

            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            base.LoadCurrentQuestion();
            // The company name fills each step's question text; it is read null-safely here.
            var companyName = BusinessPlan?.CompanyInfo?.Name;
            // Back is offered between the first step and the overview.
            IsBackButtonVisible = IsBackButtonEnabled = CurrentIndex > 0 && CurrentIndex < MaxIndex;
            switch (CurrentIndex)
            {
                case 0:
                    Title = JalralioUtils.replaceCompanyName(AppResources.VisionStandForQuestion, companyName);
                    EditorText = StandFor;
                    CanEdit = true;
                    break;
                case 1:
                    Title = JalralioUtils.replaceCompanyName(AppResources.VisionImproveLivesQuestion, companyName);
                    EditorText = ImproveCustomerLives;
                    CanEdit = true;
                    break;
                case 2:
                    Title = JalralioUtils.replaceCompanyName(AppResources.VisionWorldImpactQuestion, companyName);
                    EditorText = WorldImpact;
                    CanEdit = true;
                    break;
                case 3:
                    // EditorText and CanEdit stay as the previous step set them, because this step
                    // is answered through the three selection flags.
                    Title = JalralioUtils.replaceCompanyName(AppResources.VisionSelectQuestion, companyName);
                    break;
                case 4:
                    var title = new FormattedString();
                    title.Spans.Add(new Span { Text = AppResources.MissionYourVision, FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.JalralioGreen });
                    Title = title;
                    // Null becomes empty so the editor is never handed null.
                    EditorText = selectedVision ?? string.Empty;
                    // Read-only until a long press switches editing on.
                    CanEdit = false;
                    break;
            }
        }

        /// <summary>
        /// Returns (true, empty) to let the step advance, or (false, message) to hold it and show
        /// that message.
        /// </summary>
        public override async Task<(bool, string)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 0:
                    // The text is copied before the check, so rejected text stays stored and
                    // reappears the next time the step loads; whitespace-only text such as "   "
                    // is refused.
                    StandFor = EditorText;
                    if (string.IsNullOrWhiteSpace(StandFor))
                        return (false, JalralioUtils.replaceCompanyName(AppResources.TextEnterWhatYourBusinessStandsFor, BusinessPlan?.CompanyInfo?.Name));
                    break;
                case 1:
                    ImproveCustomerLives = EditorText;
                    if (string.IsNullOrWhiteSpace(ImproveCustomerLives))
                        return (false, AppResources.VisionEnterAnswer);
                    break;
                case 2:
                    WorldImpact = EditorText;
                    if (string.IsNullOrWhiteSpace(WorldImpact))
                        return (false, AppResources.VisionEnterAnswer);
                    break;
                case 3:
                    // The pick is copied when step 3 is saved, so a later edit of an answer does
                    // not change a vision already picked.
                    if (StandForSelected)
                        selectedVision = StandFor;
                    else if (ImproveLivesSelected)
                        selectedVision = ImproveCustomerLives;
                    else if (WorldImpactSelected)
                        selectedVision = WorldImpact;
                    else
                        return (false, AppResources.VisionSelectOne);
                    break;
                case 4:
                    if (string.IsNullOrWhiteSpace(EditorText))
                        return (false, AppResources.VisionEnterAnswer);
                    // Stored, recorded and queued only when it differs from the saved vision, so
                    // stepping through unchanged causes no upload.
                    if (EditorText != BusinessPlan.Vision.SelectedVision)
                    {
                        // For example, a stored "Grow" with editor text "Grow" leaves the plan and
                        // queue untouched, while "Grow fast" is stored and the section queued.
                        BusinessPlan.Vision.SelectedVision = EditorText;
                        // A completed activity is written only the first time, so later edits of
                        // the vision add no more records.
                        if (!await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.Vision))
                        {
                            await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.Vision) { Event = "completed" });
                        }
                        // Queued in SecureStorageService, from which SyncOffline uploads the
                        // waiting sections.
                        SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.Vision, true);
                    }
                    break;
            }
            return (true, string.Empty);
        }
    }
}
