/*
 * Popup editor for text typed on a numeric keyboard, laid out as a grid of prefix label, framed
 * entry and suffix label. The entry is two-way bound to FieldValue on an EntryFieldViewModel, and
 * setting, committing and rolling back all act on that view model. An empty value is replaced by
 * DefaultFieldValue both on set and on commit.
 */
using System;
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.ViewModels.Filters;
using Xamarin.Forms;

namespace EvteVan.UI.Layouts.Filters
{
	public class EntryFieldLayout : BaseFieldLayout
	{
		EntryFieldViewModel viewModel;

		Label prefixLabel;
		Label suffixLabel;
		/// <summary>
		/// Kept as a field so that Placeholder can read and write the entry's placeholder after
		/// setup.
		/// </summary>
		LineEntry lineEntry;

		string defaultFieldValue;

		public EntryFieldLayout(Color color)
		{
			viewModel = new EntryFieldViewModel();
			BindingContext = viewModel;
			Color = color;
			SetupUI();
		}

		void SetupUI()
		{
			double ValueLabelSize = App.ScreenWidth * 0.05;
			// The auto-width outer columns size to the prefix and suffix text, and the star column
			// gives the framed entry all remaining width.
			ColumnDefinitions = new ColumnDefinitionCollection {
				new ColumnDefinition {Width = GridLength.Auto},
				new ColumnDefinition {Width = new GridLength (1, GridUnitType.Star)},
				new ColumnDefinition {Width = GridLength.Auto}
			};
			RowDefinitions = new RowDefinitionCollection {
				new RowDefinition {Height = GridLength.Auto}
			};

			prefixLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				FontSize = ValueLabelSize
			};
			Grid.SetColumn(prefixLabel, 0);
			Grid.SetRow(prefixLabel, 0);
			Children.Add(prefixLabel);

			lineEntry = new LineEntry
			{
				Keyboard = Keyboard.Numeric,
				TextColor = Color,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				MinimumHeightRequest = App.ScreenHeight * 0.118d,
				FontSize = ValueLabelSize,
				Margin = new Thickness(App.ScreenWidth * 0.03d, App.ScreenHeight * 0.01d)
			};
			// No converter is used, so FieldValue holds exactly the typed text.
			lineEntry.SetBinding(Entry.TextProperty, "FieldValue", BindingMode.TwoWay);
			Grid.SetColumn(lineEntry, 0);

			var ValueContainer = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { }
				}
			};
			ValueContainer.Children.Add(lineEntry);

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
			Grid.SetColumn(EntryField, 1);
			Grid.SetRow(EntryField, 0);
			Children.Add(EntryField);

			suffixLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				FontSize = ValueLabelSize
			};
			Grid.SetColumn(suffixLabel, 2);
			Grid.SetRow(suffixLabel, 0);
			Children.Add(suffixLabel);
		}

		public string Prefix
		{ 
			get
			{
				return prefixLabel.Text;
			}
			set
			{
				prefixLabel.Text = value;
			}
		}

		public string Suffix
		{ 
			get
			{
				return suffixLabel.Text;
			}
			set
			{
				suffixLabel.Text = value;
			}
		}

		public string Placeholder
		{ 
			get
			{
				return lineEntry.Placeholder;
			}
			set
			{
				lineEntry.Placeholder = value;
			}
		}

		/// <summary>
		/// asCode is ignored: the code form and the display form are both the raw FieldValue text.
		/// </summary>
		public override string GetFieldValue(bool asCode = false) 
		{
			return viewModel.FieldValue;
		}

		/// <summary>
		/// Empty input takes DefaultFieldValue, or an empty string when that is also null, and the
		/// result is committed at once.
		/// </summary>
		public override void SetFieldValue (string value) 
		{
			if (string.IsNullOrEmpty(value))
			{
				value = DefaultFieldValue ?? string.Empty;
			}
			viewModel.FieldValue = value;
			viewModel.CommitField();
		}

		public string DefaultFieldValue 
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

		/// <summary>
		/// Before committing, an empty entry is refilled with DefaultFieldValue, so a blank entry
		/// is committed as the default, or as an empty string when there is no default.
		/// </summary>
		public override void CommitField() 
		{
			if (string.IsNullOrEmpty(viewModel.FieldValue))
			{
				viewModel.FieldValue = DefaultFieldValue ?? string.Empty;
			}
			viewModel.CommitField();
		}
	}
}
