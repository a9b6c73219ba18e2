/*
 * Shows a filter screen: a caller-supplied grid of filter fields sits in a scroll view, with Clear
 * and Apply buttons below it. The type string, "funding" or "resource", decides the Apply colour
 * and which App.ViewModel dictionary is written. Apply reads each BaseFilterFieldLayout child into
 * a name/value dictionary and stores it. It saves the zip and undocumented codes to user settings
 * when they changed, then pops the page. OnAppearing and Clear both refill the fields from
 * App.ViewModel, and the enableClick flag keeps the two button handlers from overlapping.
 */
using System;
using System.Collections.Generic;
using Jalralio.Azure.Api;
using Xamarin.Forms;
using EvteVan.UI.Layouts.Filters;
using EvteVan.UI.Layouts.Resources;
using EvteVan.Localization;
using EvteVan.Helpers;
using EvteVan.ViewModels;

namespace EvteVan
{
	public class BaseFilterPage : BaseContentPage<BaseFilterViewModel>, ICustomNavigationIcon
	{
		/// <summary>
		/// False while a button handler runs. A second tap in that window returns at once, so Apply
		/// cannot save settings or pop the page twice.
		/// </summary>
		private bool enableClick = true;
		Grid Filters { get; set; }
		string Type { get; set; }
		/// <summary>
		/// filters is the grid whose children are read on Apply. type is compared with Equals
		/// throughout, so it must not be null.
		/// </summary>
		public BaseFilterPage(Grid filters, string type)
		{
			Filters = filters;
			Type = type;
			Title = AppResources.FiltersTitle;
			BackgroundColor = JalralioColors.BackgroundGray;
			SetupUI();
		}

		private void SetupUI()
		{
			//the title text
			var titleText = new Label
			{
				Text = AppResources.FiltersDescription,
				Margin = new Thickness(App.ScreenWidth * 0.056, App.ScreenHeight * 0.03, App.ScreenWidth * 0.056, App.ScreenHeight * 0.015),
				FontSize = App.ScreenWidth*0.04
			};
			double fontSize = (App.ScreenWidth *.04);
			var scroll = new ScrollView
			{
				Content = Filters
			};
			// Corner radius scales with screen width: on a 375-wide screen, 375 × 0.064 = 24.
			var btnApply = new Button
			{
				Text = AppResources.FiltersButtonText.ToUpper(),
				CornerRadius = Convert.ToInt32((App.ScreenWidth * 0.064)),
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var btnClearFilters = new Button
			{
				Text = AppResources.ClearFiltersButtonText.ToUpper(),
				CornerRadius = Convert.ToInt32((App.ScreenWidth * 0.064)),
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.DarkGray
			};

			var stackLayout = new StackLayout();
			// Any type other than "funding" gets the advice colour, "resource" included.
			if (Type.Equals("funding"))
			{
				btnApply.BackgroundColor = JalralioColors.FundingBlue;
			}
			else
			{
				btnApply.BackgroundColor = JalralioColors.OverviewAdviceColor;
			}
			btnApply.Clicked += ApplyFilters;
			btnClearFilters.Clicked += ClearFilters;

			// One row with two equal star columns, so Clear (column 0) and Apply (column 1) each
			// take half the width.
			var grid = new Grid
			{
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition()
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
				},
				Margin = new Thickness(App.ScreenWidth * 0.056, App.ScreenHeight * 0.015, App.ScreenWidth * 0.056, App.ScreenHeight * 0.059)
			};
			grid.Children.Add(btnClearFilters, 0, 0);
			grid.Children.Add(btnApply, 1, 0);
			stackLayout.Children.Add(titleText);
			stackLayout.Children.Add(scroll);
			stackLayout.Children.Add(grid);
			Content = stackLayout;
		}

		private async void ApplyFilters(object sender, EventArgs e)
		{
			try
			{
				if (!enableClick)
					return;
				enableClick = false;

				var gridChildren = Filters?.Children;
				string zipCode = "";
				string undocumentedCode = "";
				// When the grid is null or has no children, no filters or settings are written and
				// the page just closes.
				if (gridChildren != null && gridChildren.Count > 0)
				{
					Dictionary<string, string> filters = new Dictionary<string, string>();
					foreach (var child in gridChildren)
					{
						// A child that is not a BaseFilterFieldLayout gets an empty name, so it is
						// skipped by the check below.
						var fieldName = (child as BaseFilterFieldLayout)?.PopupField?.FieldName ?? "";
						var filterValue = (child as BaseFilterFieldLayout)?.PopupField?.GetFieldValue(true);
						if (fieldName == "zip_code")
						{
							zipCode = filterValue;
						}
						else if (fieldName.Equals("location_range"))
						{
							//If the filter value is 0, add all resources as true, since radius 0 does not work.
							if (string.IsNullOrEmpty(filterValue))
							{
								filters.Add("all_resources", "true");
							}
						}
						else if (fieldName == "undocumented")
						{
							undocumentedCode = filterValue;
						}

						// location_range is also added here, next to any all_resources entry. A
						// repeated field name makes Add throw; the general catch absorbs that, and
						// the page stays open.
						if (!string.IsNullOrEmpty(fieldName))
							filters.Add(fieldName, filterValue);
					}

					if (Type.Equals("funding"))
					{
						App.ViewModel.LendersFilters = filters;
					}
					else if (Type.Equals("resource"))
					{
						App.ViewModel.ResourcesFilters = filters;
					}

					// Saving and the remote update run only when the zip code differs from the
					// stored one. A null stored code counts as different.
					if (App.ViewModel.AppUserSettings.LocationCode == null || !App.ViewModel.AppUserSettings.LocationCode.Equals(zipCode))
					{
						App.ViewModel.AppUserSettings.LocationCode = zipCode;
						await App.ViewModel.LocalDbHelperInstance.SaveCurrentUserAppSettings(App.ViewModel.AppUserSettings);
						// This runs after the local save, so if it throws, the local setting is
						// already updated.
						await JalralioAuth.UpdateZipCodeInStudent(SecureStorageService.Instance.Profile.Id, zipCode);
					}

					if (App.ViewModel.AppUserSettings.UndocumentedCode == null || !App.ViewModel.AppUserSettings.UndocumentedCode.Equals(undocumentedCode))
					{
						App.ViewModel.AppUserSettings.UndocumentedCode = undocumentedCode;
						await App.ViewModel.LocalDbHelperInstance.SaveCurrentUserAppSettings(App.ViewModel.AppUserSettings);
					}
				}

				await Navigation.PopAsync();
				enableClick = true;
			}
			catch (UpdateException ex)
			{
				// An UpdateException re-enables the buttons and shows the update alert; the page
				// is not popped.
				enableClick = true;
				UpdateAlert.ShowAlert();
			}
			catch (Exception ex)
			{
				// Any other failure is dropped. The buttons are re-enabled so the user can try
				// again, and the page stays open.
				enableClick = true;
			}
		}

		private async void ClearFilters(object sender, EventArgs e)
		{
			if (!enableClick)
				return;
			enableClick = false;

			if (Type.Equals("funding"))
			{
				// The dictionary is emptied first and the fields are then reloaded from it, which
				// blanks every field.
				App.ViewModel.LendersFilters = new Dictionary<string, string>();
				(Filters as FundingFiltersFields)?.SetFieldsValuesFromAppViewModel();
			}
			else if (Type.Equals("resource"))
			{
				App.ViewModel.ResourcesFilters = new Dictionary<string, string>();
				(Filters as ResourcesFiltersFields)?.SetFieldsValuesFromAppViewModel();
			}

			enableClick = true;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Fields are reloaded from the stored dictionary each time the page shows, so values
			// left unapplied before leaving are replaced.
			if (Type.Equals("funding"))
				(Filters as FundingFiltersFields)?.SetFieldsValuesFromAppViewModel();
			else if (Type.Equals("resource"))
				(Filters as ResourcesFiltersFields)?.SetFieldsValuesFromAppViewModel();
		}
	}
}
