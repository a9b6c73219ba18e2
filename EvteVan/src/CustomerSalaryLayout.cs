/*
 * Builds a salary-range editor on an eight-row, four-column grid sized from App.ScreenWidth and
 * App.ScreenHeight. It holds a "lower to upper" title, two icons, a currency range slider between
 * value labels, a day/week/month/year segmented control and a tappable prompt. Values flow through
 * bindings to the inherited binding context, mostly two-way, so the slider, period and title
 * labels both show and write view-model state. Tapping the prompt or either title opens a range
 * popup seeded from the titles' text. Its rounded result is written back into the titles, and
 * their two-way bindings pass it on.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using EvteVan.Localization;
using EvteVan.Helpers;
using Xamarin.RangeSlider.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.RangeSlider.Common;

namespace EvteVan
{
    public class CustomerSalaryLayout : Grid
    {
        /// <summary>
        /// The title labels are fields because EnterCustomSalary reads and rewrites their text
        /// after construction.
        /// </summary>
        private readonly Label lowerSalaryTitle;
        private readonly Label upperSalaryTitle;
        private TapGestureRecognizer editTap;

        public CustomerSalaryLayout()
        {
            // Row 4 holds the period control. It sizes to its content except on Android, where it
            // gets a fixed 60 units.
            var periodTableFixSpace = GridLength.Auto;

            if (Device.RuntimePlatform == Device.Android)
            {
                periodTableFixSpace = 60;
            }

            // Spacing and padding scale with the screen. For a 400-wide, 700-tall screen: column
            // spacing 9.6, row spacing 4.9, and padding 9.6 at the sides, 30.1 on top and 9.8 at
            // the bottom.
            this.ColumnSpacing = App.ScreenWidth * 0.024;
            this.RowSpacing = App.ScreenHeight * 0.007;
            this.Padding = new Thickness(App.ScreenWidth * 0.024, App.ScreenHeight * 0.043,
                                                      App.ScreenWidth * 0.024, App.ScreenHeight * 0.014);

            #region Grid Definitions
            var rowDefinitions = new RowDefinitionCollection();
            rowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });         // 0: Salary title
            // Row 1 is 4.3% of screen height, the same as the icons' HeightRequest, so the icons
            // fill it exactly.
            rowDefinitions.Add(new RowDefinition { Height = App.ScreenHeight * 0.043 });// 1: Money bags
            rowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });         // 2: Salary values and slider
            rowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });         // 3: Period label
            rowDefinitions.Add(new RowDefinition { Height = periodTableFixSpace });               // 4: Period Table
            rowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });         // 5: Custom Range
            rowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });         // 6: Spacing
            rowDefinitions.Add(new RowDefinition { Height = GridLength.Star });         // 7: Blank Space
            this.RowDefinitions = rowDefinitions;

            var columnDefinitions = new ColumnDefinitionCollection();
            // Columns 0 and 3 are fixed at 9.7% and 19.4% of screen width. The two star columns
            // split what remains equally, and the slider spans both.
            columnDefinitions.Add(new ColumnDefinition { Width = App.ScreenWidth * 0.097 });    // 0: Lower Salary value and Custom Salary Bag Icon
            columnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });            // 1: Salary Graph space
            columnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });            // 2: Salary Graph space
            columnDefinitions.Add(new ColumnDefinition { Width = App.ScreenWidth * 0.194 });    // 3: Upper Salary value
            this.ColumnDefinitions = columnDefinitions;
            #endregion

            #region Slider and labels
            // The slider moves in steps of 5000 from 0. Its lower, upper and maximum values are
            // replaced by the bindings below once a context is present, and its thumb labels show
            // whole-currency text.
            var salarySlider = new RangeSlider
            {
                StepValue = 5000,
                MinimumValue = 0,
                LowerValue = 10000,
                ActiveColor = JalralioColors.GreenButton,
                FormatLabel = (thumb, val) => val.ToString("C0"),
            };

            var lowLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.End,
            };

            // "?" marks a title with no value yet. EnterCustomSalary skips parsing any title
            // containing it, which leaves 0 for the popup.
            lowerSalaryTitle = new Label
            {
                Text = "?",
                VerticalOptions = LayoutOptions.Center,
                TextColor = JalralioColors.JalralioGreen,
                FontAttributes = FontAttributes.Bold,
            };

            upperSalaryTitle = new Label
            {
                Text = "?",
                VerticalOptions = LayoutOptions.Center,
                TextColor = JalralioColors.JalralioGreen,
                FontAttributes = FontAttributes.Bold,
            };

            #endregion

            #region Images and Entry Info

            // Money Bag Icon
            var upperSalaryIcon = new SvgCachedImage()
            {
                HeightRequest = App.ScreenHeight * 0.043,
                WidthRequest = App.ScreenWidth * 0.072,
                Source = "icon_coin.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
            };

            var lowerSalaryIcon = new SvgCachedImage()
            {
                HeightRequest = App.ScreenHeight * 0.043,
                WidthRequest = App.ScreenWidth * 0.072,
                Source = "icon_moneybag.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
            };

            // Bottom Salary Labels
            var lowerSalary = new Label
            {
                Text = "$0",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.Black,
                Margin = new Thickness(App.ScreenWidth * 0.048, 0, 0, 0),
            };

            var upperSalaryInput = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
            };

            var periodLabel = new Label
            {
                Text = AppResources.TextPer,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            // Period Control
            var periodControl = new SegmentedControl()
            {
                TintColor = JalralioColors.JalralioGreen,
                Margin = new Thickness(App.ScreenWidth * 0.048, 10),
                Children =
                {
                    new SegmentedControlOption( AppResources.TextDay),
                    new SegmentedControlOption( AppResources.TextWeek),
                    new SegmentedControlOption( AppResources.TextMonth),
                    new SegmentedControlOption( AppResources.TextYear),
                },
            };

            // Custom Entry Label
            var customRangeInputTitle = new Label()
            {
                Margin = new Thickness(App.ScreenWidth * 0.048, 0),
                Text = AppResources.TextTouchHereInputCustomRange,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            #endregion

            #region Salary Title Layout

            // Horizontal row reading lower title, a lower-cased "to", then upper title, with extra
            // space below it before the icon row.
            var salaryTitleLayout = new StackLayout
            {
                Spacing = 2,
                Margin = new Thickness(0, 0, 0, App.ScreenHeight * 0.029),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    lowerSalaryTitle,
                    new Label { Text = AppResources.TextTo.ToLower(), TextColor = Color.Black, HorizontalOptions = LayoutOptions.CenterAndExpand },
                    upperSalaryTitle,
                }
            };
            #endregion

            #region Add Children to layout

            // Arguments are left column, right column, top row and bottom row, each right/bottom
            // exclusive. This title spans columns 0–3 in row 0.
            this.Children.Add(salaryTitleLayout,                    0, 4, 0, 1);
            // upperSalaryIcon sits at the left in column 0 and lowerSalaryIcon at the right in
            // column 3, both in row 1.
            this.Children.Add(upperSalaryIcon,                      0, 1, 1, 2);
            this.Children.Add(lowerSalaryIcon,                      3, 4, 1, 2);
            this.Children.Add(lowerSalary,                          0, 1, 2, 3);
            // The slider spans columns 1–2 of row 2, between the lower value label and the bound
            // upper display text.
            this.Children.Add(salarySlider,                         1, 3, 2, 3);
            this.Children.Add(upperSalaryInput,                     3, 4, 2, 3);
            this.Children.Add(periodLabel,                          0, 4, 3, 4);
            this.Children.Add(periodControl,                        0, 4, 4, 5);
            this.Children.Add(customRangeInputTitle,                0, 4, 5, 6);
            #endregion

            #region Bindings
            // Two-way, so dragging a thumb writes LowerCustomerSalary or UpperCustomerSalary, and
            // view-model changes move the thumbs.
            salarySlider.SetBinding(RangeSlider.LowerValueProperty, "LowerCustomerSalary", BindingMode.TwoWay);
            salarySlider.SetBinding(RangeSlider.UpperValueProperty, "UpperCustomerSalary", BindingMode.TwoWay);
            salarySlider.SetBinding(RangeSlider.MaximumValueProperty, "UpperSalaryMax", BindingMode.TwoWay);
            upperSalaryInput.SetBinding(Label.TextProperty, "UpperSalaryDisplayText");
            periodControl.SetBinding(SegmentedControl.SelectedSegmentProperty, "SalaryPeriod", BindingMode.TwoWay);
            // Two-way text bindings: when EnterCustomSalary assigns Text, the new strings are
            // pushed to LowerSalaryFormatted and UpperSalaryFormatted.
            lowerSalaryTitle.SetBinding(Label.TextProperty, "LowerSalaryFormatted", BindingMode.TwoWay);
            upperSalaryTitle.SetBinding(Label.TextProperty, "UpperSalaryFormatted", BindingMode.TwoWay);
            #endregion

            // Attaches a platform effect looked up by its registered name.
            salarySlider.Effects.Add(Effect.Resolve("JalralioCommunity.GreenDualRangeEffect"));
            // One recognizer is shared by the prompt and both title labels, so tapping any of the
            // three opens the same popup.
            editTap = new TapGestureRecognizer();
            editTap.Tapped += EnterCustomSalary;
            customRangeInputTitle.GestureRecognizers.Add(editTap);
            lowerSalaryTitle.GestureRecognizers.Add(editTap);
            upperSalaryTitle.GestureRecognizers.Add(editTap);
        }

        /// <summary>
        /// Only defers to the base grid, so layout stays as Grid computes it.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// The popup opens with current values, and edits return through the titles' text. Example:
        /// titles "$12,500" and "?" parse to 12500 and 0 under a dollar-formatted culture. If the
        /// popup then returns 12499.6 and 30000.2, the titles become "$12,500" and "$30,000". A
        /// null result leaves both titles untouched.
        /// </summary>
        private async void EnterCustomSalary(object sender, EventArgs e)
        {
            double lowerSalary = 0;
            double upperSalary = 0;

            string lowerString = lowerSalaryTitle.Text;
            string upperString = upperSalaryTitle.Text;

            if (!lowerString.Contains("?"))
            {
                // Passing a null provider means the current culture decides the currency symbol
                // and separators. If parsing fails, lowerSalary is set to 0.
                double.TryParse(lowerString, NumberStyles.Currency, null, out lowerSalary);
            }

            if (!upperString.Contains("?"))
            {
                double.TryParse(upperString, NumberStyles.Currency, null, out upperSalary);
            }
            // The two AppResources strings label the popup's fields, and the parsed values seed
            // them. The popup is marked as currency input before being shown.
            var myView = RangeInputPopupPage.Create(AppResources.CustomerAnalysisLowerSalary, AppResources.CustomerAnalysisUpperSalary, true, lowerSalary, upperSalary);
            myView.ViewModel.IsCurrency = true;
            var results = await myView.Show();

            if (results != null)
            {
                // Math.Round with no mode uses banker's rounding, so 12500.5 becomes 12500 and
                // 12501.5 becomes 12502.
                var fromVal = Math.Round(results.LowValue, 0);
                var toVal = Math.Round(results.HighValue, 0);

                lowerSalaryTitle.Text = fromVal.ToString("C0");
                upperSalaryTitle.Text = toVal.ToString("C0");
            }
        }

        /// <summary>
        /// Swaps the "?" placeholder on a JalralioEditor. If its text is "?", it is cleared so
        /// typing starts empty; if it is blank or whitespace, it becomes "?" again.
        /// </summary>
        private void checkForQuestionMark(object sender, FocusEventArgs e)
        {
            JalralioEditor entry = sender as JalralioEditor;

            if (entry?.Text == "?")
            {
                entry.Text = "";
            }
            else if (string.IsNullOrWhiteSpace(entry?.Text))
            {
                entry.Text = "?";
            }
        }

        /// <summary>
        /// Formats a thumb value as currency with no decimals, matching the slider's own
        /// FormatLabel. For example, 15000 becomes "$15,000" in a US-dollar culture.
        /// </summary>
        private string FormatLabel(Thumb thumb, float val) => val.ToString("C0");
    }
}
