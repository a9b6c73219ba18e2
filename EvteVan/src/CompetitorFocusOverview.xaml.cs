/*
 * Builds in code a scrollable grid that sets eight focus rows against three competitor columns,
 * with thin gray divider lines and tilted competitor names in a header row. Every label is
 * data-bound to the view's BindingContext, and each cell label is kept in its own field.
 */
using Xamarin.Forms;

namespace EvteVan
{
	public partial class CompetitorFocusOverview : ScrollView
	{
		/// <summary>
		/// Focus k sits in the 50-pixel row 2k, with a 1-pixel divider row 2k-1 above it and row 17
		/// closing the last one. For example, focus 3 uses row 6. Column 0 holds the focus names
		/// and columns 2, 4 and 6 hold the cells.
		/// </summary>
		private void InitializeComponent()
		{
			var layout = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0,
				Padding = new Thickness(10, 10, 0, 10),
				BackgroundColor = GetResourceColor("BackgroundGray")
			};

			layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			for (int focus = 1; focus <= 8; focus++)
			{
				layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			}
			layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
			layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

			for (int row = 1; row <= 17; row += 2)
			{
				AddHorizontalAxis(layout, row);
			}
			AddVerticalAxis(layout, 1);
			AddVerticalAxis(layout, 3);
			AddVerticalAxis(layout, 5);

			AddDiagonalAxis(layout, 1);
			AddCompetitorName(layout, 3, "FirstCompetitorName");
			AddDiagonalAxis(layout, 3);
			AddCompetitorName(layout, 5, "SecondCompetitorName");
			AddDiagonalAxis(layout, 5);
			AddCompetitorName(layout, 7, "ThirdCompetitorName");

			for (int focus = 1; focus <= 8; focus++)
			{
				AddFocusName(layout, focus * 2, "Focus" + focus);
			}

			firstCompetitorFocus1 = AddFocusLabel(layout, 2, 2, "FirstCompetitorFocus1");
			secondCompetitorFocus1 = AddFocusLabel(layout, 2, 4, "SecondCompetitorFocus1");
			thirdCompetitorFocus1 = AddFocusLabel(layout, 2, 6, "ThirdCompetitorFocus1");
			firstCompetitorFocus2 = AddFocusLabel(layout, 4, 2, "FirstCompetitorFocus2");
			secondCompetitorFocus2 = AddFocusLabel(layout, 4, 4, "SecondCompetitorFocus2");
			thirdCompetitorFocus2 = AddFocusLabel(layout, 4, 6, "ThirdCompetitorFocus2");
			firstCompetitorFocus3 = AddFocusLabel(layout, 6, 2, "FirstCompetitorFocus3");
			secondCompetitorFocus3 = AddFocusLabel(layout, 6, 4, "SecondCompetitorFocus3");
			thirdCompetitorFocus3 = AddFocusLabel(layout, 6, 6, "ThirdCompetitorFocus3");
			firstCompetitorFocus4 = AddFocusLabel(layout, 8, 2, "FirstCompetitorFocus4");
			secondCompetitorFocus4 = AddFocusLabel(layout, 8, 4, "SecondCompetitorFocus4");
			thirdCompetitorFocus4 = AddFocusLabel(layout, 8, 6, "ThirdCompetitorFocus4");
			firstCompetitorFocus5 = AddFocusLabel(layout, 10, 2, "FirstCompetitorFocus5");
			secondCompetitorFocus5 = AddFocusLabel(layout, 10, 4, "SecondCompetitorFocus5");
			thirdCompetitorFocus5 = AddFocusLabel(layout, 10, 6, "ThirdCompetitorFocus5");
			firstCompetitorFocus6 = AddFocusLabel(layout, 12, 2, "FirstCompetitorFocus6");
			secondCompetitorFocus6 = AddFocusLabel(layout, 12, 4, "SecondCompetitorFocus6");
			thirdCompetitorFocus6 = AddFocusLabel(layout, 12, 6, "ThirdCompetitorFocus6");
			firstCompetitorFocus7 = AddFocusLabel(layout, 14, 2, "FirstCompetitorFocus7");
			secondCompetitorFocus7 = AddFocusLabel(layout, 14, 4, "SecondCompetitorFocus7");
			thirdCompetitorFocus7 = AddFocusLabel(layout, 14, 6, "ThirdCompetitorFocus7");
			firstCompetitorFocus8 = AddFocusLabel(layout, 16, 2, "FirstCompetitorFocus8");
			secondCompetitorFocus8 = AddFocusLabel(layout, 16, 4, "SecondCompetitorFocus8");
			thirdCompetitorFocus8 = AddFocusLabel(layout, 16, 6, "ThirdCompetitorFocus8");

			Content = layout;
		}

		private static Color GetResourceColor(string key)
		{
			// The key must exist in the application resources and hold a Color, or this lookup
			// fails.
			return (Color)Application.Current.Resources[key];
		}

		private static void AddHorizontalAxis(Grid layout, int row)
		{
			var axis = new BoxView
			{
				HeightRequest = 1,
				BackgroundColor = GetResourceColor("AxisGray")
			};
			Grid.SetRow(axis, row);
			Grid.SetColumn(axis, 0);
			// Spans columns 0–6, covering the name column and all three cells.
			Grid.SetColumnSpan(axis, 7);
			layout.Children.Add(axis);
		}

		private static void AddVerticalAxis(Grid layout, int column)
		{
			var axis = new BoxView
			{
				WidthRequest = 1,
				BackgroundColor = GetResourceColor("AxisGray")
			};
			Grid.SetRow(axis, 1);
			// Rows 1–16 run from the first divider to the last focus row.
			Grid.SetRowSpan(axis, 16);
			Grid.SetColumn(axis, column);
			layout.Children.Add(axis);
		}

		private static void AddDiagonalAxis(Grid layout, int column)
		{
			var axis = new BoxView
			{
				WidthRequest = 1,
				HeightRequest = 50,
				HorizontalOptions = LayoutOptions.Center,
				Rotation = 40,
				Margin = new Thickness(-20, 0, 0, -7),
				BackgroundColor = GetResourceColor("AxisGray")
			};
			Grid.SetRow(axis, 0);
			Grid.SetColumn(axis, column);
			Grid.SetColumnSpan(axis, 2);
			layout.Children.Add(axis);
		}

		private static void AddCompetitorName(Grid layout, int column, string path)
		{
			var label = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				Rotation = -50,
				Margin = new Thickness(-20, 0, 0, -40),
				HorizontalOptions = LayoutOptions.Center
			};
			label.SetBinding(Label.TextProperty, path);
			Grid.SetRow(label, 0);
			Grid.SetColumn(label, column);
			Grid.SetColumnSpan(label, 2);
			layout.Children.Add(label);
		}

		private static void AddFocusName(Grid layout, int row, string path)
		{
			var label = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			label.SetBinding(Label.TextProperty, path);
			Grid.SetRow(label, row);
			Grid.SetColumn(label, 0);
			layout.Children.Add(label);
		}

		private static FontAwesomeLabel AddFocusLabel(Grid layout, int row, int column, string name)
		{
			var label = new FontAwesomeLabel
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			label.SetBinding(Label.TextProperty, name);
			// For example, the cell "FirstCompetitorFocus3" takes its color from
			// "FirstCompetitorFocus3Color".
			label.SetBinding(Label.TextColorProperty, name + "Color");
			// The cell's name is the command parameter, so one shared ToggleCheckCommand can tell
			// which cell was tapped.
			var tapGestureRecognizer = new TapGestureRecognizer { CommandParameter = name };
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleCheckCommand");
			label.GestureRecognizers.Add(tapGestureRecognizer);
			Grid.SetRow(label, row);
			Grid.SetColumn(label, column);
			layout.Children.Add(label);
			return label;
		}
	}
}
