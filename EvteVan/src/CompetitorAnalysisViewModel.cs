/*
 * Runs a three-step competitor comparison wizard and saves its answers into the business plan.
 * Step 0 collects three competitor names. Step 1 asks seven yes/no similarity questions for each
 * competitor in turn. Step 2 shows a grid of check or cross icons whose cells can be toggled.
 * compettitorQuestionCount is the shared cursor through the 21 questions: CurrentCompetitor and
 * CurrentQuestion are derived from it, YesNoCommandHandler records an answer and advances it, and
 * updateTitle builds the next rich-text title with FillSpans. Answers live in three working
 * CompetitorModel objects until SaveCurrentQuestion at step 2 copies them into BusinessPlan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.Pages;

using Xamarin.Forms;

namespace EvteVan
{
	public class CompetitorAnalysisViewModel : SwappableContentViewModel
	{		
        /// <summary>
        /// Checked at the start of YesNoCommandHandler and set for the length of its body, so a Yes
        /// or No arriving while an answer is being handled returns without recording anything.
        /// </summary>
        bool buttonLock = false;
		/// <summary>
		/// Working copies that the name setters, the toggles and the yes/no answers all edit. They
		/// are created from the current user's company id when the view model is built, and
		/// InitAsync replaces them only when the plan already holds exactly three competitors.
		/// </summary>
		private CompetitorModel firstCompetitor = new CompetitorModel(App.ViewModel.UserProfile.CompanyId);
		private CompetitorModel secondCompetitor = new CompetitorModel(App.ViewModel.UserProfile.CompanyId);
		private CompetitorModel thirdCompetitor = new CompetitorModel(App.ViewModel.UserProfile.CompanyId);
		/// <summary>
		/// One-based position across all 21 questions. Values 1–7 belong to the first competitor,
		/// 8–14 to the second and 15–21 to the third, and 22 means every question is answered.
		/// Saving step 0 resets it to 1.
		/// </summary>
		private int compettitorQuestionCount = 1;
		SelectableItem industryCode = new SelectableItem();

		public ResetableObservableCollection<SelectableItem> ItemsInList { get; set; } = new ResetableObservableCollection<SelectableItem>();

		string locationString = string.Empty;

		#region Properties

		/// <summary>
		/// Wires the three commands and shows the Next button. Only checkAllCompetitorsFilledOut
		/// ever enables the button.
		/// </summary>
		public CompetitorAnalysisViewModel()
		{
			IsNextButtonVisible = true;
			this.ToggleCheckCommand = new Command(this.toggleItem);
			YesCommand = new Command(yesCommand);
			NoCommand = new Command(noCommand);
		}
		/// <summary>
		/// Seven attributes are asked per competitor: age, gender, income, education, occupation,
		/// interests and location. CurrentCompetitor and CurrentQuestion split the cursor by this
		/// value.
		/// </summary>
		private static int TotalCompetitorQuestions
		{
			get
			{
				return 7; //number of similarity questions between competitors
			}
		}
		/// <summary>
		/// Seven questions times three competitors gives 21.
		/// </summary>
		private static int TotalQuestions
		{
			get
			{
				return TotalCompetitorQuestions * 3; //number of similarity questions for all three competitors
			}
		}
		public ICommand YesCommand { get; set; }
		public ICommand NoCommand { get; set; }
		public ICommand ToggleCheckCommand { get; private set; }


		/// <summary>
		/// Fills the localized "[from] of [to]" template with the current cursor and a fixed 21,
		/// the same value as TotalQuestions. It is re-raised after every answer, including the last
		/// one, when the cursor has already reached 22.
		/// </summary>
		public string IndexIndicatorTitle
		{
			get
			{
				return AppResources.TextOneOf.Replace("[from]", $"{compettitorQuestionCount}").Replace("[to]", $"21");
			}
		}

		/// <summary>
		/// Each name setter writes straight into its working model, notifies the view, and then
		/// rechecks the three names so Next becomes enabled once all of them are non-blank.
		/// </summary>
		public string CompetitorA
		{
			get { return firstCompetitor.Name; }
			set
			{
				firstCompetitor.Name = value;
				OnPropertyChanged("CompetitorA");
				checkAllCompetitorsFilledOut();
			}
		}
		public string CompetitorB
		{
			get { return secondCompetitor.Name; }
			set
			{
				secondCompetitor.Name = value;
				OnPropertyChanged(nameof(CompetitorB));
				checkAllCompetitorsFilledOut();
			}
		}
		public string CompetitorC
		{
			get { return thirdCompetitor.Name; }
			set
			{
				thirdCompetitor.Name = value;
				OnPropertyChanged(nameof(CompetitorC));
				checkAllCompetitorsFilledOut();
			}
		}
		/// <summary>
		/// Returns black for an unchecked attribute and the brand green for a checked one, so every
		/// grid cell's color follows its boolean.
		/// </summary>
		private static Color CheckedColor(bool condition)
		{
			return condition == false ? Color.Black : Helpers.JalralioColors.JalralioGreen;
		}
		/// <summary>
		/// Returns a cross glyph for false and a check-mark glyph for true. The icon properties
		/// below pair with the color properties above.
		/// </summary>
		private static string CheckedIcon(bool condition)
		{
			return condition == false ? FontAwesomeIcons.CloseX : FontAwesomeIcons.CheckMarkNoBackground;
		}
		/// <summary>
		/// The grid exposes one icon property and one color property for each pair of competitor
		/// (A, B or C) and attribute. The names follow the pattern Competitor{letter}{Attribute}
		/// and the same name plus "Color"; toggleItem builds change notifications from these names,
		/// so renaming one breaks the refresh of that cell.
		/// </summary>
		public string CompetitorAAge
		{
			get { return CheckedIcon(firstCompetitor.SimilarAgeCustomers); }
		}

		public Color CompetitorAAgeColor
		{
			get { return CheckedColor(firstCompetitor.SimilarAgeCustomers); }
		}
		public string CompetitorAGender
		{
			get { return CheckedIcon(firstCompetitor.SimilarGenderCustomers); }
		}

		public Color CompetitorAGenderColor
		{
			get { return CheckedColor(firstCompetitor.SimilarGenderCustomers); }
		}
		public string CompetitorAIncome
		{
			get { return CheckedIcon(firstCompetitor.SimilarCustomIncome); }
		}

		public Color CompetitorAIncomeColor
		{
			get { return CheckedColor(firstCompetitor.SimilarCustomIncome); }
		}
		public string CompetitorAEducation
		{
			get { return CheckedIcon(firstCompetitor.SimilarCustomEducation); }
		}

		public Color CompetitorAEducationColor
		{
			get { return CheckedColor(firstCompetitor.SimilarCustomEducation); }
		}
		public string CompetitorAOccupation
		{
			get { return CheckedIcon(firstCompetitor.SimilarCustomOccupation); }
		}

		public Color CompetitorAOccupationColor
		{
			get { return CheckedColor(firstCompetitor.SimilarCustomOccupation); }
		}
		public string CompetitorAInterests
		{
			get { return CheckedIcon(firstCompetitor.SimilarCustomInterests); }
		}

		public Color CompetitorAInterestsColor
		{
			get { return CheckedColor(firstCompetitor.SimilarCustomInterests); }
		}
		public string CompetitorALocation
		{
			get { return CheckedIcon(firstCompetitor.SimilarCustomerDistance); }
		}

		public Color CompetitorALocationColor
		{
			get { return CheckedColor(firstCompetitor.SimilarCustomerDistance); }
		}

		public string CompetitorBAge
		{
			get { return CheckedIcon(secondCompetitor.SimilarAgeCustomers); }
		}

		public Color CompetitorBAgeColor
		{
			get { return CheckedColor(secondCompetitor.SimilarAgeCustomers); }
		}
		public string CompetitorBGender
		{
			get { return CheckedIcon(secondCompetitor.SimilarGenderCustomers); }
		}

		public Color CompetitorBGenderColor
		{
			get { return CheckedColor(secondCompetitor.SimilarGenderCustomers); }
		}
		public string CompetitorBIncome
		{
			get { return CheckedIcon(secondCompetitor.SimilarCustomIncome); }
		}

		public Color CompetitorBIncomeColor
		{
			get { return CheckedColor(secondCompetitor.SimilarCustomIncome); }
		}
		public string CompetitorBEducation
		{
			get { return CheckedIcon(secondCompetitor.SimilarCustomEducation); }
		}

		public Color CompetitorBEducationColor
		{
			get { return CheckedColor(secondCompetitor.SimilarCustomEducation); }
		}
		public string CompetitorBOccupation
		{
			get { return CheckedIcon(secondCompetitor.SimilarCustomOccupation); }
		}

		public Color CompetitorBOccupationColor
		{
			get { return CheckedColor(secondCompetitor.SimilarCustomOccupation); }
		}
		public string CompetitorBInterests
		{
			get { return CheckedIcon(secondCompetitor.SimilarCustomInterests); }
		}

		public Color CompetitorBInterestsColor
		{
			get { return CheckedColor(secondCompetitor.SimilarCustomInterests); }
		}
		public string CompetitorBLocation
		{
			get { return CheckedIcon(secondCompetitor.SimilarCustomerDistance); }
		}

		public Color CompetitorBLocationColor
		{
			get { return CheckedColor(secondCompetitor.SimilarCustomerDistance); }
		}

		public string CompetitorCAge
		{
			get { return CheckedIcon(thirdCompetitor.SimilarAgeCustomers); }
		}

		public Color CompetitorCAgeColor
		{
			get { return CheckedColor(thirdCompetitor.SimilarAgeCustomers); }
		}
		public string CompetitorCGender
		{
			get { return CheckedIcon(thirdCompetitor.SimilarGenderCustomers); }
		}

		public Color CompetitorCGenderColor
		{
			get { return CheckedColor(thirdCompetitor.SimilarGenderCustomers); }
		}

		public string CompetitorCIncome
		{
			get { return CheckedIcon(thirdCompetitor.SimilarCustomIncome); }
		}

		public Color CompetitorCIncomeColor
		{
			get { return CheckedColor(thirdCompetitor.SimilarCustomIncome); }
		}

		public string CompetitorCEducation
		{
			get { return CheckedIcon(thirdCompetitor.SimilarCustomEducation); }
		}

		public Color CompetitorCEducationColor
		{
			get { return CheckedColor(thirdCompetitor.SimilarCustomEducation); }
		}

		public string CompetitorCOccupation
		{
			get { return CheckedIcon(thirdCompetitor.SimilarCustomOccupation); }
		}

		public Color CompetitorCOccupationColor
		{
			get { return CheckedColor(thirdCompetitor.SimilarCustomOccupation); }
		}
		public string CompetitorCInterests
		{
			get { return CheckedIcon(thirdCompetitor.SimilarCustomInterests); }
		}

		public Color CompetitorCInterestsColor
		{
			get { return CheckedColor(thirdCompetitor.SimilarCustomInterests); }
		}
		public string CompetitorCLocation
		{
			get { return CheckedIcon(thirdCompetitor.SimilarCustomerDistance); }
		}

		public Color CompetitorCLocationColor
		{
			get { return CheckedColor(thirdCompetitor.SimilarCustomerDistance); }
		}

		#endregion

		/// <summary>
		/// Keeps a single selection by value: every item whose DisplayValue differs from newItem is
		/// deselected, while items with the same display value keep their state. newItem is not
		/// selected here. ResetItems then makes the bound list redraw.
		/// </summary>
		public void UpdateItemInList(SelectableItem newItem)
		{
			foreach (var i in ItemsInList)
			{
				if (i.DisplayValue != newItem.DisplayValue)
					i.IsSelected = false;
			}

			ItemsInList.ResetItems();
		}

		/// <summary>
		/// Step 0 checks the names in order A, B, C and returns the error for the first blank one.
		/// Step 1 has no case, so its answers stay only in the working models and the method
		/// reports success. Step 2 writes all three competitors to the plan.
		/// </summary>
		public override async Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
		{
			switch (CurrentIndex)
			{
				case 0:
					if (string.IsNullOrWhiteSpace(CompetitorA))
						return (false, AppResources.CompetitorAnalysisEnterCompetitor1);
					if (string.IsNullOrWhiteSpace(CompetitorB))
						return (false, AppResources.CompetitorAnalysisEnterCompetitor2);
					if (string.IsNullOrWhiteSpace(CompetitorC))
						return (false, AppResources.CompetitorAnalysisEnterCompetitor3);

					// Restarting the cursor means that returning to step 0 and moving forward
					// again begins the questions at the first competitor's age question.
					compettitorQuestionCount = 1;
					break;
				case 2:
					// These locals shadow the fields. Existing plan entries at positions 0–2 are
					// updated in place, and missing positions get new Competitor objects; the
					// this. prefix below reads from the working models.
					var firstCompetitor = ((BusinessPlan.CompetitiveAnalysis.Competitors.Count > 0) ?
							BusinessPlan.CompetitiveAnalysis.Competitors[0] : new Competitor());
					var secondCompetitor = ((BusinessPlan.CompetitiveAnalysis.Competitors.Count > 1) ?
							BusinessPlan.CompetitiveAnalysis.Competitors[1] : new Competitor());
					var thirdCompetitor = ((BusinessPlan.CompetitiveAnalysis.Competitors.Count > 2) ?
							BusinessPlan.CompetitiveAnalysis.Competitors[2] : new Competitor());

					firstCompetitor.Name = this.firstCompetitor.Name;
					firstCompetitor.SellSameTargetAge = this.firstCompetitor.SimilarAgeCustomers;
					firstCompetitor.SellSameTargetGender = this.firstCompetitor.SimilarGenderCustomers;
					firstCompetitor.SellSameTargetIncome = this.firstCompetitor.SimilarCustomIncome;
					firstCompetitor.SellSameTargetEducation = this.firstCompetitor.SimilarCustomEducation;
					firstCompetitor.SellSameTargetOccupation = this.firstCompetitor.SimilarCustomOccupation;
					firstCompetitor.SellSameTargetInterests = this.firstCompetitor.SimilarCustomInterests;
					firstCompetitor.SellSameLocation = this.firstCompetitor.SimilarCustomerDistance;


					secondCompetitor.Name = this.secondCompetitor.Name;
					secondCompetitor.SellSameTargetAge = this.secondCompetitor.SimilarAgeCustomers;
					secondCompetitor.SellSameTargetGender = this.secondCompetitor.SimilarGenderCustomers;
					secondCompetitor.SellSameTargetIncome = this.secondCompetitor.SimilarCustomIncome;
					secondCompetitor.SellSameTargetEducation = this.secondCompetitor.SimilarCustomEducation;
					secondCompetitor.SellSameTargetOccupation = this.secondCompetitor.SimilarCustomOccupation;
					secondCompetitor.SellSameTargetInterests = this.secondCompetitor.SimilarCustomInterests;
					secondCompetitor.SellSameLocation = this.secondCompetitor.SimilarCustomerDistance;

					thirdCompetitor.Name = this.thirdCompetitor.Name;
					thirdCompetitor.SellSameTargetAge = this.thirdCompetitor.SimilarAgeCustomers;
					thirdCompetitor.SellSameTargetGender = this.thirdCompetitor.SimilarGenderCustomers;
					thirdCompetitor.SellSameTargetIncome = this.thirdCompetitor.SimilarCustomIncome;
					thirdCompetitor.SellSameTargetEducation = this.thirdCompetitor.SimilarCustomEducation;
					thirdCompetitor.SellSameTargetOccupation = this.thirdCompetitor.SimilarCustomOccupation;
					thirdCompetitor.SellSameTargetInterests = this.thirdCompetitor.SimilarCustomInterests;
					thirdCompetitor.SellSameLocation = this.thirdCompetitor.SimilarCustomerDistance;

					// The count is re-read after each Add, so new entries fill the missing
					// positions in order. For example, with one saved competitor, entry 0 is
					// updated in place and the second and third are appended.
					if (BusinessPlan.CompetitiveAnalysis.Competitors.Count < 1)
						BusinessPlan.CompetitiveAnalysis.Competitors.Add(firstCompetitor);
					if (BusinessPlan.CompetitiveAnalysis.Competitors.Count < 2)
						BusinessPlan.CompetitiveAnalysis.Competitors.Add(secondCompetitor);
					if (BusinessPlan.CompetitiveAnalysis.Competitors.Count < 3)
						BusinessPlan.CompetitiveAnalysis.Competitors.Add(thirdCompetitor);

					// Marks the competitor-profile section as pending upload after the plan's list
					// has been updated.
					SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.CompetitiveAnalysisCompetitorProfiles, true);
					break;
			}
			return (true, string.Empty);
		}

		/// <summary>
		/// Loads saved competitors only when exactly three exist. With any other count, the fresh
		/// models from construction are kept. It then sets up the title for the current step.
		/// </summary>
		public override async Task InitAsync()
		{
			if (BusinessPlan.CompetitiveAnalysis.Competitors.Count == 3)
			{
				this.firstCompetitor = new CompetitorModel(BusinessPlan.CompetitiveAnalysis.Competitors[0]);
				this.secondCompetitor = new CompetitorModel(BusinessPlan.CompetitiveAnalysis.Competitors[1]);
				this.thirdCompetitor = new CompetitorModel(BusinessPlan.CompetitiveAnalysis.Competitors[2]);
			}

			LoadCurrentQuestion();
		}

		/// <summary>
		/// Sets the title and button state for the step in CurrentIndex. Steps other than 0, 1 and
		/// 2 change nothing.
		/// </summary>
		public override void LoadCurrentQuestion()
		{
			switch (CurrentIndex)
			{
				case 0:
					Title = AppResources.CompetitiveAnalysisMainCompetitorsWhoAre.replaceCompanyName(App.ViewModel.CompanyName);
					break;
				// Next is hidden because the Yes and No commands drive progress through the
				// questions. The cursor is passed straight through as the question number, and it
				// is 1 after step 0 is saved, which gives the first competitor's age question.
				case 1:
					IsNextButtonVisible = false;
					updateTitle(firstCompetitor.Name, compettitorQuestionCount);
					break;
				// Raises change notifications for all 21 icon properties so the summary grid shows
				// the answers collected in step 1.
				case 2:
					Title = AppResources.CompetitiveAnalysisCompetitorsAnalysisWellDone.replaceCompanyName(App.ViewModel.CompanyName);
					IsNextButtonVisible = true;
					OnPropertyChanged("CompetitorAAge");
					OnPropertyChanged("CompetitorBAge");
					OnPropertyChanged("CompetitorCAge");
					OnPropertyChanged("CompetitorAGender");
					OnPropertyChanged("CompetitorBGender");
					OnPropertyChanged("CompetitorCGender");
					OnPropertyChanged("CompetitorAIncome");
					OnPropertyChanged("CompetitorBIncome");
					OnPropertyChanged("CompetitorCIncome");
					OnPropertyChanged("CompetitorAEducation");
					OnPropertyChanged("CompetitorBEducation");
					OnPropertyChanged("CompetitorCEducation");
					OnPropertyChanged("CompetitorAOccupation");
					OnPropertyChanged("CompetitorBOccupation");
					OnPropertyChanged("CompetitorCOccupation");
					OnPropertyChanged("CompetitorAInterests");
					OnPropertyChanged("CompetitorBInterests");
					OnPropertyChanged("CompetitorCInterests");
					OnPropertyChanged("CompetitorALocation");
					OnPropertyChanged("CompetitorBLocation");
					OnPropertyChanged("CompetitorCLocation");
					break;
			}
		}

		/// <summary>
		/// Completion is decided entirely by the business plan's own check.
		/// </summary>
		public override async Task<bool> IsComplete()
		{
			return BusinessPlan.IsCompetitiveAnalysisComplete();
		}
		#region Toggle
		/// <summary>
		/// The command parameter must be one of the grid property names, such as
		/// "CompetitorBIncome". A matching case flips that boolean in the working model. Any other
		/// string flips nothing, but the two notifications are still raised.
		/// </summary>
		private void toggleItem(object s)
		{
			switch (s.ToString())
			{
				case "CompetitorAAge":
					firstCompetitor.SimilarAgeCustomers = !firstCompetitor.SimilarAgeCustomers;
					break;
				case "CompetitorBAge":
					secondCompetitor.SimilarAgeCustomers = !secondCompetitor.SimilarAgeCustomers;
					break;
				case "CompetitorCAge":
					thirdCompetitor.SimilarAgeCustomers = !thirdCompetitor.SimilarAgeCustomers;
					break;

				case "CompetitorAGender":
					firstCompetitor.SimilarGenderCustomers = !firstCompetitor.SimilarGenderCustomers;
					break;
				case "CompetitorBGender":
					secondCompetitor.SimilarGenderCustomers = !secondCompetitor.SimilarGenderCustomers;
					break;
				case "CompetitorCGender":
					thirdCompetitor.SimilarGenderCustomers = !thirdCompetitor.SimilarGenderCustomers;
					break;

				case "CompetitorAIncome":
					firstCompetitor.SimilarCustomIncome = !firstCompetitor.SimilarCustomIncome;
					break;
				case "CompetitorBIncome":
					secondCompetitor.SimilarCustomIncome = !secondCompetitor.SimilarCustomIncome;
					break;
				case "CompetitorCIncome":
					thirdCompetitor.SimilarCustomIncome = !thirdCompetitor.SimilarCustomIncome;
					break;

				case "CompetitorAEducation":
					firstCompetitor.SimilarCustomEducation = !firstCompetitor.SimilarCustomEducation;
					break;
				case "CompetitorBEducation":
					secondCompetitor.SimilarCustomEducation = !secondCompetitor.SimilarCustomEducation;
					break;
				case "CompetitorCEducation":
					thirdCompetitor.SimilarCustomEducation = !thirdCompetitor.SimilarCustomEducation;
					break;

				case "CompetitorAOccupation":
					firstCompetitor.SimilarCustomOccupation = !firstCompetitor.SimilarCustomOccupation;
					break;
				case "CompetitorBOccupation":
					secondCompetitor.SimilarCustomOccupation = !secondCompetitor.SimilarCustomOccupation;
					break;
				case "CompetitorCOccupation":
					thirdCompetitor.SimilarCustomOccupation = !thirdCompetitor.SimilarCustomOccupation;
					break;

				case "CompetitorAInterests":
					firstCompetitor.SimilarCustomInterests = !firstCompetitor.SimilarCustomInterests;
					break;
				case "CompetitorBInterests":
					secondCompetitor.SimilarCustomInterests = !secondCompetitor.SimilarCustomInterests;
					break;
				case "CompetitorCInterests":
					thirdCompetitor.SimilarCustomInterests = !thirdCompetitor.SimilarCustomInterests;
					break;

				case "CompetitorALocation":
					firstCompetitor.SimilarCustomerDistance = !firstCompetitor.SimilarCustomerDistance;
					break;
				case "CompetitorBLocation":
					secondCompetitor.SimilarCustomerDistance = !secondCompetitor.SimilarCustomerDistance;
					break;
				case "CompetitorCLocation":
					thirdCompetitor.SimilarCustomerDistance = !thirdCompetitor.SimilarCustomerDistance;
					break;

			}
			// Raises change notifications for both the icon property and its Color twin, which
			// relies on the naming pattern of the grid properties.
			OnPropertyChanged(s.ToString());
			OnPropertyChanged(s.ToString() + "Color");
		}
		#endregion

		/// <summary>
		/// Only ever enables Next. Clearing a name later does not disable it again, but
		/// SaveCurrentQuestion still rejects blank names at step 0.
		/// </summary>
		private void checkAllCompetitorsFilledOut()
		{
			if (!string.IsNullOrWhiteSpace(CompetitorA) && !string.IsNullOrWhiteSpace(CompetitorB) && !string.IsNullOrWhiteSpace(CompetitorC))
			{
				IsNextButtonEnabled = true;
			}
		}

		/// <summary>
		/// Maps the cursor to a competitor: for example, 7 gives the first, 8 the second, 15 the
		/// third and 22 null. YesNoCommandHandler treats the null result as the end of the
		/// questions.
		/// </summary>
		private CompetitorModel CurrentCompetitor
		{
			get
			{
				if (compettitorQuestionCount <= TotalCompetitorQuestions)
					return firstCompetitor;
				else if (compettitorQuestionCount <= TotalCompetitorQuestions * 2)
					return secondCompetitor;
				else if (compettitorQuestionCount > TotalCompetitorQuestions * 3)
					return null;
				else
					return thirdCompetitor;
			}
		}

		/// <summary>
		/// Maps the cursor to a question number from 1 to 7. The remainder is 0 for multiples of
		/// seven, so that case is turned back into 7: for example, 14 gives 0 and then 7, and 15
		/// gives 1.
		/// </summary>
		private int CurrentQuestion
		{
			get
			{
				int currentQuestion = compettitorQuestionCount % TotalCompetitorQuestions;
				if (currentQuestion == 0) currentQuestion = TotalCompetitorQuestions;
				return currentQuestion;
			}
		}

		/// <summary>
		/// The answer is stored for the position the cursor holds before the increment. The
		/// incremented cursor then picks the next title, or it leads to the next view once it
		/// passes 21; for example, answering question 21 moves the cursor to 22, CurrentCompetitor
		/// becomes null, and CallNextView fires.
		/// </summary>
		void YesNoCommandHandler(bool answer)
		{
			if (buttonLock) return;
			buttonLock = true;
			setCompetitorQuestion(CurrentCompetitor, CurrentQuestion, answer);
			compettitorQuestionCount++;

			if (CurrentCompetitor != null)
				updateTitle(CurrentCompetitor.Name, CurrentQuestion);
			else
				CallNextView(this, EventArgs.Empty);

			OnPropertyChanged("IndexIndicatorTitle");
			buttonLock = false;
		}

		private void yesCommand()
		{
			YesNoCommandHandler(true);
		}

		private void noCommand()
		{
			YesNoCommandHandler(false);
		}

		/// <summary>
		/// A null competitor is ignored. Question numbers 1–7 map to the attributes in the same
		/// order as updateTitle's cases and the grid rows, and any other number changes nothing.
		/// </summary>
		private void setCompetitorQuestion(CompetitorModel competitor, int currentQuestion, bool answer)
		{
			if (competitor == null)
				return;

			switch (currentQuestion)
			{
				case 1:
					competitor.SimilarAgeCustomers = answer;
					break;
				case 2:
					competitor.SimilarGenderCustomers = answer;
					break;
				case 3:
					competitor.SimilarCustomIncome = answer;
					break;
				case 4:
					competitor.SimilarCustomEducation = answer;
					break;
				case 5:
					competitor.SimilarCustomOccupation = answer;
					break;
				case 6:
					competitor.SimilarCustomInterests = answer;
					break;
				case 7:
					competitor.SimilarCustomerDistance = answer;
					break;
			}
		}

		/// <summary>
		/// Starts from one plain span holding the localized question. Each FillSpans call then
		/// splits the spans around one placeholder, and the competitor's name is always inserted
		/// bold and green. A question number outside 1–7 leaves Title unchanged.
		/// </summary>
		private void updateTitle(string competitorName, int currentCompetitorQuestionNumber)
		{
			string question = string.Empty;
			Span[] spans;

			switch (currentCompetitorQuestionNumber)
			{
				case 1:
					question = AppResources.CompetitorAnalysisAgeQuestion;
					spans = new[] { new Span { Text = question } };
					spans = FillSpans(spans, "[comp]", competitorName, FontAttributes.Bold, Helpers.JalralioColors.JalralioGreen);
					// The age bounds come from the customer analysis, so the question compares the
					// competitor against the plan's own target customers.
					spans = FillSpans(spans, "[age1]", BusinessPlan.CustomerAnalysis.LowerAge.ToString(), FontAttributes.None, Color.Black);
					spans = FillSpans(spans, "[age2]", BusinessPlan.CustomerAnalysis.UpperAge.ToString(), FontAttributes.None, Color.Black);
					Title = printTitle(spans);
					break;
				case 2:
					question = AppResources.CompetitorAnalysisGenderQuestion.replaceCompanyName(App.ViewModel.CompanyName);
					spans = new[] { new Span { Text = question } };
					spans = FillSpans(spans, "[comp]", competitorName, FontAttributes.Bold, Helpers.JalralioColors.JalralioGreen);
					Title = printTitle(spans);
					break;
				case 3:
					question = AppResources.CompetitorAnalysisIncomeQuestion;
					spans = new[] { new Span { Text = question } };
					spans = FillSpans(spans, "[comp]", competitorName, FontAttributes.Bold, Helpers.JalralioColors.JalralioGreen);
					// The format "C0" shows each salary bound as currency in the current culture
					// with no decimal places.
					spans = FillSpans(spans, "[income1]", BusinessPlan.CustomerAnalysis.LowerSalary.ToString("C0"), FontAttributes.None, Color.Black);
					spans = FillSpans(spans, "[income2]", BusinessPlan.CustomerAnalysis.UpperSalary.ToString("C0"), FontAttributes.None, Color.Black);
					Title = printTitle(spans);
					break;
				case 4:
					question = AppResources.CompetitorAnalysisEducationQuestion.replaceCompanyName(null);
					spans = new[] { new Span { Text = question } };
					spans = FillSpans(spans, "[comp]", competitorName, FontAttributes.Bold, Helpers.JalralioColors.JalralioGreen);
					Title = printTitle(spans);
					break;
				case 5:
					question = AppResources.CompetitorAnalysisOccupationQuestion.replaceCompanyName(null);
					spans = new[] { new Span { Text = question } };
					spans = FillSpans(spans, "[comp]", competitorName, FontAttributes.Bold, Helpers.JalralioColors.JalralioGreen);
					Title = printTitle(spans);
					break;
				case 6:
					question = AppResources.CompetitorAnalysisInterestsQuestion.replaceCompanyName(null);
					spans = new[] { new Span { Text = question } };
					spans = FillSpans(spans, "[comp]", competitorName, FontAttributes.Bold, Helpers.JalralioColors.JalralioGreen);
					Title = printTitle(spans);
					break;
				case 7:
					question = AppResources.CompetitorAnalysisLocationQuestion;
					spans = new[] { new Span { Text = question } };
					spans = FillSpans(spans, "[comp]", competitorName, FontAttributes.Bold, Helpers.JalralioColors.JalralioGreen);
					// A single travel mode at 50% or more wins, checked in the order walk, short
					// drive, long drive, online. If none reaches 50%, shares are summed from the
					// nearest mode outward and the lowercased phrase for the first mode where the
					// running total reaches 50% is used. For example, with walk 30, short drive
					// 15, long drive 40 and online 15, the running total is 45 after short drive
					// and 85 after long drive, so the longer-drive phrase is chosen.
					if (BusinessPlan.CustomerAnalysis.PercentWalk >= 50.0)
					{
						spans = FillSpans(spans, "[location]", AppResources.CustomerAnalysisLocationWalkingQuestion, FontAttributes.None, Color.Black);
					}
					else if (BusinessPlan.CustomerAnalysis.PercentShortDrive >= 50.0)
					{
						spans = FillSpans(spans, "[location]", AppResources.CustomerAnalysisLocationShortDriveQuestion, FontAttributes.None, Color.Black);
					}
					else if (BusinessPlan.CustomerAnalysis.PercentLongDrive >= 50.0)
					{
						spans = FillSpans(spans, "[location]", AppResources.CustomerAnalysisLocationLongerDriveQuestion, FontAttributes.None, Color.Black);
					}
					else if (BusinessPlan.CustomerAnalysis.PercentOnline >= 50.0)
					{
						spans = FillSpans(spans, "[location]", AppResources.CustomerAnalysisLocationOnlineQuestion, FontAttributes.None, Color.Black);
					}
					//no clear winner, whichever up to 50%
					else if (BusinessPlan.CustomerAnalysis.PercentWalk + BusinessPlan.CustomerAnalysis.PercentShortDrive >= 50.0)
					{
						spans = FillSpans(spans, "[location]", AppResources.CustomerAnalysisLocationShortDriveQuestion.ToLower(), FontAttributes.None, Color.Black);
					}
					else if (BusinessPlan.CustomerAnalysis.PercentWalk + BusinessPlan.CustomerAnalysis.PercentShortDrive + BusinessPlan.CustomerAnalysis.PercentLongDrive >= 50.0)
					{
						spans = FillSpans(spans, "[location]", AppResources.CustomerAnalysisLocationLongerDriveQuestion.ToLower(), FontAttributes.None, Color.Black);
					}
					else
					{
						spans = FillSpans(spans, "[location]", AppResources.CustomerAnalysisLocationOnlineQuestion.ToLower(), FontAttributes.None, Color.Black);
					}
					// This runs after the location phrase is inserted, so a "[company name]"
					// placeholder inside that phrase is replaced as well.
					spans = FillSpans(spans, "[company name]", App.ViewModel.CompanyName, FontAttributes.None, Color.Black);
					Title = printTitle(spans);
					break;
			}
		}

		/// <summary>
		/// Copies the spans into a new FormattedString in array order, so the title's text runs in
		/// the same sequence FillSpans produced.
		/// </summary>
		private static FormattedString printTitle(Span[] spans)
		{
			var title = new FormattedString();
			foreach (var span in spans)
			{
				title.Spans.Add(span);
			}
			return title;
		}

		/// <summary>
		/// Replaces only the first occurrence of search in each span, leaving a later one in the
		/// suffix as plain text. A matched span becomes three spans: prefix, styled replacement and
		/// suffix. The prefix and suffix take default formatting and are added even when empty. For
		/// example, "Is [comp] near?" becomes "Is ", the name in bold green, and " near?". A span
		/// that does not match is passed through unchanged.
		/// </summary>
		public static Span[] FillSpans(Span[] spans, string search, string replacement, FontAttributes attributes, Color foregroundColor)
		{
			var list = new List<Span>();
			foreach (var span in spans)
			{
				int index = span.Text.IndexOf(search);
				if (index < 0)
				{
					list.Add(span);
				}
				else
				{
					var prefix = span.Text.Substring(0, index);
					var suffix = span.Text.Substring(index + search.Length, span.Text.Length - (index + search.Length));
					list.Add(new Span { Text = prefix });
					list.Add(new Span { Text = replacement, FontAttributes = attributes, ForegroundColor = foregroundColor });
					list.Add(new Span { Text = suffix });
				}
			}
			return list.ToArray<Span>();
		}

		/// <summary>
		/// The row labels of the summary grid reuse the customer-analysis titles for the same seven
		/// attributes, in the order the questions are asked.
		/// </summary>
		public string LabelAge
		{
			get { return AppResources.CustomerAnalysisCustomerAgeTitle; }
		}

		public string LabelGender
		{
			get { return AppResources.CustomerAnalysisCustomerGenderTitle; }
		}

		public string LabelIncome
		{
			get { return AppResources.CustomerAnalysisCustomerIncomeTitle; }
		}

		public string LabelEducation
		{
			get { return AppResources.CustomerAnalysisCustomerEducationTitle; }
		}

		public string LabelOccupation
		{
			get { return AppResources.CustomerAnalysisCustomerOccupationTitle; }
		}

		public string LabelInterests
		{
			get { return AppResources.CustomerAnalysisCustomerInterestsTitle; }
		}

		public string LabelLocation
		{
			get { return AppResources.CustomerAnalysisCustomerLocationTitle; }
		}
	}
}
