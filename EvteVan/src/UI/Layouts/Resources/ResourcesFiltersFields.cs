/*
 * Builds the resources filter form as a single-column grid of eight BaseFilterFieldLayout rows.
 * Each row wraps a popup editor whose FieldName is the key used in App.ViewModel.ResourcesFilters.
 * Single-select editors take a fixed option list, multi-select editors take either a fixed list or
 * a JSON endpoint name, and the zip code uses a text entry. SetFieldsValuesFromAppViewModel later
 * walks the rows, pushes the stored filter values into each editor and copies each editor's
 * display text back into its row's label.
 */
using System;
using EvteVan.Helpers;
using Xamarin.Forms;
using EvteVan.UI.Layouts.Filters;
using EvteVan.Localization;

namespace EvteVan.UI.Layouts.Resources
{
	public class ResourcesFiltersFields : Grid
	{
		public ResourcesFiltersFields ()
		{
			// With no column definitions the grid has one column, so every row spans the full
			// width.
			ColumnDefinitions = new ColumnDefinitionCollection ();
			RowDefinitions = new RowDefinitionCollection {
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto}
			};
			// Rows are filled from 1 to 8 in this order, leaving row 0 empty.
			Children.Add (LocationRangeFilterField (), 0, 1);
			Children.Add (KindOfHelpAreYouLookingForFilterField (), 0, 2);
			Children.Add (StageInYourBusinessFilterField (), 0, 3);
			Children.Add (LanguagesDoYouSpeakFilterField (), 0, 4);
			Children.Add (DoYouPreferToReceiveSupportFilterField (), 0, 5);
			Children.Add (DoAnyFollowingApplyToYouFilterField (), 0, 6);
			Children.Add (ZipCodeFilterField (), 0, 7);
			Children.Add (UndocumentedFilterField (), 0, 8);
		}

		/// <summary>
		/// Single choice from a fixed option list, with "city" as its DefaultFieldValue.
		/// </summary>
		BaseFilterFieldLayout LocationRangeFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.LocationRange,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.LocationRange,
				PopupField = new SingleSelectLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "location_range",
					Options = LocalizationConstants.LocationRangeOptions(),
					DefaultFieldValue = "city"
				}
			};
		}

		/// <summary>
		/// Options are named by a JSON endpoint through ApiUrl rather than given as a fixed list;
		/// the next two rows follow the same pattern.
		/// </summary>
		BaseFilterFieldLayout KindOfHelpAreYouLookingForFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.ResQuestionKindOfHelpAreYouLookingFor,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.ResQuestionKindOfHelpAreYouLookingFor,
				PopupField = new MultiSelectLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "business_help_types",
					ApiUrl = "business_help_types.json"
				}
			};
		}

		BaseFilterFieldLayout StageInYourBusinessFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.ResQuestionStageInYourBusiness,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.ResQuestionStageInYourBusiness,
				PopupField = new MultiSelectLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "business_stage_types",
					ApiUrl = "business_stage_types.json"
				}
			};
		}

		BaseFilterFieldLayout LanguagesDoYouSpeakFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.ResQuestionLanguagesDoYouSpeak,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.ResQuestionLanguagesDoYouSpeak,
				PopupField = new MultiSelectLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "languages",
					ApiUrl = "languages.json"
				}
			};
		}

		BaseFilterFieldLayout DoYouPreferToReceiveSupportFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.ResQuestionDoYouPreferToReceiveSupport,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.ResQuestionDoYouPreferToReceiveSupport,
				PopupField = new MultiSelectLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "do_you_prefer_to_receive_support",
					Options = LocalizationConstants.DoYouPreferToReceiveSupportOptions()
				}
			};
		}

		BaseFilterFieldLayout DoAnyFollowingApplyToYouFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.ResQuestionDoAnyFollowingApplyToYou,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.ResQuestionDoAnyFollowingApplyToYou,
				PopupField = new MultiSelectLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "do_any_following_apply_to_you",
					Options = LocalizationConstants.DoAnyFollowingApplyToYouOptions()
				}
			};
		}

		/// <summary>
		/// The default is read from the user settings once, when the row is built;
		/// SetFieldsValuesFromAppViewModel reads LocationCode again each time it runs.
		/// </summary>
		BaseFilterFieldLayout ZipCodeFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.ZipCode,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.TemporarilyLookUpInputPlaceholder,
				PopupField = new EntryFieldLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "zip_code",
					DefaultFieldValue = App.ViewModel.AppUserSettings.LocationCode
				}
			};
		}

		BaseFilterFieldLayout UndocumentedFilterField()
		{
			return new BaseFilterFieldLayout
			{
				Title = AppResources.UndocumentedQuestion,
				Color = JalralioColors.OverviewAdviceColor,
				PopupQuestion = AppResources.UndocumentedQuestion,
				PopupField = new SingleSelectLayout(JalralioColors.OverviewAdviceColor)
				{
					FieldName = "undocumented",
					Options = LocalizationConstants.YesNoOptions(),
					DefaultFieldValue = App.ViewModel.AppUserSettings.UndocumentedCode
				}
			};
		}

		/// <summary>
		/// Refreshes every row from stored state. Rows whose editor has no FieldName are skipped.
		/// Every other editor gets its value through SetFieldValue, and the row's label is then set
		/// from that editor's display value.
		/// </summary>
		public void SetFieldsValuesFromAppViewModel()
		{
			var Childs = this.Children;
			if (Childs != null && Childs.Count > 0)
			{
				foreach (View EachChild in Childs)
				{
					if (EachChild is BaseFilterFieldLayout)
					{
						string FieldName = (EachChild as BaseFilterFieldLayout).PopupField?.FieldName ?? "";
						string FilterValue = "";
						if (!String.IsNullOrEmpty(FieldName))
						{
							// location_range is left untouched while ResourcesFilters holds a
							// non-empty all_resources entry, so in that case the location row
							// keeps whatever it already showed.
							if (!(FieldName.Equals("location_range") && App.ViewModel.ResourcesFilters.ContainsKey ("all_resources") && !String.IsNullOrEmpty(App.ViewModel.ResourcesFilters["all_resources"])))
							{
								// A missing or empty key leaves FilterValue as an empty string.
								// That empty string is still passed on, so the editor's
								// SetFieldValue can apply its own default.
								if (App.ViewModel.ResourcesFilters.ContainsKey(FieldName) && !String.IsNullOrEmpty(App.ViewModel.ResourcesFilters[FieldName]))
								{
									FilterValue = App.ViewModel.ResourcesFilters[FieldName];
								}

								BaseFilterFieldLayout FilterFieldLayout = EachChild as BaseFilterFieldLayout;
								BaseFieldLayout EachFieldLayout = (EachChild as BaseFilterFieldLayout).PopupField;
								if (EachFieldLayout != null)
								{
									// zip_code always takes the LocationCode user setting instead
									// of any stored filter value, or an empty string when the
									// settings or the code are null.
									EachFieldLayout.SetFieldValue(FieldName.Equals("zip_code") ? App.ViewModel.AppUserSettings?.LocationCode ?? "" : FilterValue);
								}

								// This second SetFieldValue runs on the same field again, so for
								// every field except "undocumented" and "zip_code" it writes
								// FilterValue over the first call's value.
								EachFieldLayout = FilterFieldLayout.PopupField;
								if (EachFieldLayout != null)
								{
									// Only undocumented differs from the first call here: it takes
									// UndocumentedCode from the user settings, falling back to an
									// empty string.
									EachFieldLayout.SetFieldValue(FieldName.Equals("undocumented") ? App.ViewModel.AppUserSettings?.UndocumentedCode ?? "" : FieldName.Equals("zip_code") ? App.ViewModel.AppUserSettings?.LocationCode ?? "" : FilterValue);
								}
								// GetFieldValue(false) gives the display form; a null or empty
								// result makes the FilterValue setter show the tap-to-select
								// prompt.
								FilterFieldLayout.FilterValue = FilterFieldLayout.PopupField?.GetFieldValue(false);
							}
						}
					}
				}
			}
		}
	}
}
