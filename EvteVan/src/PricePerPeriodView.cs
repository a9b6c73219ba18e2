/*
 * Lets the user enter an amount and pick a period for it. Row 0 holds a currency-prefixed entry,
 * row 1 a "per" caption, row 2 a four-option segmented control for day, week, month and year, and
 * row 3 the save button. The last two of the six auto rows get no children and take no height.
 * SaveButton, SegControl and PriceEntry are exposed so callers can read the amount and the
 * selected segment index and handle saving. LoadFinance pushes a FinanceModel into those controls
 * on the main thread.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	// Used to select an amount and a frequency for that amount
	public class PricePerPeriodView : Grid
	{
		public Button SaveButton { get; internal set; }
		public SegmentedControl SegControl { get; internal set; }
		public Entry PriceEntry { get; internal set; }

		public PricePerPeriodView()
		{
			RowSpacing = 20;
			ColumnSpacing = 0;

			this.Padding = 20;

			// value, "period selector", save
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = 30
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				}
			};

			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition {Width = GridLength.Auto},
				new ColumnDefinition {Width = GridLength.Star}
			};

			var currencySymbol = new Label
			{
				BackgroundColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				Text = $" {Currencies.CurrencySymbol()} "
			};

			PriceEntry = new Entry
			{
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Placeholder = "0.00",
				Keyboard = Keyboard.Numeric
			};

			var textlbl = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				Text = AppResources.TextPer
			};

			SegControl = new SegmentedControl
			{
				TintColor = JalralioColors.JalralioGreen
			};

			// The order of these segments fixes their indexes: day 0, week 1, month 2, year 3.
			// LoadFinance casts FrequencyOfFinance to int to pick a segment, so that enum's
			// numeric values must follow this same order.
			SegControl.Children.Add(new SegmentedControlOption(AppResources.TextDay));
			SegControl.Children.Add(new SegmentedControlOption(AppResources.TextWeek));
			SegControl.Children.Add(new SegmentedControlOption(AppResources.TextMonth));
			SegControl.Children.Add(new SegmentedControlOption(AppResources.TextYear));


			SaveButton = new Button
			{
				Text = AppResources.ActionSave.ToUpper(),
				TextColor = Color.White,
				BackgroundColor = JalralioColors.GreenButton,
				WidthRequest = 150,
				HeightRequest = 40,
				CornerRadius = 20,
				HorizontalOptions = LayoutOptions.End
			};

			Children.Add(currencySymbol, 0, 1, 0, 1);
			Children.Add(PriceEntry, 1, 2, 0, 1);

			Children.Add(textlbl, 0, 2, 1, 2);
			Children.Add(SegControl, 0, 2, 2, 3);

			Children.Add(SaveButton, 0, 2, 3, 4);
		}

		/// <summary>
		/// With a model, the amount and the segment are set together in one queued main-thread
		/// action; a FrequencyOfFinance whose value is 2 selects month. With null, the entry is
		/// cleared so its "0.00" placeholder shows, and segment 0 (day) is selected.
		/// </summary>
		public void LoadFinance(FinanceModel model)
		{
			if (model != null)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					PriceEntry.Text = model.DollarValue.ToString(Currencies.CurrencyFormat());
					SegControl.SelectedSegment = (int) model.FrequencyOfFinance;
				});
			}
			else
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					PriceEntry.Text = String.Empty;
					SegControl.SelectedSegment = 0;
				});
			}
		}
	}
}
