/*
 * Shows a sample customer profile across the top of a two-column grid, with two round buttons of
 * equal size side by side beneath it. The customer view gets its data by binding to
 * DisplayedCustomerProfile on the grid's binding context. The buttons are public, so callers can
 * attach handlers to them. Button size is set once, on the first layout pass that reports a
 * positive width.
 */
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	public class SampleCustomerProfileCheckLayout : Grid
	{
		/// <summary>
		/// Set once the buttons have been sized, so later size changes, such as a rotation, leave
		/// their size unchanged.
		/// </summary>
		private bool isInitialized = false;

		public Button SoundsRightButton { get; internal set; }
		public Button SomethingsWrongButton { get; internal set; }

		public SampleCustomerProfileCheckLayout()
		{
			ColumnSpacing = 10;
			RowSpacing = 5;
			Padding = new Thickness(15, 10, 15, 10);

			// Row 0 holds the customer view, row 1 is an empty 20-unit spacer, and row 2 takes the
			// remaining height for the buttons.
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = 20 },
                new RowDefinition { Height = GridLength.Star }
			};

			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = GridLength.Star },
				new ColumnDefinition { Width = GridLength.Star },
			};

            var sampleCustomer = new CustomerView(false) { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Transparent };

            SoundsRightButton = new Button
            {
                Text = AppResources.TextThisSoundsRightButton,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = JalralioColors.GreenButton
            };
            SoundsRightButton.Effects.Add(Effect.Resolve("JalralioCommunity.ButtonRemoveAllCapsEffect"));

            SomethingsWrongButton = new Button
            {
                Text = AppResources.TextSomethingWrongButton,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = JalralioColors.GreenButton
            };
            SomethingsWrongButton.Effects.Add(Effect.Resolve("JalralioCommunity.ButtonRemoveAllCapsEffect"));

			// Columns 0–2 and rows 0–1 place the customer view across both columns of the first
			// row; the buttons then go one per column in the last row.
			Children.Add(new StackLayout { Children = { sampleCustomer }, BackgroundColor = Color.Transparent }, 0, 2, 0, 1);
			Children.Add(SomethingsWrongButton, 0, 1, 2, 3);
			Children.Add(SoundsRightButton, 1, 2, 2, 3);

			sampleCustomer.SetBinding(CustomerView.SampleCustomerProperty, "DisplayedCustomerProfile");

            SoundsRightButton.Effects.Add(Effect.Resolve("JalralioCommunity.MultilineButton"));
            SomethingsWrongButton.Effects.Add(Effect.Resolve("JalralioCommunity.MultilineButton"));
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			if (isInitialized)
			{
				base.OnSizeAllocated(width, height);
				return;
			}

			// A pass with zero width skips sizing without setting the flag, so sizing waits for a
			// real width.
			if (width > 0)
			{
				var gapWidth = Padding.Left + Padding.Right + ColumnSpacing;

				// Half the width left after padding and spacing is snapped to a fixed size. For
				// example, a width of 500 gives (500 − 40) / 2 = 230, which falls in the 200–400
				// band and becomes 200.
				var buttonWidth = (width - gapWidth) / 2;

                if (buttonWidth < 200)
                {
                    buttonWidth = 125;
                }
                else if (buttonWidth < 400)
                {
                    buttonWidth = 200;
                }
                else if (buttonWidth < 600)
                    buttonWidth = 300;
                else
                {
                    buttonWidth = 400;
                }

                SoundsRightButton.WidthRequest = buttonWidth;
                SoundsRightButton.HeightRequest = buttonWidth;
				// A radius of half the equal width and height draws each button as a circle.
				SoundsRightButton.BorderRadius = (int)(buttonWidth / 2);

                SomethingsWrongButton.WidthRequest = buttonWidth;
                SomethingsWrongButton.HeightRequest = buttonWidth;
                SomethingsWrongButton.BorderRadius = (int)(buttonWidth / 2);

				isInitialized = true;
			}

			base.OnSizeAllocated(width, height);
		}
	}
}
