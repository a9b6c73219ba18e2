/*
 * Shows the ethnicity step of sign-up: a title, a multi-select list bound to the passed-in view
 * model's ItemsInListEthnicity, a Continue button and a login strip. Selections reach the view
 * model through SelectedItemChanged only while the page is visible. Continue logs the chosen
 * ethnicities to Mixpanel and awaits ViewModel.SignUp. On success it swaps the main page to
 * App.Master and logs a login event. Tapping the strip replaces the whole navigation stack with
 * InitPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Views;
using EvteVan.Helpers;
using EvteVan.ViewModels;
using EvteVan.Localization;

namespace EvteVan.Pages
{
    public class SignUpPage4 : BasePage
    {

        /// <summary>
        /// Passed in by the caller rather than created here; both SignUp and the ethnicity list are
        /// read from it.
        /// </summary>
        SignUpViewModel ViewModel;
        /// <summary>
        /// Also serves as a busy flag: while IsRunning is true, a second Continue tap is ignored.
        /// </summary>
        readonly ActivityIndicator loadingIndicator;
        public Label TitleLabel { get; internal set; }

        private MultiSelectQuestionLayout multiSelectQuestionLayout = new MultiSelectQuestionLayout();

        public SignUpPage4(SignUpViewModel viewModel)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = JalralioColors.BackgroundGray;

            ViewModel = viewModel;
            BindingContext = ViewModel;
            loadingIndicator = new ActivityIndicator
            {
                IsRunning = false,
                IsVisible = false
            };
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
                Text = AppResources.Ethnicity,
            };

            var lineView = new BoxView
            {
                HeightRequest = App.ScreenHeight * 0.0029,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = JalralioColors.JalralioGreen,
                Margin = new Thickness(App.ScreenWidth * 0.047, 0, App.ScreenWidth * 0.047, 0)
            };

            var continueButton = new Button
            {
                Text = (AppResources.ActionContinue).ToUpper(),
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = JalralioColors.GreenButton,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.037),
                WidthRequest = App.ScreenWidth * 0.3,
                HeightRequest = App.ScreenHeight * 0.08,
                TextColor = Color.White,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.06, App.ScreenWidth * 0.047)
            };

            var alreadyHaveAccountStackLayout = new StackLayout
            {
                Children =
                    {
                        new Label {
                            FormattedText = new FormattedString
                            {
                                Spans = { new Span { Text = AppResources.SignUpPageLogInFirst }, new Span { Text = " " + AppResources.SignUpPageLogInSecond, FontAttributes = FontAttributes.Bold } }
                            },
                            TextColor = Color.White,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = App.ScreenHeight * 0.022
                        }
                    },
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = JalralioColors.GreenButton,
                HeightRequest = App.ScreenHeight * 0.09
            };

            // Seven rows: a top spacer of 5.8% of screen height, the title, a fixed 1-unit row for
            // the line, the list, the Continue button, a star row that takes the leftover space
            // and pushes the login strip down, and the strip itself.
            var interest = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                    {
                        new RowDefinition {Height = App.ScreenHeight*0.058},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = 1},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = GridLength.Star},
                        new RowDefinition {Height = GridLength.Auto},
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
            };

            var tap = new TapGestureRecognizer();
            // The arguments are left, right, top and bottom, with exclusive ends. So 0, 2 spans
            // both columns, and 1, 2 takes only row 1.
            interest.Children.Add(TitleLabel, 0, 2, 1, 2);
            interest.Children.Add(lineView, 0, 2, 2, 3);
            interest.Children.Add(multiSelectQuestionLayout, 0, 2, 3, 4);
            interest.Children.Add(continueButton, 1, 2, 4, 5);
            interest.Children.Add(alreadyHaveAccountStackLayout, 0, 2, 6, 7);
            // It spans all seven rows and is added last, so it is laid over the whole form.
            interest.Children.Add(loadingIndicator, 0, 2, 0, 7);
            tap.Tapped += AlreadyHaveAccount;
            continueButton.Clicked += ContinueButton_Clicked;
            alreadyHaveAccountStackLayout.GestureRecognizers.Add(tap);

            Content = interest;

            // Only Android gets an explicit centered size; iOS keeps the default size.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    break;
                case Device.Android:
                    loadingIndicator.HorizontalOptions = LayoutOptions.Center;
                    loadingIndicator.VerticalOptions = LayoutOptions.Center;
                    loadingIndicator.WidthRequest = App.ScreenWidth * 0.12;
                    loadingIndicator.HeightRequest = App.ScreenHeight * 0.075;
                    break;
            }

            multiSelectQuestionLayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ItemsInListEthnicity");
        }

        async void ContinueButton_Clicked(object sender, EventArgs e)
        {
			// Returns at once while a sign-up is in progress, so repeated taps don't start a
			// second request.
			if (loadingIndicator.IsRunning)
				return;

			loadingIndicator.IsRunning = true;
			loadingIndicator.IsVisible = true;

			try
			{
				// The selected IDs are joined with a comma and a space, and every "ID_" is
				// removed. For example, ID_A and ID_B are logged as "A, B". The timestamp is the
				// current time converted to UTC.
				MixpanelService.Instance.SaveEvent(MixpanelService.EventName.SignUp.Ethnicity, new { Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z"), ethnicity = String.Join(", ", ViewModel.SelectedItemsInListEthnicity()).Replace("ID_", String.Empty) }, App.ViewModel.UuidGlobal);

				// On false the page stays as it is, and only the indicator is reset in finally.
				if (await ViewModel.SignUp())
				{
					// Replacing MainPage drops the sign-up pages entirely. Then the view model is
					// told to show the questions section.
					Application.Current.MainPage = App.Master;
					App.ViewModel.DisplayQuestionsSectionWithVideo();

					// Social sign-ups are logged under the Google login event name, and all others
					// as a plain login.
					var eventName = ViewModel.IsSocialMedia ? MixpanelService.EventName.SocialMedia.GoogleLogin : MixpanelService.EventName.Login;
					MixpanelService.Instance.SaveEvent(eventName, new { Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z") }, App.ViewModel.UuidGlobal);
				}
			}
			finally
			{
				// Runs even when SignUp or the logging throws, so the busy flag is always cleared
				// and Continue works again.
				loadingIndicator.IsRunning = false;
				loadingIndicator.IsVisible = false;
			}
        }

        void AlreadyHaveAccount(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new InitPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
			// Subscribed here and removed in OnDisappearing, so each appearance adds exactly one
			// handler and a hidden page doesn't update the view model.
			multiSelectQuestionLayout.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
			multiSelectQuestionLayout.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
        }

        void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            // Forwards the tapped item to the view model; the page itself keeps no selection
            // state.
            ViewModel.UpdateItemInListEthnicity(e.SelectedItem);
        }
    }
}
