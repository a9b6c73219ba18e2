/*
 * Summary row for one filter: a bold title above a white framed label that shows the chosen value,
 * or a placeholder prompt when there is none. Tapping the frame opens a popup page built around
 * the PopupField editor. When the popup closes with anything other than cancel, the editor's
 * display value is copied into the label. Color, PopupQuestion and PopupField must be set before
 * the first tap, because they are handed to the popup only when it is created.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Pages.Popup_Pages;
using Xamarin.Forms;

namespace EvteVan.UI.Layouts.Filters
{
	public class BaseFilterFieldLayout : StackLayout
	{
		Label titleLabel;
		Label filterValueLabel;
		Frame filterValueContainer;

		BaseFieldLayout popupField;
		string popupQuestion;
		Color color;

		public BaseFilterFieldLayout()
		{
			SetupUI();
		}

		void SetupUI()
		{
			// Margins and font size are fractions of the screen size, so App.ScreenWidth and
			// App.ScreenHeight must already be set when this is constructed.
			var SideMargins = new Thickness(App.ScreenWidth * 0.056, 0);
			var FieldMargin = new Thickness(App.ScreenWidth * 0.056, App.ScreenHeight * 0.015);
			double LabelSize = App.ScreenWidth * 0.04;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			Margin = new Thickness(0, App.ScreenHeight * 0.007);

			titleLabel = new Label
			{
				FontSize = LabelSize,
				FontAttributes = FontAttributes.Bold,
				Margin = SideMargins
			};

			filterValueLabel = new Label
			{
				Text = AppResources.TapToSelect,
				TextColor = JalralioColors.PlaceholderTextColor,
				FontSize = LabelSize,
			};

			filterValueContainer = new Frame
			{
				BackgroundColor = Color.White,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BorderColor = Color.Gray,
				Content = filterValueLabel,
				Padding = FieldMargin,
				CornerRadius = 0,
				HasShadow = false
			};

			TapGestureRecognizer filterTapRecognizer = new TapGestureRecognizer();
			filterTapRecognizer.Tapped += ShowPopup;
			filterValueContainer.GestureRecognizers.Add(filterTapRecognizer);

			Children.Add(titleLabel);
			Children.Add(filterValueContainer);
		}

		public string Title 
		{
			get 
			{
				return titleLabel.Text;
			}
			set 
			{
				titleLabel.Text = value;
			}
		}

		public string FilterValue
		{
			get
			{
				return filterValueLabel.Text;
			}
			// Null or empty shows the localized tap-to-select prompt in the placeholder color, so
			// the getter then returns that prompt text rather than an empty string.
			set
			{
				filterValueLabel.Text = string.IsNullOrEmpty(value) ? AppResources.TapToSelect : value;
				filterValueLabel.TextColor = string.IsNullOrEmpty(value) ? JalralioColors.PlaceholderTextColor : JalralioColors.TextColor;
			}
		}

		public Color Color 
		{
			get 
			{
				return color;
			}
			set 
			{
				color = value;
			}
		}

		public string PopupQuestion 
		{
			get 
			{
				return popupQuestion;
			}
			set 
			{
				popupQuestion = value;
			}
		}

		public BaseFieldLayout PopupField 
		{
			get 
			{
				return popupField;
			}
			set 
			{
				popupField = value;
			}
		}

		bool IsModalShow { get; set; }

		public BaseFiltersPopupPage FilterPopup { get; set; }

		async void ShowPopup(object o, EventArgs e)
		{
			if (FilterPopup == null)
			{
				FilterPopup = new BaseFiltersPopupPage()
				{
					Color = Color,
					PopupQuestion = PopupQuestion,
					PopupField = PopupField
				};
			}
			// Blocks a second popup from a repeated tap while the first is still being awaited.
			if (IsModalShow) return;

			IsModalShow = true;
			var result = await FilterPopup.Show();
			if (!result.Equals(AppResources.ActionCancel))
			{
				FilterValue = FilterPopup.PopupField.GetFieldValue(false);
			}
			IsModalShow = false;
		}
	}
}
