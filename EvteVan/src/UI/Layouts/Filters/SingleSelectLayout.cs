/*
 * Shows a single-choice list of filter options, with a loading spinner and an empty-options
 * message stacked in the same layout and toggled by IsLoading and ShowEmptyOptionsMessage. Options
 * come from the Options property or, when ApiUrl is set, from the option-types API on
 * RefreshField. The chosen item is tracked in two places: as IsSelected flags on the view model's
 * items and as the question layout's SelectedItem. GetFieldValue reads only the SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvteVan.ViewModels.Filters;
using EvteVan.Localization;
using Xamarin.Forms;
using Jalralio.Azure.Api;

namespace EvteVan.UI.Layouts.Filters
{
    public class SingleSelectLayout : BaseFieldLayout
	{
		SingleSelectFieldViewModel viewModel;
        SingleSelectQuestionLayout singleSelectQuestionLayout;

        DataTemplate dataTemplate;
		ActivityIndicator loadingSpinner;
		Label emptyOptionsMessage;

		string defaultFieldValue;

		bool isLoading;

		public SingleSelectLayout (Color color)
		{
			viewModel = new SingleSelectFieldViewModel {
                ItemsInList = new List<SelectableItem>()
			};
			BindingContext = viewModel;
			Color = color;

            SingleSelectQuestionLayout = new SingleSelectQuestionLayout(Color);
            SingleSelectQuestionLayout.SelectableList.SetBinding(ListView.ItemsSourceProperty, "ItemsInList", BindingMode.TwoWay);
            SingleSelectQuestionLayout.SelectableList.HeightRequest = App.ScreenHeight * 0.2;
            SingleSelectQuestionLayout.SelectedItemChanged += SingleSelectLayout_SelectedItemChanged;
            SingleSelectQuestionLayout.IsVisible = !isLoading;

			loadingSpinner = new ActivityIndicator
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Color = Color,
				IsRunning = IsLoading,
				IsVisible = IsLoading
			};

			emptyOptionsMessage = new Label
			{
				Text = AppResources.EmptyOptionsMessage,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				IsVisible = false
			};

            Children.Add(this.SingleSelectQuestionLayout);
			Children.Add (loadingSpinner);
			Children.Add (emptyOptionsMessage);
        }

        public SingleSelectQuestionLayout SingleSelectQuestionLayout
        {
            get {
                return singleSelectQuestionLayout;
            }
            set {
                singleSelectQuestionLayout = value;
            }
        }

        void SingleSelectLayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            viewModel.UpdateItemInList(e.SelectedItem);
			// The view model updates the tapped item first. If that left the item unselected, the
			// question layout's selection is cleared; otherwise it points at that item so
			// GetFieldValue sees it.
			if (e != null && e.SelectedItem != null && !e.SelectedItem.IsSelected)
                this.SingleSelectQuestionLayout.SelectedItem = null;
            else
                this.SingleSelectQuestionLayout.SelectedItem = e.SelectedItem;
        }

        public override string GetFieldValue(bool asCode = false)
        {
            // Returns null rather than an empty string when nothing is selected; asCode picks the
            // item's Code over its DisplayValue.
            if (asCode)
                return this.SingleSelectQuestionLayout.SelectedItem?.Code;
            return this.SingleSelectQuestionLayout.SelectedItem?.DisplayValue;
        }


		public override void SetFieldValue(string value)
		{
			if (string.IsNullOrEmpty (value))
				value = DefaultFieldValue ?? string.Empty;
			// A copy holding the same item objects is taken before the flags change and is
			// assigned back as ItemsInList afterwards, so the view model receives a different list
			// instance.
			var items = viewModel.ItemsInList.ToList ();
			bool hasSelection = false;
            foreach (SelectableItem item in viewModel.ItemsInList) {
				if (!string.IsNullOrEmpty (item.Code)) {
					// Matching is by substring, so more than one item can be flagged. With value
					// "12" and codes "1" and "12", both are selected, and SelectedItem ends on
					// whichever comes last.
					if (value?.IndexOf (item.Code) != -1) {
						item.IsSelected = true;
						
						hasSelection = true;
                        this.SingleSelectQuestionLayout.SelectedItem = item;
                        continue;
					}
				}
				item.IsSelected = false;
			}

			// When no code matched, including an empty value with no default, the question
			// layout's selection is cleared too.
			if (!hasSelection)
                singleSelectQuestionLayout.SelectedItem = null;
			
			viewModel.ItemsInList = items;
			viewModel.CommitField ();
		}

		public List<SelectableItem> Options
		{
			get {
				return viewModel.ItemsInList;
			}

			set {
				viewModel.ItemsInList = value;
                // Rows are budgeted smaller than in the multi-select list: on a 1000-unit-tall
                // screen, 4 options request 4 × 51 + 44 = 248.
                this.SingleSelectQuestionLayout.SelectableList.HeightRequest = (value.Count * App.ScreenHeight * 0.051) + (App.ScreenHeight * 0.044);
			}
		}

		public bool IsLoading
		{
			get {
				return isLoading;
			}

			set {
				emptyOptionsMessage.IsVisible = false;
                this.SingleSelectQuestionLayout.IsVisible = !value;
				loadingSpinner.IsRunning = value;
				loadingSpinner.IsVisible = value;
				isLoading = value;
			}
		}

		public string DefaultFieldValue
		{
			get { return defaultFieldValue; }
			set { defaultFieldValue = value; }
		}

		public async void GetOptionsFromApi ()
		{
			IsLoading = true;
			List<OptionTypes> items = await JalralioOptionTypes.GetOptionTypesAsync (ApiUrl);
			// The selected code is read before Options is replaced and is reapplied afterwards, so
			// the choice survives a reload. When nothing was selected the code is null, and
			// SetFieldValue uses DefaultFieldValue instead.
			string defaultFieldValue = GetFieldValue (true);
			if (items != null && items.Count > 0) {
				Options = new List<SelectableItem> (items.Select (item => new SelectableItem (item.OptionTypeId, item.Label)));
				SetFieldValue (defaultFieldValue);
				IsLoading = false;
			} else {
				ShowEmptyOptionsMessage ();
			}
		}

		string apiUrl;
		public string ApiUrl
		{
			get { return apiUrl; }
			set { apiUrl = value; }
		}

		private void ShowEmptyOptionsMessage ()
		{
			IsLoading = false;
            singleSelectQuestionLayout.IsVisible = false;
			emptyOptionsMessage.IsVisible = true;
			// Setting the list directly bypasses the Options setter, so no height is computed from
			// a null list.
			viewModel.ItemsInList = null;
			CommitField ();
		}

		public override void RollBackField()
        {
            viewModel.RollBackField();
        }
			
		public override void CommitField()
        {
            viewModel.CommitField();
        }

		public override void RefreshField ()
		{
			// GetOptionsFromApi runs without being awaited, so RefreshField returns before the
			// options arrive. Without an ApiUrl, existing options stay unless there are none.
			if (!string.IsNullOrEmpty (ApiUrl))
				GetOptionsFromApi ();
			else if (Options == null || Options.Count <= 0)
				ShowEmptyOptionsMessage ();
		}
	}
}
