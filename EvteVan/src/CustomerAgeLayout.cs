/*
 * A grid for choosing a customer age range. A range slider sits between a baby icon and an adult
 * icon, with its lower, upper and maximum values bound to view-model properties. Above the slider,
 * labels show the lower and upper ages. Below it are a caption for the minimum age, a bound
 * caption for the maximum age, and a hint to tap. Tapping the hint or either age label parses the
 * current label texts, opens a range-input popup seeded with them, and writes the popup's result
 * back to the labels, whose two-way bindings pass it on.
 */
using System;
using Xamarin.Forms;
using Xamarin.RangeSlider.Forms;
using FFImageLoading.Forms;
using EvteVan.Localization;

namespace EvteVan
{
    public class CustomerAgeLayout : Grid
    {
        Label lowerAgeTitle;
        Label upperAgeTitle;
        TapGestureRecognizer editTap;

        public CustomerAgeLayout()
        {
            // Spacing and padding scale with the screen size, so on a 400-wide screen the column
            // spacing is 9.6.
            this.ColumnSpacing = App.ScreenWidth * 0.024;
            this.RowSpacing = App.ScreenHeight * 0.007;
            this.Padding = new Thickness(App.ScreenWidth * 0.024, App.ScreenHeight * 0.043, App.ScreenWidth * 0.024, App.ScreenHeight * 0.014);

            // Six rows: row 0 holds the age title, row 1 the slider, row 2 the captions and row 3
            // the hint, while row 4 stretches to take leftover height.
            this.RowDefinitions = new RowDefinitionCollection {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            };

            // The outer columns are as wide as the icons, and the slider spans both star columns
            // between them.
            this.ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = (App.ScreenWidth * 0.097) },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = (App.ScreenWidth  * 0.097)},
            };

            // MaximumValue is set by the binding further down, and the fixed values here only hold
            // until the bindings apply.
            RangeSlider slider = new RangeSlider
            {
                StepValue = 1,
                MinimumValue = 0,
                StepValueContinuously = false,
                LowerValue = 0,
                UpperValue = 65,
                ActiveColor = Helpers.JalralioColors.GreenButton,
            };

            // "?" marks an age that has no value yet, and EnterCustomRange reads any text
            // containing it as 0.
            lowerAgeTitle = new Label { Text = "?", TextColor = Color.Black, VerticalOptions = LayoutOptions.Center };
            upperAgeTitle = new Label { Text = "?", VerticalOptions = LayoutOptions.Center, TextColor = Color.Black };

            // Children are indexed in the order they are added: 0 is this title row, 1 to 3 are
            // the icons and slider, and 4 to 6 are the three lower labels.
            this.Children.Add(new StackLayout
            {
                Spacing = 2,
                Margin = new Thickness(0, 0, 0, App.ScreenHeight * 0.029),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    lowerAgeTitle, new Label { Text = AppResources.TextTo.ToLower(), TextColor = Color.Black, VerticalOptions = LayoutOptions.CenterAndExpand },
                    upperAgeTitle, new Label { Text = AppResources.CustomerAnalysisPsAge.Replace("%s", ""), TextColor = Color.Black, VerticalOptions = LayoutOptions.CenterAndExpand }
                }
            }, 0, 4, 0, 1);

            this.Children.Add(new CachedImage { HeightRequest = App.ScreenHeight * 0.058, WidthRequest = (App.ScreenWidth * 0.097), Source = "icon_baby.png", HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand }, 0, 1, 1, 2);
            this.Children.Add(slider, 1, 3, 1, 2);
            this.Children.Add(new CachedImage { HeightRequest = App.ScreenHeight * 0.058, WidthRequest = (App.ScreenWidth * 0.097), Source = "icon_adult.png", HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand }, 3, 4, 1, 2);

            // The placeholder is filled with 0 to match the slider's MinimumValue.
            this.Children.Add(new Label { Text = AppResources.CustomerAnalysisPsAge.Replace("%s", string.Format("{0}", 0)), HorizontalOptions = LayoutOptions.Start, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), TextColor = Color.Black }, 0, 4, 2, 3);
            // Children[5]: its text comes only from the UpperAgeDisplayText binding.
            this.Children.Add(new Label { HorizontalOptions = LayoutOptions.End, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), TextColor = Color.Black }, 0, 4, 2, 3);

            // Children[6]: the tap hint, which gets the shared tap recognizer.
            this.Children.Add(new Label { Margin = new Thickness(App.ScreenWidth * 0.048, 0, App.ScreenWidth * 0.048, 0), Text = AppResources.TextTouchHereInputCustomRange, LineBreakMode = LineBreakMode.WordWrap, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Black }, 0, 4, 3, 4);

            slider.Effects.Add(Effect.Resolve("JalralioCommunity.GreenDualRangeEffect"));

            slider.SetBinding(RangeSlider.LowerValueProperty, "LowerCustomerAge", BindingMode.TwoWay);
            slider.SetBinding(RangeSlider.UpperValueProperty, "UpperCustomerAge", BindingMode.TwoWay);
            slider.SetBinding(RangeSlider.MaximumValueProperty, "UpperAgeMax", BindingMode.OneWay);
            // The index depends on the order of the Children.Add calls above, so reordering them
            // rebinds a different view.
            this.Children[5].SetBinding(Label.TextProperty, "UpperAgeDisplayText", BindingMode.Default);

            // Two-way, as in CustomerSalaryLayout, so that the range typed in the popup reaches the
            // view model.
            lowerAgeTitle.SetBinding(Label.TextProperty, "LowerCustomerAgeTitle", BindingMode.TwoWay);
            upperAgeTitle.SetBinding(Label.TextProperty, "UpperCustomerAgeTitle", BindingMode.TwoWay);

            if (Device.RuntimePlatform == Device.iOS)
            {
                lowerAgeTitle.BackgroundColor = Color.Transparent;
                upperAgeTitle.BackgroundColor = Color.Transparent;
            }

            // One recognizer is shared by the hint and both age labels, so a tap on any of them
            // opens the same popup.
            editTap = new TapGestureRecognizer();
            editTap.Tapped += EnterCustomRange;
            this.Children[6].GestureRecognizers.Add(editTap);
            lowerAgeTitle.GestureRecognizers.Add(editTap);
            upperAgeTitle.GestureRecognizers.Add(editTap);
        }

        private async void EnterCustomRange(object sender, EventArgs e)
        {
            var lowerAgeValue = 0.0;
            var upperAgeValue = 0.0;

            var lowerAgeString = lowerAgeTitle.Text;
            var upperAgeString = upperAgeTitle.Text;

            // Text with "?" keeps the value 0, and so does text that fails to parse, because
            // TryParse sets its out value to 0 on failure. For example, "18" gives 18 and "?"
            // gives 0.
            if (!lowerAgeString.Contains("?"))
            {
                double.TryParse(lowerAgeString, out lowerAgeValue);
            }

            if (!upperAgeString.Contains("?"))
            {
                double.TryParse(upperAgeString, out upperAgeValue);
            }

            // The popup opens with the current ages, so an unset range opens as 0 to 0.
            var enterRangePopupPage = RangeInputPopupPage.Create(AppResources.CustomerAnalysisLowerAge, AppResources.CustomerAnalysisUpperAge, false, lowerAgeValue, upperAgeValue);

            var result = await enterRangePopupPage.Show();

            // A null result leaves both labels unchanged.
            if (result != null)
            {
                // Label texts are set on the main thread, and their two-way bindings carry the new
                // values to the view model.
                Device.BeginInvokeOnMainThread(() =>
                {
                    lowerAgeTitle.Text = result.LowValue.ToString();
                    upperAgeTitle.Text = result.HighValue.ToString();
                });
            }
        }

        /// <summary>
        /// On a focus event, clears a lone "?" so typing starts empty, and puts "?" back when the
        /// text is blank or whitespace.
        /// </summary>
        private void checkForQuestionMark(object sender, FocusEventArgs e)
        {
            var editor = sender as JalralioEditor;

            if (editor?.Text == "?")
            {
                editor.Text = "";
            }
            else if (string.IsNullOrWhiteSpace(editor?.Text))
            {
                editor.Text = "?";
            }
        }
    }
}
