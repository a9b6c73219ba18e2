/*
 * Shows a modal popup that edits one filter field and returns the user's choice to an awaiting
 * caller. SetupUi builds the layout once in the constructor, and the Color and PopupField setters
 * restyle it or swap the field in afterward. Show pushes the page and waits on a completion source
 * that one of the three button handlers completes. Each handler is guarded by a click flag, and
 * Show resets that flag after popping the page.
 */
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Layouts.Filters;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvteVan.UI.Pages.Popup_Pages
{
    public class BaseFiltersPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Created anew by each Show call and completed by one button handler; its string becomes
        /// Show's return value: the field value on save, an empty string for Do Not Use, or the
        /// localized cancel text.
        /// </summary>
        private TaskCompletionSource<string> _tcs;
        private Button saveButton;
        private Button cancelButton;
        private Button doNotUseButton;
        private Grid content;
        private Frame popupFrame;
        private Label popupQuestionLabel;
        private BaseFieldLayout popupField = new BaseFieldLayout();
        private BoxView contentSeparator;
        private Color color;
        private readonly BaseFiltersPopupViewModel viewModel;

        /// <summary>
        /// The first button handler sets this to false, so a second tap cannot complete the same
        /// task twice, which SetResult would reject with an exception; Show sets it back to true
        /// only after the popup is removed.
        /// </summary>
        private bool enableClick = true;
        public BaseFiltersPopupPage()
        {
            viewModel = new BaseFiltersPopupViewModel();
            SetupUi();
        }
        private void SetupUi()
        {
            // Four percent of screen width, used as the question label's font size; on a screen
            // 400 units wide that is 16.
            var padding = App.ScreenWidth * 0.04;

            // Rows are a top gap of 5% of width, the popup frame, a 1% gap, the close button, and
            // a star row that takes the remaining height so the content stays near the top.
            var grid = new Grid()
            {
                Padding = new Thickness(App.ScreenWidth * 0.056, 0),
                RowDefinitions =
                    {
                        new RowDefinition { Height = App.ScreenWidth * 0.05},
                        new RowDefinition { Height = GridLength.Auto},
                        new RowDefinition { Height = App.ScreenWidth* 0.01},
                        new RowDefinition { Height = GridLength.Auto},
                        new RowDefinition { Height = GridLength.Star },
                    },
                RowSpacing = 0
            };
            // A radius of half the button height gives fully rounded ends; with a screen height of
            // 800 the button is 56 tall and the radius 28.
            saveButton = new Button
            {
                WidthRequest = App.ScreenWidth * 0.3,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ScreenHeight * 0.07,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.035),
                TextColor = JalralioColors.JalralioWhite,
                Text = AppResources.TemporarilyActionSave.ToUpper(),
            };
            doNotUseButton = new Button
            {
                WidthRequest = App.ScreenWidth * 0.3,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ScreenHeight * 0.07,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.035),
                TextColor = JalralioColors.JalralioWhite,
                Text = AppResources.DoNotUse.ToUpper(),
                BackgroundColor = Color.DarkGray
            };
            // Width and height are both 7% of screen height and the radius is half of that, so the
            // close button is drawn as a circle.
            cancelButton = new Button
            {
                Text = FontAwesomeIcons.Close,
                TextColor = JalralioColors.JalralioWhite,
                BorderColor = Color.Transparent,
                BorderWidth = 1,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.035),
                FontFamily = JalralioFonts.FontFamilyAwesome(),
                FontSize = JalralioFonts.RoundButtonSmall.FontSize(),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = App.ScreenHeight * 0.07,
                WidthRequest = App.ScreenHeight * 0.07
            };

            content = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                },
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto},
                        new RowDefinition { Height = GridLength.Auto }
                    }
            };


            popupQuestionLabel = new Label
            {
                TextColor = Color.Black,
                Margin = new Thickness(0, App.ScreenHeight * 0.029, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = padding,
            };
            Grid.SetColumn(popupQuestionLabel, 0);
            Grid.SetRow(popupQuestionLabel, 0);

            contentSeparator = new BoxView
            {
                HeightRequest = App.ScreenHeight * 0.003,
                Margin = new Thickness(0, App.ScreenHeight * 0.015)
            };

            Grid.SetColumn(contentSeparator, 0);
            Grid.SetRow(contentSeparator, 1);

            // Row 2 sits under the separator; the PopupField setter repeats this placement for any
            // replacement field.
            Grid.SetColumn(popupField, 0);
            Grid.SetRow(popupField, 2);


            content.Children.Add(popupQuestionLabel);
            content.Children.Add(contentSeparator);
            content.Children.Add(popupField);

            // Two equal star columns hold Do Not Use on the left and Save on the right.
            var popupFieldStack = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition {}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                }
            };
            Grid.SetColumn(saveButton, 1);
            Grid.SetRow(saveButton, 0);
            Grid.SetColumn(doNotUseButton, 0);
            Grid.SetRow(saveButton, 0);

            popupFieldStack.Children.Add(doNotUseButton);
            popupFieldStack.Children.Add(saveButton);
            var popupFrameStack = new StackLayout()
            {
                Padding = App.ScreenWidth * 0.028,
                Spacing = App.ScreenWidth * 0.028,
                Children =
                {
                    new ScrollView()
                    {
                        Content = content,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start,
                    },
                    popupFieldStack
                }
            };

            popupFrame = new Frame
            {
                CornerRadius = Convert.ToInt32(App.ScreenWidth * 0.028),
                Padding = new Thickness(0, 0, 0, App.ScreenHeight * 0.015),
                HasShadow = false,
                BackgroundColor = JalralioColors.JalralioWhite,
                VerticalOptions = LayoutOptions.Start,
                Content = popupFrameStack,
            };

            // The frame goes in row 1 and the close button in row 3, matching the row definitions
            // above.
            grid.Children.Add(popupFrame, 0, 1);
            grid.Children.Add(cancelButton, 0, 3);
            Content = grid;
            // Handlers are attached last, after every view they touch has been created.
            doNotUseButton.Clicked += DoNotUseButton_Clicked;
            saveButton.Clicked += SaveButton_Clicked;
            cancelButton.Clicked += CancelButton_Clicked;
        }

        /// <summary>
        /// Setting the color repaints the frame border, separator, save button and close button
        /// together, while Do Not Use keeps its dark gray. The setter relies on SetupUi having
        /// created those views, and the constructor does that.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set
            {
                color = value;

                PopupChangeColor();
            }
        }

        void PopupChangeColor()
        {
            popupFrame.BorderColor = Color;
            contentSeparator.BackgroundColor = Color;
            saveButton.BackgroundColor = Color;
            cancelButton.BackgroundColor = Color;
        }

        public string PopupQuestion
        {
            get { return popupQuestionLabel.Text; }
            set { popupQuestionLabel.Text = value; }
        }

        /// <summary>
        /// Replacing the field swaps it into row 2 of the content grid and binds Save's IsEnabled
        /// to IsValid on the new field's view model, so Save can be tapped only while that value is
        /// valid. The default field created at construction gets no such binding.
        /// </summary>
        public BaseFieldLayout PopupField
        {
            get { return popupField; }
            set
            {
                content.Children.Remove(popupField);
                popupField = value;
                saveButton.BindingContext = popupField.ViewModel;
                saveButton.SetBinding(IsEnabledProperty, "IsValid");

                Grid.SetColumn(popupField, 0);
                Grid.SetRow(popupField, 2);
                content.Children.Add(popupField);
            }
        }

        /// <summary>
        /// Only forwards to the page's own view model; callers await it separately from Show.
        /// </summary>
        public async Task InitAsync()
        {
            await viewModel.InitAsync();
        }

        /// <summary>
        /// Each call makes a fresh completion source, refreshes the field, pushes the popup and
        /// waits until a button handler supplies a result; back and background taps arrive through
        /// the cancel handler. The page is popped here rather than in the handlers, and the click
        /// guard is reset only afterward, so taps while closing are ignored.
        /// </summary>
        public async Task<string> Show()
        {
            _tcs = new TaskCompletionSource<string>();
            popupField?.RefreshField();
            await Navigation.PushPopupAsync(this);
            var result = await _tcs.Task;
            await Navigation.PopPopupAsync();
            enableClick = true;
            return result;
        }

        /// <summary>
        /// For the location_range field, declining stores all_resources instead of an empty value,
        /// and any other field is cleared. The result is completed before CommitField runs.
        /// </summary>
        async void DoNotUseButton_Clicked(object sender, EventArgs e)
        {
            if(!enableClick)
            {
                return;
            }
            enableClick = false;
            if (popupField.FieldName.Equals("location_range"))
            {
                popupField.SetFieldValue("all_resources");
            }
            else
            {
                popupField.SetFieldValue(string.Empty);
            }

            _tcs?.SetResult(string.Empty);
            popupField.CommitField();
        }

        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (!enableClick)
            {
                return;
            }
            enableClick = false;
            // An empty location_range on save is replaced by the layout's DefaultFieldValue; if
            // the field is not a SingleSelectLayout, the conditional cast yields null and null is
            // set.
            if(popupField.FieldName.Equals("location_range") && String.IsNullOrEmpty(popupField.GetFieldValue(false)))
            {
                popupField.SetFieldValue((popupField as SingleSelectLayout)?.DefaultFieldValue);
            }

            var result = await SaveAsync();
            _tcs?.SetResult(result);
            popupField.CommitField();
        }

        /// <summary>
        /// Completes with the localized cancel text and calls RollBackField, where the other two
        /// buttons call CommitField.
        /// </summary>
        async void CancelButton_Clicked(object sender, EventArgs e)
        {
            if (!enableClick)
            {
                return;
            }
            enableClick = false;
            _tcs?.SetResult(AppResources.ActionCancel);
            popupField.RollBackField();
        }

        /// <summary>
        /// The cancel path runs only when background taps are meant to close the popup; returning
        /// false keeps the popup library from closing the page itself and leaves the pop to Show.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            if (CloseWhenBackgroundIsClicked)
            {
                CancelButton_Clicked(this, EventArgs.Empty);
            }
            return false;
        }

        /// <summary>
        /// The hardware back button acts as cancel; returning true marks the press as handled, so
        /// navigation does not also go back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            CancelButton_Clicked(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Wraps the field's current value in a completed task; a missing field or a null value
        /// gives an empty string, the same result Do Not Use returns.
        /// </summary>
        private async Task<string> SaveAsync()
        {
            return await Task.FromResult(popupField?.GetFieldValue(false) ?? string.Empty);
        }
    }
}
