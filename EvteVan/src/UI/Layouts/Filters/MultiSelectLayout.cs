/*
 * Shows a checkable list of filter options, a spinner while options load and a message when there
 * are none, all stacked in the layout's children and toggled by visibility. Options come from the
 * Options property or, when ApiUrl is set, from the option-types API on RefreshField. Selection
 * lives in each SelectableItem's IsSelected flag in the view model's list. GetFieldValue reads
 * those flags back as a comma-separated string, and SetFieldValue writes them from one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using EvteVan.ViewModels.Filters;
using EvteVan.Localization;
using Jalralio.Azure.Api;

namespace EvteVan.UI.Layouts.Filters
{
	public class MultiSelectLayout : BaseFieldLayout
	{
		MultiSelectFieldViewModel viewModel;

		MultiSelectQuestionLayout multiSelectQuestionLayout;

		DataTemplate dataTemplate;
		ActivityIndicator loadingSpinner;
		Label emptyOptionsMessage;

		string[] defaultFieldValues;

		bool isLoading;

		public MultiSelectLayout (Color color)
		{
			viewModel = new MultiSelectFieldViewModel {
				ItemsInList = new ResetableObservableCollection<SelectableItem>()
			};

			BindingContext = viewModel;
			Color = color;

			multiSelectQuestionLayout = new MultiSelectQuestionLayout(Color);
			multiSelectQuestionLayout.SelectableList.SetBinding(ListView.ItemsSourceProperty, "ItemsInList", BindingMode.TwoWay);
			multiSelectQuestionLayout.SelectableList.HeightRequest = App.ScreenHeight * 0.2;
			multiSelectQuestionLayout.SelectedItemChanged += MultiSelectLayout_SelectedItemChanged;
			multiSelectQuestionLayout.IsVisible = !isLoading;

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

			Children.Add (multiSelectQuestionLayout);
			Children.Add (loadingSpinner);
			Children.Add (emptyOptionsMessage);
		}

		void MultiSelectLayout_SelectedItemChanged (object sender, SelectableItemsEventArgs e)
		{
			viewModel.UpdateItemInList (e.SelectedItem);
		}

		public override string GetFieldValue(bool asCode = false)
		{
			List<String> values = new List<string> ();
			// After the empty-options message sets the list to null, the null check swaps in an
			// empty list, so the value becomes an empty string.
			foreach (SelectableItem item in viewModel.ItemsInList?.ToList () ?? new List<SelectableItem> ()) {
				if (item.IsSelected) {
					values.Add (asCode ? item.Code : item.DisplayValue);
				}
			}

			return string.Join (", ", values.ToArray ());
		}


		public override void SetFieldValue(string value)
		{
			if (string.IsNullOrEmpty (value))
				value = string.Join (", ", DefaultFieldValues ?? new string[]{ });
			foreach (SelectableItem item in viewModel.ItemsInList) {
				if (!string.IsNullOrEmpty (item.Code)) {
					// An item is selected when its Code occurs anywhere in value as a substring:
					// with value "A, B" and codes A, B and C, only C is cleared. Items without a
					// code always end up unselected.
					if (value?.IndexOf (item.Code) != -1) {
						item.IsSelected = true;
        				continue;
					}
				}
				item.IsSelected = false;
			}

			viewModel.ItemsInList.ResetItems ();
			viewModel.CommitField ();
		}

		public ResetableObservableCollection<SelectableItem> Options
		{
			get {
				return viewModel.ItemsInList; 
			}

			set {
				viewModel.ItemsInList = value;
				// Height grows with the option count: on a 1000-unit-tall screen, 5 options
				// request 5 × 59 + 44 = 339.
				multiSelectQuestionLayout.SelectableList.HeightRequest = (value.Count * App.ScreenHeight * 0.059) + (App.ScreenHeight * 0.044);
			}
		}

		public bool IsLoading
		{
			get {
				return isLoading;
			}

			set {
				// Any change of loading state hides the empty-options message, and the list is
				// shown exactly when not loading.
				emptyOptionsMessage.IsVisible = false;
				multiSelectQuestionLayout.IsVisible = !value;
				loadingSpinner.IsRunning = value;
				loadingSpinner.IsVisible = value;
				isLoading = value;
			}
		}

		public string[] DefaultFieldValues
		{
			get { return defaultFieldValues; }
			set { defaultFieldValues = value; }
		}

		private async void GetOptionsFromApi ()
		{
			IsLoading = true;
			List<OptionTypes> items = await JalralioOptionTypes.GetOptionTypesAsync (ApiUrl);
			// The current selection is read as codes before Options is replaced and is reapplied
			// afterwards, so choices survive a reload. When nothing was selected, SetFieldValue
			// falls back to DefaultFieldValue.
			string defaultFieldValue = GetFieldValue (true);
			if (items != null && items.Count > 0) {
				Options = new ResetableObservableCollection<SelectableItem> (items.Select (item => new SelectableItem (item.OptionTypeId, item.Label)));
				SetFieldValue (defaultFieldValue);
				IsLoading = false;
			} else {
				ShowEmptyOptionsMessage ();
			}
		}

		private void ShowEmptyOptionsMessage ()
		{
			IsLoading = false;
			multiSelectQuestionLayout.IsVisible = false;
			emptyOptionsMessage.IsVisible = true;
			viewModel.ItemsInList = null;
			CommitField ();
		}

		string apiUrl;
		public string ApiUrl
		{
			get { return apiUrl; }
			set { apiUrl = value; }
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
			// GetOptionsFromApi is async void, so RefreshField returns before the options arrive.
			// Without an ApiUrl, existing options are kept unless there are none.
			if (!string.IsNullOrEmpty (ApiUrl))
				GetOptionsFromApi ();
			else if (Options == null || Options.Count <= 0)
				ShowEmptyOptionsMessage ();
		}
	}
}
