/*
 * Popup editor for a money amount: a numeric entry two-way bound to a CurrencyFieldViewModel
 * through CurrencyConverter, framed in the given color. Reads and writes go through the view
 * model, and commit and rollback are passed straight to it.
 */
using System;
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.ViewModels.Filters;
using Xamarin.Forms;

namespace EvteVan.UI.Layouts.Filters
{
	public class CurrencyFieldLayout : BaseFieldLayout
	{
		CurrencyFieldViewModel viewModel;

		decimal defaultFieldValue;

		public CurrencyFieldLayout(Color color)
		{
			viewModel = new CurrencyFieldViewModel();
			BindingContext = viewModel;
			// Color is set before SetupUI because the entry text, the frame outline and the frame
			// background are all taken from it.
			Color = color;
			SetupUI();
		}

		void SetupUI()
		{
			double ValueLabelSize = App.ScreenWidth * 0.05;

			var ValueEntry = new LineEntry
			{
				Keyboard = Keyboard.Numeric,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Placeholder = "0.00",
				MinimumHeightRequest = App.ScreenHeight * 0.118d,
				TextColor = Color,
				FontSize = ValueLabelSize,
				Margin = new Thickness(App.ScreenWidth * 0.03d, App.ScreenHeight * 0.01d)
			};
			ValueEntry.SetBinding(Entry.TextProperty, "FieldValue", BindingMode.TwoWay, new CurrencyConverter());
			Grid.SetColumn(ValueEntry, 0);

			var ValueContainer = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { }
				}
			};
			ValueContainer.Children.Add(ValueEntry);

			var EntryField = new CustomFrame
			{
				CornerRadius = System.Convert.ToInt32(App.ScreenWidth * 0.028),
				OutlineColor = Color,
				BackgroundColor = JalralioUtils.GetLightColor(Color),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HasShadow = false,
				Padding = 0,
				Margin = new Thickness(App.ScreenWidth * 0.03d, App.ScreenHeight * 0.01d),
				Content = ValueContainer
			};
			Children.Add(EntryField);
		}

		/// <summary>
		/// Amounts of zero or below give an empty string. Otherwise asCode gives the plain decimal
		/// text, and the display form uses the current culture's currency format: 12.5 gives
		/// "12.5", or "$12.50" under en-US.
		/// </summary>
		public override string GetFieldValue(bool asCode = false) 
		{
			if (asCode) {
				return viewModel.FieldValue > 0 ? viewModel.FieldValue.ToString() : "";
			}
			return viewModel.FieldValue > 0 ? viewModel.FieldValue.ToString("C") : "";
		}

		/// <summary>
		/// Empty input falls back to DefaultFieldValue, which parses to 0 when left at its default.
		/// Text that is not a decimal makes decimal.Parse throw. The value is committed at once.
		/// </summary>
		public override void SetFieldValue (string value) 
		{
			if (string.IsNullOrEmpty(value))
			{
				value = DefaultFieldValue.ToString() ?? string.Empty;
			}
			viewModel.FieldValue = decimal.Parse(string.IsNullOrEmpty(value) ? "0" : value);
			viewModel.CommitField();
		}

		public decimal DefaultFieldValue 
		{
			get 
			{
				return defaultFieldValue;
			}
			set 
			{
				defaultFieldValue = value;
			}
		}

		public override void RollBackField() 
		{
			viewModel.RollBackField();
		}

		public override void CommitField() 
		{
			viewModel.CommitField();
		}
	}
}
