/*
 * Edits a month-and-year filter value through a numeric entry bound two-way to the view model's
 * FieldValue. A red invalid-date label sits under the entry, and its visibility follows the view
 * model's ShowErrorMessage. The view model made in the constructor is both the binding context and
 * the ViewModel handed to the base layout. Setting or committing an empty value substitutes
 * DefaultFieldValue, or an empty string when no default is set, before the view model commits.
 */
using System;
using Xamarin.Forms;
using EvteVan.UI.Controls;
using EvteVan.ViewModels.Filters;
using EvteVan.Localization;

namespace EvteVan.UI.Layouts.Filters
{
	public class MonthYearFieldLayout : BaseFieldLayout
	{
		MonthYearViewModel viewModel;

		Entry entry;
		Label validationMessage;

		string defaultFieldValue;

		public MonthYearFieldLayout (Color color)
		{
			viewModel = new MonthYearViewModel ();
			BindingContext = viewModel;
			Color = color;

			SetupUI ();
		}

		private void SetupUI()
		{
			// Font size scales with screen width, so a 400-unit-wide screen gives 20 for both the
			// entry and the message.
			var fontSize = App.ScreenWidth * 0.05;

			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
			};

			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto }
			};

			entry = new Entry
			{
				FontSize = fontSize,
				Keyboard = Keyboard.Numeric,
				Behaviors =
				{
					new EntryMaskControl
					{
						Mask = "mm/yyyy",
						MaskLetters = "my"
					}
				}
			};

			entry.SetBinding(Entry.TextProperty, "FieldValue", BindingMode.TwoWay);

			validationMessage = new Label
			{
				FontSize = fontSize,
				TextColor = Color.Red,
				Text = AppResources.InvalidDate
			};

			validationMessage.SetBinding(IsVisibleProperty, "ShowErrorMessage");

			Children.Add (entry, 0, 0);
			Children.Add (validationMessage, 0, 1);
		}

		public override BaseFieldViewModel ViewModel {
			get {
				return viewModel;
			}
		}
			

		public string Placeholder {
			get {
				return entry.Placeholder;
			}
			set {
				entry.Placeholder = value;
			}
		}

		public override string GetFieldValue(bool asCode = false)
		{
			// asCode is ignored here. An empty value yields an empty string; anything else is read
			// by DateTime.Parse under current culture rules and rewritten as a two-digit month and
			// four-digit year, so text it cannot read throws.
			if (string.IsNullOrEmpty (viewModel.FieldValue))
				return "";
			return DateTime.Parse(viewModel.FieldValue).ToString("MM/yyyy");
		}

		public override void SetFieldValue(string value)
		{
			if (string.IsNullOrEmpty (value))
				value = DefaultFieldValue ?? string.Empty;
			viewModel.FieldValue = value;
			viewModel.CommitField ();
		}

		public string DefaultFieldValue
		{
			get { return defaultFieldValue; }
			set { defaultFieldValue = value; }
		}

		public override void RollBackField()
        {
            viewModel.RollBackField();
        }

		public override void CommitField()
		{
			if (string.IsNullOrEmpty (viewModel.FieldValue))
				viewModel.FieldValue = DefaultFieldValue ?? string.Empty;
			viewModel.CommitField();
		}
	}
}
