/*
 * Shows one amount entry with a currency-symbol prefix, an explanatory label and a save button in
 * a three-row, two-column grid. PriceEntry and SaveButton are exposed so callers can read the
 * typed value and handle the click, because the view attaches no handler itself. LoadFinance fills
 * the entry from a FinanceModel on the main thread.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	// Used where the user only enters the value and not a frequency.
	public class FixedPriceView : Grid
	{
		public Button SaveButton { get; internal set; }
		public Entry PriceEntry { get; internal set; }
	
		public FixedPriceView()
		{
			RowSpacing = 20;
			ColumnSpacing = 0;

			this.Padding = 20;

			RowDefinitions = new RowDefinitionCollection
			{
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

			// The symbol is padded with a space on each side so it does not touch the entry, since
			// the auto-width column has zero column spacing.
			var currencySymbol = new Label
			{
				BackgroundColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				Text = " " + Currencies.CurrencySymbol() + " "
			};

			PriceEntry = new Entry
			{
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Placeholder = "0.00",
				Keyboard = Keyboard.Numeric
			};

			var textLbl = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				Text = AppResources.PersonalAssetsMoreThanOne,
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap
			};

			SaveButton = new Button
			{
				Text = AppResources.ActionSave.ToUpper(),
				TextColor = Color.White,
				BackgroundColor = JalralioColors.GreenButton,
				WidthRequest = 150,
				HeightRequest = 40,
				BorderRadius = 20,
				HorizontalOptions = LayoutOptions.End
			};

			// Children.Add(view, left, right, top, bottom) treats right and bottom as exclusive.
			// So (0,1,0,1) is column 0 of row 0, while (0,2,1,2) spans both columns of row 1.
			Children.Add(currencySymbol, 0, 1, 0, 1);
			Children.Add(PriceEntry, 1, 2, 0, 1);

			Children.Add(textLbl, 0, 2, 1, 2);

			Children.Add(SaveButton, 0, 2, 2, 3);
		}

		/// <summary>
		/// A null model shows "0" instead of an empty field. Otherwise DollarValue is formatted
		/// with Currencies.CurrencyFormat(). Both writes are queued with BeginInvokeOnMainThread,
		/// so the text changes after this method has returned.
		/// </summary>
		public void LoadFinance(FinanceModel model)
		{
			if (model != null)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					PriceEntry.Text = model.DollarValue.ToString(Currencies.CurrencyFormat());
				});
			}
			else
			{
				Device.BeginInvokeOnMainThread(() => { PriceEntry.Text = 0.ToString(); });
			}
		}
	}
}
