/*
 * Backs the add/edit finance form. A parent list view model supplies the finance type and the item
 * names to pick from. The chosen item, frequency segment and price are kept in backing fields and
 * copied into a FinanceModel that is created on first read, and saving hands that model back to
 * the parent. SetParentViewModel must run before a model is assigned, because the Model setter
 * looks up the item index in the name list that call fills. Question and title texts switch on the
 * finance type, and PriceHasFrequency decides whether a frequency is asked for and kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalralio.Common;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.Models;
using EvteVan.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;

namespace EvteVan
{
	public class AddFinanceViewModel : BaseViewModel
    {
        FinanceModel financeModel;
        BaseFinanceListViewModel parentViewModel;

        /// <summary>
        /// Pairs of item code (Key) and display name (Value); SelectedItemName holds an index into
        /// this list.
        /// </summary>
        List<KeyValuePair<string, string>> itemNames = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// -1 means no item chosen yet, and Save stops while it stays -1.
        /// </summary>
        int selectedItemName = -1;
        /// <summary>
        /// Index into frecuencyOptions, -1 until chosen; it is required only when PriceHasFrequency
        /// is true.
        /// </summary>
        int selectedSegment = -1;
        string price = string.Empty;

        /// <summary>
        /// Array order fixes the segment indices: 0 Day, 1 Week, 2 Month, 3 Year. Because the field
        /// is static, the localized texts are read once, when the type is first used.
        /// </summary>
        static readonly KeyValuePair<FinanceFrequency, string>[] frecuencyOptions = new KeyValuePair<FinanceFrequency, string>[] {
			new KeyValuePair<FinanceFrequency, string>(FinanceFrequency.Day, AppResources.TextDay),
			new KeyValuePair<FinanceFrequency, string>(FinanceFrequency.Week, AppResources.TextWeek),
			new KeyValuePair<FinanceFrequency, string>(FinanceFrequency.Month, AppResources.TextMonth),
			new KeyValuePair<FinanceFrequency, string>(FinanceFrequency.Year, AppResources.TextYear)
		};

		public AddFinanceViewModel ()
		{
			SaveCommand = new Command (Save);
			CancelCommand = new Command (Close);
		}

		public FinanceType TypeOfFinance { get; private set;}

		public FinanceModel Model {
			get {
				// Created on first read, so bindings and setters never see a null model.
				return this.financeModel ?? (this.financeModel = new FinanceModel ());
			}

			set {
				this.financeModel = value;
				// Backing fields are written directly rather than through the SelectedItemName and
				// SelectedSegment setters, so the incoming model's name, code and frequency are
				// not overwritten; change notifications are raised by hand below. A code missing
				// from itemNames gives -1, and so does a frequency not in frecuencyOptions, such
				// as Fixed.
				this.selectedItemName = itemNames.FindIndex (i => this.financeModel.Code == i.Key);
				this.price = this.financeModel.DollarValue.ToString ();
				this.selectedSegment = frecuencyOptions.IndexOf (j => j.Key == this.financeModel.FrequencyOfFinance);

				this.OnPropertyChanged("Price");
				this.OnPropertyChanged("SelectedItemName");
				this.OnPropertyChanged("SelectedSegment");
				this.OnPropertyChanged("SecondQuestionText");
			}
		}

        public List<string> ItemNamesSource
        {
            // Display names only, in the same order as itemNames, so a picker index maps straight
            // back to a code.
            get { return itemNames.Select(i => i.Value).ToList(); }
        }

        public int SelectedItemName
        {
            get { return selectedItemName; }
            set
            {
                // value must be a valid index into itemNames; the chosen pair then copies both the
                // name and the code into the model.
                this.RaiseAndUpdate(ref selectedItemName, value);
                this.Model.FinanceName = itemNames[value].Value;
                this.Model.Code = itemNames[value].Key;
                // Budget and personal income questions embed the chosen name, so the text has to
                // be read again.
                this.OnPropertyChanged("SecondQuestionText");
            }
        }

		public string[] FrequencyOptions
		{
			get
			{
				return frecuencyOptions.Select(f => f.Value).ToArray();
			}
		}

		public int SelectedSegment
		{
			get { return selectedSegment; }
			set
			{
                this.RaiseAndUpdate(ref selectedSegment, value);
				// Same mapping as SegmentControlSelectionChanged; for example, index 2 stores
				// Month.
				this.Model.FrequencyOfFinance = frecuencyOptions[value].Key;
			}
		}

        public string Price
        {
            get
            {
                return price;
            }
            set
            {
                // Only the text is kept here; SaveModel parses it into DollarValue.
                this.RaiseAndUpdate(ref price, value);
            }
        }

        public string PageTitle
        {
            get
            {
                // Each personal and business pair shares one text, with "[item]" replaced by the
                // current name, or by nothing when the name is null.
                switch (TypeOfFinance)
                {
                    case FinanceType.PersonalAssets:
                    case FinanceType.BusinessAssets:
                        return AppResources.PersonalAssetsWhatItemWorst.Replace("[item]", Model.FinanceName ?? "");
                    case FinanceType.PersonalDebts:
                    case FinanceType.BusinessDebts:
                        return AppResources.PersonalDebtsHowMuchDoYouOwe.Replace("[item]", Model.FinanceName ?? "");
                    case FinanceType.PersonalIncome:
                    case FinanceType.BusinessIncome:
                        return AppResources.PersonalBudgetPersonalIncomesHowMuch.Replace("[item]", Model.FinanceName ?? "");
                    case FinanceType.PersonalBudget:
                    case FinanceType.BusinessBudget:
                        return AppResources.PersonalBudgetPersonalCostsHowMuch.Replace("[item]", Model.FinanceName ?? "");
                    default:
                        return AppResources.PersonalBudgetPersonalCostsHowMuch.Replace("[item]", Model.FinanceName ?? "");
                }
            }
        }

        public string FirstQuestionText
        {
            get
            {
                switch (TypeOfFinance)
                {
                    case FinanceType.PersonalBudget:
                    case FinanceType.BusinessBudget:
                        return AppResources.PersonalBudgetWhatIsTheCostQuestion;
                    case FinanceType.PersonalIncome:
                    case FinanceType.BusinessIncome:
                        return AppResources.PersonalBudgetWhatIsTheIncomeQuestion;
                    case FinanceType.PersonalAssets:
                    case FinanceType.BusinessAssets:
                        return AppResources.PersonalBudgetWhatIsTheAssetQuestion;
                    case FinanceType.PersonalDebts:
                    case FinanceType.BusinessDebts:
                        return AppResources.PersonalBudgetWhatIsTheDebtQuestion;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Falls back to a localized placeholder when the name is null or empty.
        /// </summary>
        string ChosenItem => string.IsNullOrEmpty(Model.FinanceName) ? AppResources.FinanceItemNotChosen : Model.FinanceName;

        public string SecondQuestionText
        {
            get
            {
                switch (TypeOfFinance)
                {
                    case FinanceType.PersonalBudget:
                    case FinanceType.BusinessBudget:
                        // The chosen name takes the place of "[item]"; before one is chosen, "it" does.
                        return AppResources.PersonalBudgetPersonalCostsHowMuch.Replace("[item]", ChosenItem);
                    case FinanceType.PersonalIncome:
                        return AppResources.PersonalBudgetPersonalIncomesHowMuch.Replace("[item]", ChosenItem);
                    case FinanceType.BusinessIncome:
                        // Business income asks about the company, so the company name is filled in
                        // instead of the item.
                        return AppResources.BusinessFinanceBusinessIncomesHowMuch.replaceCompanyName(App.ViewModel.CompanyName);
                    case FinanceType.PersonalAssets:
                    case FinanceType.BusinessAssets:
                        return AppResources.PersonalBudgetPersonalAssetsHowMuch;
                    case FinanceType.PersonalDebts:
                    case FinanceType.BusinessDebts:
                        return AppResources.PersonalBudgetPersonalDebtsHowMuch;
                    default:
                        return string.Empty;
                }
            }
        }

		public void SetModel (FinanceModel model)
		{
			this.Model = model;
			this.SelectedSegment = (int)model.FrequencyOfFinance;
			// Price is shown formatted with Currencies.CurrencyFormat(), and SaveModel parses it
			// back with double.Parse.
			this.Price = model.DollarValue.ToString(Currencies.CurrencyFormat());
		}

		public void SetParentViewModel (BaseFinanceListViewModel vm)
		{
			this.TypeOfFinance = vm.FinanceType;
            // The list is replaced as a whole for the new finance type, so an index chosen against
            // the old list no longer lines up.
            this.itemNames = BaseFinanceUtils.GetAllNames(vm.FinanceType, true).ToList();
			this.parentViewModel = vm;
			this.OnPropertyChanged ("ItemNamesSource");
            // PriceHasFrequency depends on TypeOfFinance, which has just changed.
            this.OnPropertyChanged("PriceHasFrequency");
		}

		public void SaveModel ()
		{
			this.Model.TypeOfFinance = TypeOfFinance;
			// Falls back to -1 when the app view model, the profile or the company id is missing.
			this.Model.OwnerId = App.ViewModel?.UserProfile?.CompanyId ?? -1;

			try
			{
				// Parsing uses the current culture. Text that fails to parse, such as "12a", or a
				// null price stores 0 instead of stopping the save.
				this.Model.DollarValue = double.Parse (Price);
			}
			catch (Exception)
			{
				this.Model.DollarValue = 0;
			}

			// Assets and debts have no frequency, so it is forced to Fixed.
			if (!PriceHasFrequency)
				this.Model.FrequencyOfFinance = FinanceFrequency.Fixed;

			// The model fields above are already set when this throws, so a missing parent leaves
			// the model changed but not handed back.
			if (parentViewModel == null)
				throw new Exception ("Parent ViewModel was null in AddFinanceViewModel");
			
			this.parentViewModel.AddOrUpdateFinance (Model);
		}

		public void RefreshTitle ()
		{
			// Names are matched without regard to case: "Rent" finds an existing "rent" entry in
			// the parent's list and loads it for editing. With no match, nothing changes.
			string value = this.Model.FinanceName.ToLower();
			FinanceModel model = this.parentViewModel?.Finances?.FirstOrDefault(x => x.FinanceName.ToLower() == value);

            if (model != null)
			{
				this.SetModel(model);
                this.OnPropertyChanged("PageTitle");
			}
		}
        
        public void SegmentControlSelectionChanged(object o, ValueChangedEventArgs e)
		{
			// Only indices 0 to 3 set a frequency; any other value, such as -1, leaves the model's
			// frequency as it was.
			if (o == null)
				return;
			
			switch (SelectedSegment) {
			case 0:
				this.Model.FrequencyOfFinance = FinanceFrequency.Day;
				break;
			case 1:
				this.Model.FrequencyOfFinance = FinanceFrequency.Week;
				break;
			case 2:
				this.Model.FrequencyOfFinance = FinanceFrequency.Month;
				break;
			case 3:
				this.Model.FrequencyOfFinance = FinanceFrequency.Year;
				break;
			}
		}

		#region commands

		public System.Windows.Input.ICommand SaveCommand {
			get;
			set;
		}
        
		/// <summary>
		/// Proceeds only with an item chosen, a non-empty price, and a segment when
		/// PriceHasFrequency is true; for example, a debt with an item and price "500" passes with
		/// no segment. SaveModel runs before the popup is closed.
		/// </summary>
		async void Save ()
		{
            //User need to enter all data
            if ((this.PriceHasFrequency && this.selectedSegment == -1) || this.selectedItemName == -1 || string.IsNullOrEmpty(this.price))
            {
                await Dialogs.AlertAsync(AppResources.MessageInvalidFinanceForm, "Error", "Ok", null);
                return;
            }

            SaveModel();
            Close();
		}

		public System.Windows.Input.ICommand CancelCommand {
			get;
			set;
		}

		async void Close()
		{
            // Pops the top popup page with animation.
            await PopupNavigation.PopAsync(true);
		}

		#endregion

		#region Title Variables
		public string TextPer
		{
			get
			{
				return AppResources.TextPer;
			}
		}

		public string TextSave
		{
			get
			{
				return AppResources.ActionSave;
			}
		}
		#endregion

        #region Display mode
        /// <summary>
        /// False only for the four asset and debt types; income types, budget types and any other
        /// value count as having a frequency.
        /// </summary>
        public bool PriceHasFrequency 
        {
			get {
                return this.TypeOfFinance != FinanceType.PersonalAssets && this.TypeOfFinance != FinanceType.PersonalDebts
                    && this.TypeOfFinance != FinanceType.BusinessAssets && this.TypeOfFinance != FinanceType.BusinessDebts;
			}
        }
        #endregion
    }
}
