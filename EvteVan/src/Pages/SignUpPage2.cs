/*
 * Builds the second sign-up screen in code: a grid with first and last name entries, three
 * tappable gender options, a numeric birth-year entry, a continue button and a footer that leads
 * back to the initial page. Name entries and gender images are bound two-way to the
 * SignUpViewModel passed in, while the birth year and the gender choice reach it through event
 * handlers. Continue runs the view model's name check and then its gender and birth-year check,
 * logs a Mixpanel event after each one passes, and pushes SignUpPage3 with the same view model
 * only when both pass. The loading indicator also serves as a busy flag that ignores repeated taps
 * while the checks run.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using EvteVan.ViewModels;
using EvteVan.Extensions;
using Xamarin.Forms;
using EvteVan.Localization;
using EvteVan.Helpers;

namespace EvteVan.Pages
{
    public class SignUpPage2 : BasePage
    {
        /// <summary>
        /// Same instance as the BindingContext; it is handed on to SignUpPage3, so values entered
        /// here carry over to the next step.
        /// </summary>
        private SignUpViewModel ViewModel;
        /// <summary>
        /// Serves both as the visible spinner and as the re-entry guard read by
        /// ContinueButton_Clicked through IsRunning.
        /// </summary>
        ActivityIndicator loadingIndicator;
        public SignUpPage2(SignUpViewModel viewModel)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = JalralioColors.BackgroundGray;
            // Setting the BindingContext before the string-path bindings below lets them resolve
            // against this view model.
            BindingContext = ViewModel = viewModel;
            // It starts idle, so the first Continue tap passes the IsRunning guard.
            loadingIndicator = new ActivityIndicator { IsRunning = false, IsVisible = false };

            // Font sizes scale with screen height; for example, a height of 800 gives 800 * 0.024
            // = 19.2.
            var firstNameLabel = new Label { Text = AppResources.ProfileEditFirstName, FontSize = App.ScreenHeight * 0.024, TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            var firstNameEntry = new LineEntry { Placeholder = AppResources.ProfileWhatIsYourFirstName, VerticalOptions = LayoutOptions.Start, PlaceholderColor = Color.Gray, TextColor = Color.Black };
            // A one-unit green BoxView under the entry draws its underline; the birth-year
            // underline further down scales with screen height instead.
            var firstNameLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center, BackgroundColor = JalralioColors.GreenButton };
            var firstNameLayout = new StackLayout { Children = { firstNameEntry, firstNameLine } };

            var lastNameLabel = new Label { Text = AppResources.ProfileEditLastName, FontSize = App.ScreenHeight * 0.024, TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
            var lastNameEntry = new LineEntry { Placeholder = AppResources.ProfileWhatIsYourLastName, VerticalOptions = LayoutOptions.Start, PlaceholderColor = Color.Gray, TextColor = Color.Black };
            var lastNameLine = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center, BackgroundColor = JalralioColors.GreenButton };
            var lastNameLayout = new StackLayout { Children = { lastNameEntry, lastNameLine } };

            // Both sides come from screen width, so the icon stays square; a width of 400 gives 32
            // by 32.
            var genderIcon = new CachedImage
            {
                Source = "gender2.png",
                WidthRequest = App.ScreenWidth * 0.08,
                HeightRequest = App.ScreenWidth * 0.08,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.025, 0)
            };
            var genderLabel = new Label { FontSize = App.ScreenHeight * 0.024, Text = AppResources.ProfileEditGender, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.Black };
            var maleLabel = new Label { FontSize = App.ScreenHeight * 0.024, Text = AppResources.ManString, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center };
            var femaleLabel = new Label { FontSize = App.ScreenHeight * 0.024, Text = AppResources.WomanString, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center };
            var nonBinaryLabel = new Label { FontSize = App.ScreenHeight * 0.024, Text = AppResources.ProfileGender3, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Center };

            // No Source is set here; the MaleCircle binding added later supplies it, so the view
            // model decides which picture each gender option shows.
            var maleImage = new CachedImage
            {
                BindingContext = viewModel,
                WidthRequest = App.ScreenWidth * 0.08,
                HeightRequest = App.ScreenHeight * 0.045,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.025, 0)
            };
            var femaleImage = new CachedImage
            {
                BindingContext = viewModel,
                WidthRequest = App.ScreenWidth * 0.08,
                HeightRequest = App.ScreenHeight * 0.045,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.025, 0)
            };
            var nonBinaryImage = new CachedImage
            {
                BindingContext = viewModel,
                WidthRequest = App.ScreenWidth * 0.08,
                HeightRequest = App.ScreenHeight * 0.045,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.025, 0)
            };

            var calendarIcon = new CachedImage
            {
                Source = "calendar.png",
                WidthRequest = App.ScreenWidth * 0.08,
                HeightRequest = App.ScreenHeight * 0.045,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, App.ScreenWidth * 0.025, 0)
            };
            var birthYearLabel = new Label { FontSize = App.ScreenHeight * 0.024, Text = AppResources.TextBirthYear, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.Black };
            // The numeric keyboard only shapes what the user is offered;
            // BirthYearEntry_TextChanged still checks every character of the text.
            var birthYearEntry = new LineEntry { Keyboard = Keyboard.Numeric, VerticalOptions = LayoutOptions.Start, Placeholder = AppResources.ProfileBirthHint, PlaceholderColor = Color.Gray, TextColor = Color.Black };
            var birthYearLine = new BoxView { HeightRequest = App.ScreenHeight * 0.0029, VerticalOptions = LayoutOptions.Center, BackgroundColor = JalralioColors.GreenButton };
            var birthYearLayout = new StackLayout
            {
                Children = { birthYearEntry, birthYearLine },
                Margin = new Thickness(App.ScreenWidth * 0.121, 0, 0, 0)
            };

            // The AutomationId strings "Male", "Female" and "NonBinary" are what
            // GenderGesture_Tapped passes to SelectGender, so changing them changes what the view
            // model receives.
            var maleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Spacing = 0,
                AutomationId = "Male",
                Children = { maleImage, maleLabel }
            };
            var femaleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Spacing = 0,
                AutomationId = "Female",
                Children = { femaleImage, femaleLabel }
            };
            var nonBinaryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Spacing = 0,
                AutomationId = "NonBinary",
                Children = { nonBinaryImage, nonBinaryLabel },
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var genderOptionsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children = { maleLayout, femaleLayout, nonBinaryLayout },
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, App.ScreenWidth * 0.047)
            };
            var genderHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { genderIcon, genderLabel },
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var birthYearHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { calendarIcon, birthYearLabel },
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // CornerRadius takes an int, so the scaled value is rounded; a height of 800 gives
            // 29.6, which becomes 30, about half the 64-unit button height.
            var continueButton = new Button
            {
                Text = AppResources.ActionContinue.ToUpper(),
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = JalralioColors.GreenButton,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.037),
                WidthRequest = App.ScreenWidth * 0.3,
                HeightRequest = App.ScreenHeight * 0.08,
                TextColor = Color.White
            };

            var namesSeparator = new BoxView
            {
                HeightRequest = App.ScreenHeight * 0.0029,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = JalralioColors.JalralioGreen,
                Margin = new Thickness(App.ScreenWidth * 0.047, 15, App.ScreenWidth * 0.047, 15)
            };
            var genderSeparator = new BoxView
            {
                HeightRequest = App.ScreenHeight * 0.0029,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = JalralioColors.JalralioGreen,
                Margin = new Thickness(App.ScreenWidth * 0.047, 15, App.ScreenWidth * 0.047, 15)
            };

            // The second span starts with a space, so the plain and bold parts don't run together.
            var logInLabel = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = AppResources.SignUpPageLogInFirst },
                        new Span { Text = " " + AppResources.SignUpPageLogInSecond, FontAttributes = FontAttributes.Bold }
                    }
                },
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = App.ScreenHeight * 0.022
            };
            // This whole green footer, not just its label, carries alreadyHaveAccountGesture.
            var logInLayout = new StackLayout
            {
                Children = { logInLabel },
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = JalralioColors.GreenButton,
                HeightRequest = App.ScreenHeight * 0.09
            };

            // Six columns: fixed left and right margins, a centre column half the screen wide, and
            // two star columns that split the rest equally. At a width of 400 the fixed widths are
            // 43.6, 200, 28.8 and 14.4, leaving 113.2 to share, so each star column gets 56.6.
            // Rows 12 and 14 are star rows that absorb leftover height, which pushes the button
            // and footer toward the bottom.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(App.ScreenWidth * 0.109) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(App.ScreenWidth / 2) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(App.ScreenWidth * 0.072) },
                    new ColumnDefinition { Width = new GridLength(App.ScreenWidth * 0.036) }
                },
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(App.ScreenHeight * 0.058) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(App.ScreenHeight * 0.029) },
                    new RowDefinition { Height = new GridLength(App.ScreenHeight * 0.058) },
                    new RowDefinition { Height = new GridLength(App.ScreenHeight * 0.029) },
                    new RowDefinition { Height = new GridLength(App.ScreenHeight * 0.058) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(App.ScreenHeight * 0.058) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(App.ScreenHeight * 0.058) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = App.ScreenHeight * 0.0073
            };

            // One recognizer is shared by all three gender layouts; the handler tells them apart
            // through the sender.
            var alreadyHaveAccountGesture = new TapGestureRecognizer();
            var genderGesture = new TapGestureRecognizer();

            // The arguments are left, right, top and bottom, with right and bottom exclusive, so
            // this label fills columns 1 to 3 of row 2. Rows 0, 1, 12 and 14 get no child and act
            // only as spacing.
            grid.Children.Add(firstNameLabel, 1, 4, 2, 3);
            grid.Children.Add(firstNameLayout, 1, 4, 3, 4);
            grid.Children.Add(lastNameLabel, 1, 4, 4, 5);
            grid.Children.Add(lastNameLayout, 1, 4, 5, 6);
            grid.Children.Add(namesSeparator, 0, 5, 6, 7);
            grid.Children.Add(genderHeaderLayout, 1, 3, 7, 8);
            grid.Children.Add(genderOptionsLayout, 1, 5, 8, 9);
            grid.Children.Add(genderSeparator, 0, 5, 9, 10);
            grid.Children.Add(birthYearHeaderLayout, 1, 3, 10, 11);
            grid.Children.Add(birthYearLayout, 1, 3, 11, 12);
            grid.Children.Add(continueButton, 1, 4, 13, 14);
            grid.Children.Add(logInLayout, 0, 6, 15, 16);
            // The indicator spans every row and column and is added last, so it is drawn above the
            // other children.
            grid.Children.Add(loadingIndicator, 0, 6, 0, 16);

            alreadyHaveAccountGesture.Tapped += AlreadyHaveAccount;
            continueButton.Clicked += ContinueButton_Clicked;
            genderGesture.Tapped += GenderGesture_Tapped;
            birthYearEntry.TextChanged += BirthYearEntry_TextChanged;

            // The same recognizer instance goes on each option layout, so tapping either the
            // circle or the text of an option triggers the selection.
            maleLayout.GestureRecognizers.Add(genderGesture);
            femaleLayout.GestureRecognizers.Add(genderGesture);
            nonBinaryLayout.GestureRecognizers.Add(genderGesture);
            logInLayout.GestureRecognizers.Add(alreadyHaveAccountGesture);

            Content = grid;

            // Two-way bindings put typed names straight into FirstName and LastName, which
            // CheckFirstNameAndLastName and the analytics event then read.
            firstNameEntry.SetBinding(Entry.TextProperty, "FirstName", BindingMode.TwoWay);
            lastNameEntry.SetBinding(Entry.TextProperty, "LastName", BindingMode.TwoWay);
            // The image sources follow the view model's circle properties, so a call to
            // SelectGender can change all three pictures.
            maleImage.SetBinding(CachedImage.SourceProperty, "MaleCircle", BindingMode.TwoWay);
            femaleImage.SetBinding(CachedImage.SourceProperty, "FemaleCircle", BindingMode.TwoWay);
            nonBinaryImage.SetBinding(CachedImage.SourceProperty, "NonBinaryCircle", BindingMode.TwoWay);

            // Only on Android is the indicator centred and given an explicit size; other platforms
            // keep its default layout within the full-grid span.
            if (Device.RuntimePlatform == Device.Android)
            {
                loadingIndicator.HorizontalOptions = LayoutOptions.Center;
                loadingIndicator.VerticalOptions = LayoutOptions.Center;
                loadingIndicator.WidthRequest = App.ScreenWidth * 0.12;
                loadingIndicator.HeightRequest = App.ScreenHeight * 0.075;
            }
        }

        /// <summary>
        /// Runs the two view-model checks in order, logging after each one passes, and navigates
        /// only when both succeed; a failed check simply ends the handler and leaves the user on
        /// this page.
        /// </summary>
        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {

            // The flag is set before the first await, so a second tap during the checks finds
            // IsRunning true and returns without doing anything.
            if (loadingIndicator.IsRunning)
            {
                return;
            }
            loadingIndicator.IsRunning = true;
            loadingIndicator.IsVisible = true;
            try
            {
                // The gender and birth-year check runs only after the name check passes, so
                // problems are reported one step at a time.
                if (await ViewModel.CheckFirstNameAndLastName())
                {
                    // The event is keyed by App.ViewModel.UuidGlobal with includeUserName false
                    // and carries the names as they are bound at this point.
                    MixpanelService.Instance.SaveEvent(MixpanelService.EventName.SignUp.FirstNameAndLastName, new { Timestamp = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z"), FirstName = ViewModel.FirstName, LastName = ViewModel.LastName }, App.ViewModel.UuidGlobal, includeUserName: false);
                    if (await ViewModel.CheckGenderAndBirthDay())
                    {
                        MixpanelService.Instance.SaveEvent(
                                MixpanelService.EventName.SignUp.GenderAndBirthYear,
                                new
                                {
                                    Timestamp = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z"),
                                    Gender = ViewModel.Male ? "Male" : ViewModel.Female ? "Female" : ViewModel.NonBinary ? "NonBinary" : null,
                                    BirthYear = ViewModel.BirthYear
                                }, App.ViewModel.UuidGlobal, includeUserName: false);
                        // The push is awaited inside the try, so the indicator is cleared only
                        // after navigation finishes.
                        await Navigation.PushAsync(new SignUpPage3(ViewModel));
                    }
                }
            }
            finally
            {
                // Runs whether the checks pass, fail or throw, so the busy flag is always released
                // and Continue works again.
                loadingIndicator.IsRunning = false;
                loadingIndicator.IsVisible = false;
            }
        }
        private void GenderGesture_Tapped(object sender, EventArgs e)
        {
            // The sender is the option StackLayout that owns the recognizer, and its AutomationId
            // names the chosen gender.
            var image = sender as View;
            if (image != null)
            {
                ViewModel.SelectGender(image.AutomationId);
            }
        }
        /// <summary>
        /// Empty text is accepted and stores a birth year of 0. Otherwise the text must be all
        /// digits and fit an int: "1990" stores 1990, "19a" fails the digit test, and "99999999999"
        /// passes the digit test but fails int.TryParse. The TryParse test also rejects characters
        /// that Char.IsDigit treats as digits outside 0 to 9. On failure BirthYear keeps its
        /// previous value and only BirthYearOk becomes false.
        /// </summary>
        private void BirthYearEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            int birthYear = 0;
            if (!e.NewTextValue.ToCharArray().All(Char.IsDigit) || (!string.IsNullOrEmpty(e.NewTextValue) && !int.TryParse(e.NewTextValue, out birthYear)))
            {
                // DisplayAlert is not awaited, so the flag below is set while the alert is still
                // showing.
                DisplayAlert(AppResources.TextError, AppResources.TextBirthYearError, AppResources.ActionOk);
                ViewModel.BirthYearOk = false;
            }
            else
            {
                ViewModel.BirthYearOk = true;
                ViewModel.BirthYear = string.IsNullOrEmpty(e.NewTextValue) ? 0 : birthYear;
            }
        }

        /// <summary>
        /// Replaces the application's root page with a fresh NavigationPage around InitPage, which
        /// drops this sign-up navigation stack instead of pushing onto it.
        /// </summary>
        private void AlreadyHaveAccount(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new InitPage());
        }
    }
}
