using System;
using Jalralio.Common;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	/// <summary>
	/// Grid holding a selectable list; tracks how many items are selected and shows a hint frame
	/// when the count falls outside the minimum or maximum.
	/// </summary>
	public class MultiSelectQuestionLayout : Grid
	{
		public delegate void SelectedItemHandler(object sender, SelectableItemsEventArgs e);
		public event SelectedItemHandler SelectedItemChanged;

		Frame countIndicator;
		Label indicatorLabel;

		protected virtual void OnSelectedItemChanged(SelectableItemsEventArgs e)
		{
			SelectedItemChanged?.Invoke(this, e);
		}


		/// <summary>
		/// Kept in step by toggles in the list and by UpdateSelectedCount; nothing here keeps it
		/// from going negative or above the item count.
		/// </summary>
		public int SelectedItemsCount { get; internal set; }

		int minimumSelected, maxmimumSelected;
		/// <summary>
		/// A value of zero or less means no lower bound; setting it refreshes the hint straight
		/// away.
		/// </summary>
		public int MinimumSelected
		{
			get => minimumSelected;
			set { minimumSelected = value; updateIndicator(); }
		}

		/// <summary>
		/// A value of zero or less means no upper bound; setting it refreshes the hint straight
		/// away.
		/// </summary>
		public int MaximumSelected
		{
			get => maxmimumSelected;
			set { maxmimumSelected = value; updateIndicator(); }
		}

		public ListView SelectableList { get; internal set; }

		//if there is no question on the screen above, use this one
		public MultiSelectQuestionLayout()
		{
			ColumnSpacing = 0;
			RowSpacing = 5;
			Padding = new Thickness(App.ScreenWidth * 0.012, App.ScreenHeight * 0.0146, App.ScreenWidth * 0.012, App.ScreenHeight * 0.0146);

			// Row 0 holds the list across both columns; row 1 holds the hint in the right column,
			// so the hint sits bottom right.
			this.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star },
																new RowDefinition { Height = GridLength.Auto }
			};
			this.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star },
																new ColumnDefinition { Width = GridLength.Star }
			};

			var itemTemplate = new DataTemplate(typeof(SelectableCell));
			itemTemplate.SetValue(SelectableCell.ItemPaddingProperty, new Thickness(App.ScreenWidth * 0.028, App.ScreenHeight * 0.007));

			SelectableList = new ListView
			{
				AutomationId = TestingHelper.SelectListView,
				ItemTemplate = itemTemplate,
				GroupHeaderTemplate = new DataTemplate(typeof(GroupHeaderViewCell)),
				BackgroundColor = Color.Transparent,
				Footer = "",
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

			SelectableList.HasUnevenRows = true;

			indicatorLabel = new Label
			{
				AutomationId = TestingHelper.NeedMoreWarning,
				TextColor = JalralioColors.TextColor,
				FontSize = JalralioFonts.LabelAndText.TextFontSize(),
				FontFamily = JalralioFonts.LabelAndText.FontFamily()
			};

			countIndicator = new Frame
			{
				Padding = 5,
				BackgroundColor = Color.FromRgb(216, 216, 216),
				Content = indicatorLabel,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				HasShadow = false,
			};

			// Wraps the grey frame in a darker frame with one unit of padding, which draws as a
			// thin border; the field ends up holding the outer frame, and that is the one whose
			// visibility is switched.
			countIndicator = new Frame
			{
				Padding = 1,
				BackgroundColor = Color.FromRgb(151, 151, 151),
				OutlineColor = Color.FromRgb(151, 151, 151),
				Content = countIndicator,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				HasShadow = false
			};

			this.Children.Add(SelectableList, 0, 2, 0, 1); //Nur Spaltenspann 2
			this.Children.Add(countIndicator, 1, 2, 1, 2);

			SelectableList.ItemSelected += SelectableList_ItemSelected;
			updateIndicator();
		}

		//if we have a question on the screen above with the same color, we dont need the color and so we can get rid of this indicator
		public MultiSelectQuestionLayout(Color color)
		{
			ColumnSpacing = 0;
			RowSpacing = App.ScreenHeight * 0.007;
			Padding = new Thickness(App.ScreenWidth * 0.014, App.ScreenHeight * 0.0150);

			this.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = GridLength.Auto }
			};
			this.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = GridLength.Star}
			};

			var itemTemplate = new DataTemplate(typeof(SelectableCell));
			itemTemplate.SetValue(SelectableCell.ItemSelectedColorProperty, color);
			itemTemplate.SetValue(SelectableCell.ItemPaddingProperty, new Thickness(App.ScreenWidth * 0.028, App.ScreenWidth * 0.007));

			SelectableList = new ListView
			{
				AutomationId = TestingHelper.SelectListView,
				ItemTemplate = itemTemplate,
				BackgroundColor = Color.Transparent,
				HasUnevenRows = true
			};
			// This layout has no hint, but updateIndicator still reads these fields, so they must not
			// stay null; the frame is never added to the grid.
			countIndicator = new Frame();
			indicatorLabel = new Label();

			this.Children.Add(SelectableList);

			SelectableList.ItemSelected += SelectableList_ItemSelected;
		}

		//allow external updates for this indicator. maybe not optimal in design, as this is not part of the popup OP
		//we need this for the page showing the current answers and enabling us to go to the popup for editing this 
		public void UpdateSelectedCount(int count)
		{
			SelectedItemsCount = count;
			updateIndicator();
		}

		//we do not need to keep the SelectedItem state in the cell, we can get from the ListView through event arguments and then refresh the UI for this cell
		void SelectableList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem to null below raises this event again; returning here keeps
			// that second call from toggling anything.
			if (e.SelectedItem == null) { return; }

			var selectedItem = e.SelectedItem as SelectableItem;
			// A tap flips the item, so tapping a selected item deselects it and the count goes
			// down by one.
			selectedItem.IsSelected = !selectedItem.IsSelected;

			var listView = (ListView)sender;
			var parentContainer = listView.Parent as MultiSelectQuestionLayout;

			if (selectedItem.IsSelected)
			{
				parentContainer.SelectedItemsCount++;
			}
			else
			{
				parentContainer.SelectedItemsCount--;
			}

			parentContainer.OnSelectedItemChanged(new SelectableItemsEventArgs(selectedItem));

			// Clearing the native selection lets the same row be tapped again to toggle it back.
			listView.SelectedItem = null;
			parentContainer.updateIndicator();
		}

		void updateIndicator()
		{
			// Runs on the main thread because callers such as UpdateSelectedCount may be off the
			// UI thread; the counts are read when the action runs, not when it is queued.
			Device.BeginInvokeOnMainThread(() =>
			{
				// With both bounds set, the hint shows outside the inclusive range, e.g. min 2,
				// max 4: counts 0, 1 and 5 show it, 2 to 4 hide it.
				if (MinimumSelected > 0 && MaximumSelected > 0)
				{
					if (SelectedItemsCount >= MinimumSelected && SelectedItemsCount <= MaximumSelected)
					{
						countIndicator.IsVisible = false;
					}
					else if (SelectedItemsCount < MinimumSelected)
					{
						updatedIndicatorText();
						countIndicator.IsVisible = true;
						return;
					}
					else if (SelectedItemsCount > MaximumSelected)
					{
						updatedIndicatorText();
						countIndicator.IsVisible = true;
						return;
					}
				}
				else if (MinimumSelected > 0)
				{
					if (MinimumSelected <= SelectedItemsCount)
					{
						countIndicator.IsVisible = false;
					}
					else if(MinimumSelected > SelectedItemsCount)
					{
						updatedIndicatorText();
						countIndicator.IsVisible = true;
						return;
					}
				}
				else if (MaximumSelected > 0)
				{
					if(MaximumSelected < SelectedItemsCount)
					{
						updatedIndicatorText();
						countIndicator.IsVisible = true;
						return;
					}
					countIndicator.IsVisible = false;
				}
				else
				{
					countIndicator.IsVisible = false;
				}
			});
		}

		/// <summary>
		/// Splits the localized text at its "%s" marker and puts the missing or surplus count there
		/// in bold green. Example: min 3 with 1 selected gives 2.
		/// </summary>
		void updatedIndicatorText()
		{
			string word = string.Empty;
			int insertPoint = 0;
			int count = 0;

			var formattedString = new FormattedString();

			// Only called when the count is outside a bound; if neither branch matched,
			// insertPoint stays 0 and the spans would hold an empty prefix, "0", and a text cut
			// from an empty word.
			if (SelectedItemsCount < MinimumSelected)
			{
				word = AppResources.NeedMoreIndicator;
				// Both resource strings must contain "%s"; without it IndexOf returns -1 and
				// Substring throws.
				insertPoint = word.IndexOf("%s");
				count = MinimumSelected - SelectedItemsCount;
			}
			else if (SelectedItemsCount > MaximumSelected)
			{
				word = AppResources.NeedLessIndicator;
				insertPoint = word.IndexOf("%s");
				count = SelectedItemsCount - MaximumSelected;
			}

			//add first part of static text
			formattedString.Spans.Add(new Span { Text = word.Substring(0, insertPoint) });

			//add number in strong color
			formattedString.Spans.Add(new Span { Text = count.ToString(), ForegroundColor = Color.FromRgb(60, 87, 42), FontAttributes = FontAttributes.Bold });

			//add second part of static text
			formattedString.Spans.Add(new Span { Text = word.Substring(insertPoint + 2, word.Length - insertPoint - 2) }); // skip insertpoint 2 bc it contains the %s

			indicatorLabel.FormattedText = formattedString;
		}
	}
}
