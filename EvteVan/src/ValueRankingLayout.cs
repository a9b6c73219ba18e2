/*
 * Lays out the two comparison buttons used while ranking, bound by name to the view model's left
 * and right texts and commands. The buttons start with sizes taken as fractions of the screen. The
 * first size allocation with a positive width replaces those with two equal square buttons whose
 * corner radius is half their side, so they draw as circles. Later allocations keep that size and
 * only run the base layout.
 */
using Jalralio.Common;
using EvteVan.Extensions;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    public class ValueRankingLayout : Grid
    {
        /// <summary>
        /// Set once the buttons are sized from the first real width, so later allocations do not
        /// resize them.
        /// </summary>
        bool isInitialized = false;

        public CustomButton LeftButton { get; set; }
        public CustomButton RightButton { get; set; }

        public ValueRankingLayout()
        {
            ColumnSpacing = 0;
            // Spacing and padding are fractions of the screen size, so they scale with the device.
            RowSpacing = App.ScreenHeight * 0.0109;
            Padding = new Thickness(App.ScreenWidth * 0.0083, App.ScreenHeight * 0.0109, App.ScreenWidth * 0.0083, App.ScreenHeight * 0.0109);
            VerticalOptions = LayoutOptions.FillAndExpand;
            
            // Star heights split the space 70 to 30; the buttons sit at the bottom of the top row.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(70, GridUnitType.Star) },
                new RowDefinition { Height = new GridLength(30, GridUnitType.Star) }
            };

            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition(), new ColumnDefinition()
            };

            LeftButton = new CustomButton
            {
                WidthRequest = App.ScreenWidth * 0.25,
                HeightRequest = App.ScreenHeight * 0.164,
                AutomationId = TestingHelper.RankingLeft,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                TextColor = Color.White,
                BackgroundColor = JalralioColors.GreenButton,
                FontSize = App.ScreenWidth * 0.05,
                FontFamily = JalralioFonts.RoundButton.FontFamily()
            };

            RightButton = new CustomButton
            {
                WidthRequest = App.ScreenWidth * 0.25,
                HeightRequest = App.ScreenHeight * 0.164,
                AutomationId = TestingHelper.RankingRight,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                TextColor = Color.White,
                BackgroundColor = JalralioColors.GreenButton,
                FontSize = App.ScreenWidth * 0.05,
                FontFamily = JalralioFonts.RoundButton.FontFamily()
            };
            Label progressLabel = new Label
            {
                Margin = new Thickness
                {
                    Top = App.ScreenHeight * 0.049
                },
                FontAttributes = FontAttributes.Bold,
                TextColor = JalralioColors.JalralioGreen,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
                FontSize = JalralioFonts.PageCounterText.FontSize(),
                FontFamily = JalralioFonts.PageCounterText.FontFamily()
            };

            // Left button in column 0, right button in column 1, both in row 0.
            Children.Add(LeftButton, 0, 0);
            Children.Add(RightButton, 1, 0);

            progressLabel.SetBinding(Label.TextProperty, "ValueComparinsonIndexString");
            // Text and command come from the binding context by property name, so each tap runs
            // the view model's command for that side.
            LeftButton.SetBinding(Button.TextProperty, "LeftCircleText");
            LeftButton.SetBinding(Button.CommandProperty, "LeftButtonCommand");
            RightButton.SetBinding(Button.TextProperty, "RightCircleText");
            RightButton.SetBinding(Button.CommandProperty, "RightButtonCommand");
        }
        
        protected override void OnSizeAllocated(double width, double height)
        {
            // After the first sizing, only the base layout runs.
            if (isInitialized)
            {
                base.OnSizeAllocated(width, height);
                return;
            }

            // A width of 0 or less skips sizing and leaves the flag false, so a later allocation
            // tries again.
            if (width > 0)
            {
                // Horizontal padding and column spacing are taken off the width, the rest is
                // halved for the two columns and scaled to 80%. With width 360, padding about 3
                // per side and spacing 0, the side is (360 − 6) / 2 × 0.8 ≈ 141.6.
                double availableWidth = Padding.Left + Padding.Right + ColumnSpacing;
                double buttonSize = (width - availableWidth) / 2;
                buttonSize = buttonSize * 0.8;

                LeftButton.WidthRequest = buttonSize;
                LeftButton.HeightRequest = buttonSize;
                // A radius of half the side, 70 for a 141.6 side, rounds the button into a circle.
                LeftButton.BorderRadius = (int)(buttonSize / 2);

                RightButton.WidthRequest = buttonSize;
                RightButton.HeightRequest = buttonSize;
                RightButton.BorderRadius = (int)(buttonSize / 2);

                isInitialized = true;
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
