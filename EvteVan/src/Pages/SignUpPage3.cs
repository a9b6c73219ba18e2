/*
 * Builds the third sign-up screen, where the user picks any number of list items bound to the
 * SignUpViewModel passed in. Item taps reach the view model only while the page is on screen,
 * because the handler is attached in OnAppearing and removed in OnDisappearing. Continue logs the
 * selections as an analytics event and pushes SignUpPage4 with the same view model. The bottom bar
 * discards the sign-up stack and restarts at InitPage.
 */
using System;
using System.Linq;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan.Pages
{
    public class SignUpPage3 : BasePage
    {
        /// <summary>
        /// Received from the caller and handed unchanged to SignUpPage4, so the selections made
        /// here travel on with it.
        /// </summary>
        private SignUpViewModel ViewModel;
        public Label TitleLabel { get; internal set; }
        private MultiSelectQuestionLayout multiSelectQuestionLayout = new MultiSelectQuestionLayout();
        /// <summary>
        /// Also serves as the busy flag for ContinueButton_Clicked. It spans every grid row and is
        /// added last, so it is drawn over the whole page.
        /// </summary>
        ActivityIndicator loadingIndicator = new ActivityIndicator() { IsRunning = false, IsVisible = false };

        public SignUpPage3(SignUpViewModel viewModel)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = JalralioColors.BackgroundGray;
            ViewModel = viewModel;
            // Child views, including the list inside multiSelectQuestionLayout, inherit this
            // context, and the ItemsSource binding at the end of the constructor relies on that.
            BindingContext = ViewModel;

            TitleLabel = new Label
            {
                Margin = new Thickness(App.ScreenWidth * 0.047, App.ScreenHeight * 0.015, App.ScreenWidth * 0.047, App.ScreenHeight * 0.015),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = App.ScreenHeight * 0.024,
                Text = AppResources.IdentifyWithAny
            };

            BoxView longLineBoxView = new BoxView
            {
                HeightRequest = App.ScreenHeight * 0.0029,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = JalralioColors.JalralioGreen,
                Margin = new Thickness(App.ScreenWidth * 0.047, 0, App.ScreenWidth * 0.047, 0)
            };

            // CornerRadius is just under half the height (3.7% against 8% of screen height), which
            // gives rounded ends. With a screen height of 800 the button is 64 tall and the radius
            // rounds 29.6 to 30.
            Button continueButton = new Button
            {
                Text = AppResources.ActionContinue.ToUpper(),
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = JalralioColors.GreenButton,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.037),
                WidthRequest = App.ScreenWidth * 0.3,
                HeightRequest = App.ScreenHeight * 0.08,
                TextColor = Color.White,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.06, App.ScreenWidth * 0.047)
            };

            StackLayout alreadyHaveAccountStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = JalralioColors.GreenButton,
                HeightRequest = App.ScreenHeight * 0.09,
                Children =
                {
                    new Label
                    {
                        FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span { Text = AppResources.SignUpPageLogInFirst},
                                new Span { Text = " " + AppResources.SignUpPageLogInSecond, FontAttributes = FontAttributes.Bold}
                            }
                        },
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Margin = App.ScreenHeight * 0.022
                    }
                }
            };

            // Row 0 is a top spacer and rows 1 to 4 hold the title, the 1-unit divider, the list
            // and the button. Row 5 takes all leftover height, so the sign-in bar in row 6 sits at
            // the bottom. The two equal columns let the button fill only the right half.
            Grid mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = App.ScreenHeight * 0.058},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = 1},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Star },
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Star}
                }
            };

            var alreadyHaveAccountGesture = new TapGestureRecognizer();

            // The arguments are left, right, top and bottom with exclusive ends, so (0, 2, 1, 2)
            // covers both columns in row 1 only.
            mainGrid.Children.Add(TitleLabel, 0, 2, 1, 2);
            mainGrid.Children.Add(longLineBoxView, 0, 2, 2, 3);
            mainGrid.Children.Add(multiSelectQuestionLayout, 0, 2, 3, 4);
            mainGrid.Children.Add(continueButton, 1, 2, 4, 5);
            mainGrid.Children.Add(alreadyHaveAccountStack, 0, 2, 6, 7);
            mainGrid.Children.Add(loadingIndicator, 0, 2, 0, 7);

            alreadyHaveAccountGesture.Tapped += AlreadyHaveAccount;
            continueButton.Clicked += ContinueButton_Clicked;

            alreadyHaveAccountStack.GestureRecognizers.Add(alreadyHaveAccountGesture);

            Content = mainGrid;

            // Only Android gets an explicit centred size for the indicator. Other platforms keep
            // its default layout inside the full-page span.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    loadingIndicator.HorizontalOptions = LayoutOptions.Center;
                    loadingIndicator.VerticalOptions = LayoutOptions.Center;
                    loadingIndicator.WidthRequest = App.ScreenWidth * 0.12;
                    loadingIndicator.HeightRequest = App.ScreenHeight * 0.075;
                    break;
            }

            // Binds by property name against the inherited BindingContext, so the list shows
            // whatever collection ItemsInListFollowing holds.
            multiSelectQuestionLayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.ItemsInListFollowing));
        }

        async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Ignores taps while an earlier press is still pushing the next page, so repeated taps
            // cannot push SignUpPage4 more than once.
            if (loadingIndicator.IsRunning)
                return;

            loadingIndicator.IsRunning = true;
            loadingIndicator.IsVisible = true;

            try
            {
                // Conditions joins the selected items with ", " and removes every "ID_". For
                // example, selections ID_A and ID_B are sent as "A, B".
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.SignUp.SpecialConditions, new { Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z"), Conditions = string.Join(", ", ViewModel.SelectedItemsInListFollowing()).Replace("ID_", string.Empty) }, App.ViewModel.UuidGlobal, false);
                await Navigation.PushAsync(new SignUpPage4(ViewModel));
            }
            finally
            {
                // Runs whether or not logging or the push throws, so the guard is released and
                // Continue works again when the user returns to this page.
                loadingIndicator.IsRunning = false;
                loadingIndicator.IsVisible = false;
            }
        }

        void AlreadyHaveAccount(object sender, EventArgs e)
        {
            // Replacing MainPage drops the whole sign-up navigation stack, this page included, and
            // leaves InitPage as the only root.
            Application.Current.MainPage = new NavigationPage(new InitPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Paired with the removal in OnDisappearing, so returning to this page from
            // SignUpPage4 does not add a second subscription and apply each selection twice.
            multiSelectQuestionLayout.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            multiSelectQuestionLayout.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
        }

        private void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            // Forwards only the item that changed. The view model's SelectedItemsInListFollowing
            // later supplies the list that Continue logs.
            ViewModel.UpdateItemInListFollowing(e.SelectedItem);
        }
    }
}
