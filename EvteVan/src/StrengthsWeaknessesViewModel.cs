/*
 * Runs a two-step strengths and weaknesses screen over the business plan's key activities. At step
 * 0 the activities are shown one at a time, and each yes or no answer records whether that
 * activity is a development area. The last answer moves on to the next view. At step 1 the answers
 * are split into core competency and development area lists, shown through two tabs whose colours
 * follow a single flag. Saving at step 1 copies the answers back onto the plan's activities by
 * name, stores a completed entry once and queues the section for upload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Layouts.ViewCells;
using Xamarin.Forms;

namespace EvteVan
{
    public class StrengthsWeaknessesViewModel : SwappableContentViewModel
    {
        private bool buttonLock;
        private string indexIndicatorTitle;
        /// <summary>
        /// Maps each activity name to its development-area flag: true after a No answer, false
        /// after a Yes.
        /// </summary>
        Dictionary<string, bool> keyActivities = new Dictionary<string, bool>();
        /// <summary>
        /// One-based position of the activity being asked at step 0, ranging from 1 to the number
        /// of entries.
        /// </summary>
        private int rankingCount = 1;
        Span displayedSpan = new Span();
        FormattedString displayedValue = new FormattedString();
        /// <summary>
        /// True while the core competencies tab is selected; every colour property below is derived
        /// from it.
        /// </summary>
        private bool coreCompetenciesDisplayed = true;
        private List<string> displayedValues = new List<string>();
        List<string> coreCompetencies = new List<string>();
        List<string> developmentAreas = new List<string>();

        public StrengthsWeaknessesViewModel()
        {
            displayedValue = new FormattedString();
            // The formatted string holds only this one span, so its ToString yields whatever text
            // DisplayedValue last put here.
            displayedSpan = new Span { ForegroundColor = JalralioColors.JalralioGreenLargeLabel, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) };
            displayedValue.Spans.Add(displayedSpan);

            YesCommand = new Command(yesCommand);
            NoCommand = new Command(noCommand);
            CoreCompetenciesCommand = new Command(coreCompetenciesCommand);
            DevelopmentAreasCommand = new Command(developmentAreasCommand);
        }

        public ICommand YesCommand { get; internal set; }
        public ICommand NoCommand { get; internal set; }
        public ICommand CoreCompetenciesCommand { get; internal set; }
        public ICommand DevelopmentAreasCommand { get; internal set; }

        public FormattedString DisplayedValue
        {
            get
            {
                // With no activities there is nothing to index, so an empty formatted string is
                // returned instead of calling ElementAt.
                if (keyActivities.Count == 0)
                {
                    return string.Empty;
                }
                // Takes the entry at zero-based position rankingCount - 1 in the dictionary's
                // enumeration order; answers change only values, never keys, so the count stays
                // fixed during ranking.
                displayedSpan.Text = keyActivities.ElementAt(rankingCount - 1).Key;
                return displayedValue;
            }
        }

        /// <summary>
        /// For example, "2 of 5" while the second of five activities is asked.
        /// </summary>
        public string IndexIndicatorTitle => $"{rankingCount} of {keyActivities.Count}";

        /// <summary>
        /// Selected tab gets a transparent outline, black text and white fill; the other tab gets a
        /// gray outline and gray text on a transparent fill.
        /// </summary>
        public Color CoreCompetenciesOulineColor => coreCompetenciesDisplayed ? Color.Transparent : JalralioColors.AxisGray;
        public Color CoreCompetenciesTextColor => coreCompetenciesDisplayed ? Color.Black : JalralioColors.AxisGray;
        public Color CoreCompetenciesBackgroundColor => coreCompetenciesDisplayed ? Color.White : Color.Transparent;

        public Color DevelopmentAreasOulineColor => coreCompetenciesDisplayed ? JalralioColors.AxisGray : Color.Transparent;
        public Color DevelopmentAreasTextColor => coreCompetenciesDisplayed ? JalralioColors.AxisGray : Color.Black;
        public Color DevelopmentAreasBackgroundColor => coreCompetenciesDisplayed ? Color.Transparent : Color.White;

        public List<string> DisplayedListValues
        {
            get => displayedValues;
            set => RaiseAndUpdate(ref displayedValues, value);
        }

        /// <summary>
        /// A new template is built on each read.
        /// </summary>
        public DataTemplate DataTemplate => new DataTemplate(typeof(CustomerSimpleListViewCell));

        public override async Task InitAsync()
        {
            foreach (var activity in BusinessPlan.KeyActivities.ToList())
            {
                // A repeated name overwrites the earlier entry, so each name appears once.
                keyActivities[activity.Name] = activity.IsDevelopmentArea;
            }

            LoadCurrentQuestion();
        }

        public override async Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            // Only step 1 writes anything; saving at step 0 just reports success.
            if (CurrentIndex == 1)
            {
                var bpActivities = BusinessPlan.KeyActivities.ToList();
                foreach (var activity in keyActivities)
                {
                    // Matches by name; when nothing matches, bpActivity is null, IndexOf returns
                    // -1 and the activity is skipped. With repeated names in the plan, only the
                    // first match is updated.
                    var bpActivity = bpActivities.FirstOrDefault(a => a.Name == activity.Key);
                    var index = bpActivities.IndexOf(bpActivity);
                    if (index >= 0)
                    {
                        BusinessPlan.KeyActivities[index].IsDevelopmentArea = activity.Value;
                    }
                }
                // The completed event is stored only if none exists yet for this section, so
                // repeated saves add no further records.
                var doesEntryExist = await LocalDbHelper.Instance.DoesActivityTypeExist(Jalralio.Common.enums.BpSection.strengthsandweaknesses);
                if (!doesEntryExist)
                {
                    await LocalDbHelper.Instance.SaveActivityLocally(new Activities(Jalralio.Common.enums.BpSection.strengthsandweaknesses) { Event = "completed" });
                }
                SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.strengthsandweaknesses, true);
            }
            return (true, string.Empty);
        }

        public override void LoadCurrentQuestion()
        {
            switch (CurrentIndex)
            {
                case 0:
                    // Re-entering step 0 restarts ranking at the first activity; earlier answers
                    // stay in keyActivities until they are answered again.
                    rankingCount = 1;
                    Title = AppResources.StrengthsAndWeaknessesRankingTitle;
                    // Hidden because this step is left by answering the last activity.
                    IsNextButtonVisible = false;
                    OnPropertyChanged(nameof(DisplayedValue));
                    OnPropertyChanged(nameof(IndexIndicatorTitle));
                    break;
                case 1:
                    Title = AppResources.StrengthsAndWeaknessesRankingCompleteTitle;
                    IsNextButtonVisible = true;
                    // Fresh lists on every visit, so returning to step 1 doesn't duplicate
                    // entries.
                    coreCompetencies = new List<string>();
                    developmentAreas = new List<string>();

                    foreach (var item in keyActivities)
                    {
                        if (item.Value is true)
                        {
                            developmentAreas.Add(item.Key);
                        }
                        else
                        {
                            coreCompetencies.Add(item.Key);
                        }
                    }
                    // Opens step 1 on the core competencies tab.
                    coreCompetenciesCommand();
                    break;
            }
        }

        public override async Task<bool> IsComplete()
        {
            return await BusinessPlan.IsStrengthsAndWeaknessesComplete();
        }

        void coreCompetenciesCommand()
        {
            coreCompetenciesDisplayed = true;
            DisplayedListValues = coreCompetencies;
            refreshCompleteBindings();
        }

        void developmentAreasCommand()
        {
            coreCompetenciesDisplayed = false;
            DisplayedListValues = developmentAreas;

            refreshCompleteBindings();
        }

        void yesCommand()
        {
            // Ignores a call while another answer is being handled; the flag is cleared at the
            // end.
            if (buttonLock)
            {
                return;
            }
            buttonLock = true;
            // Yes marks the shown activity as a core competency. DisplayedValue.ToString() gives
            // the current name because its single span was just set to it.
            keyActivities[DisplayedValue.ToString()] = false;
            // After the last answer, for example rankingCount 3 of 3, the screen moves on instead
            // of advancing past the end.
            if (rankingCount == keyActivities.Count)
            {
                CallNextView(this, System.EventArgs.Empty);
            }
            else
            {
                rankingCount++;
                OnPropertyChanged(nameof(DisplayedValue));
                OnPropertyChanged(nameof(IndexIndicatorTitle));
            }
            buttonLock = false;
        }

        void noCommand()
        {
            if (buttonLock)
            {
                return;
            }
            buttonLock = true;
            // No marks the shown activity as a development area; otherwise this mirrors
            // yesCommand.
            keyActivities[DisplayedValue.ToString()] = true;
            if (rankingCount == keyActivities.Count)
            {
                CallNextView(this, System.EventArgs.Empty);
            }
            else
            {
                rankingCount++;
                OnPropertyChanged(nameof(DisplayedValue));
                OnPropertyChanged(nameof(IndexIndicatorTitle));
            }
            buttonLock = false;
        }

        void refreshCompleteBindings()
        {
            // The six colour properties are computed from coreCompetenciesDisplayed and have no
            // setters, so the view learns of a tab change only through these notifications.
            OnPropertyChanged(nameof(CoreCompetenciesTextColor));
            OnPropertyChanged(nameof(CoreCompetenciesOulineColor));
            OnPropertyChanged(nameof(CoreCompetenciesBackgroundColor));

            OnPropertyChanged(nameof(DevelopmentAreasTextColor));
            OnPropertyChanged(nameof(DevelopmentAreasOulineColor));
            OnPropertyChanged(nameof(DevelopmentAreasBackgroundColor));
        }
    }
}
