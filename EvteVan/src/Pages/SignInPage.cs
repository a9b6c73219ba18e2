/*
 * Builds the sign-in screen in code. A full-screen grid holds a logo, framed username and password
 * rows, login and forgot-password buttons, a sign-up bar at the bottom and a loading spinner over
 * everything. The entries, enabled state, password masking, toggle icon, spinner and page opacity
 * are bound to the view model, so its properties drive what the user sees. The login click ignores
 * repeat taps while the spinner runs and awaits the view model's login. On success it closes a
 * modal or installs the app's main page, then asks the app view model to show its questions page.
 */
using Jalralio.Common;
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;
using FFImageLoading.Forms;
using System;
using System.Linq;
using Xamarin.Auth;
using Xamarin.Forms;

namespace EvteVan.Pages
{
	public class SignInPage : BaseContentPage<SignInViewModel>
	{
		Account account;
		AccountStore store;

		ActivityIndicator loadingIndicator;

		public SignInPage() : base()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			BackgroundColor = JalralioColors.BackgroundGray;

			// Side columns and most rows are fractions of the screen size, so the layout scales
			// with the device. On an 800-unit-tall screen the logo row is 160, each field row is
			// 80, rows 3 and 5 are 8-unit spacers, and the star row takes what remains for the
			// buttons.
			var grid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = App.ScreenWidth * 0.05 },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = App.ScreenWidth * 0.05 }
				},
				ColumnSpacing = 0,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition { Height = App.ScreenHeight * 0.065 },
					new RowDefinition { Height = App.ScreenHeight * 0.2 },
					new RowDefinition { Height = App.ScreenHeight * 0.1 },
					new RowDefinition { Height = App.ScreenHeight * 0.01 },
					new RowDefinition { Height = App.ScreenHeight * 0.1 },
					new RowDefinition { Height = App.ScreenHeight * 0.01 },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = App.ScreenHeight * 0.08 }
				},
				RowSpacing = App.ScreenHeight * 0.01
			};

			// The side columns are 0.05 star each against 1 star in the middle, so the logo column
			// gets 1/1.1 of this grid's width, about 91%.
			var formContainer = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = new GridLength(0.05, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength(0.05, GridUnitType.Star) }
				},
				ColumnSpacing = 0,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = App.ScreenHeight * 0.198}
				},
				RowSpacing = 0,
			};

			var headerLogo = new CachedImage
			{
				Source = "JalralioLogo.png",
				WidthRequest = App.ScreenWidth - App.ScreenWidth * 0.1,
			};
			formContainer.Children.Add(headerLogo, 1, 0);

			var txtEntry = new LineEntry
			{
				AutomationId = TestingHelper.UsernameEntry,
				Placeholder = AppResources.TextUsernameEmail,
				FontFamily = "FontAwesome",
				Margin = new Thickness(App.ScreenHeight * 0.009, App.ScreenHeight * 0.03, App.ScreenHeight * 0.03, App.ScreenHeight * 0.03),
				TextColor = Color.Black
			};

			var imageUserEntry = new CachedImage
			{
				Source = "user.png",
				Margin = App.ScreenHeight * 0.004
			};

			var imagePasswordEntry = new CachedImage
			{
				Source = "password.png",
				Margin = App.ScreenHeight * 0.004
			};

			// This is the toggle icon at the right of the password row. It starts with no source
			// and shows whatever SourceImagePassword binds to, and a tap runs CommandShowPassword.
			var imageUser = new CachedImage
			{
				VerticalOptions = LayoutOptions.Center
			};

			var gridEmail = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = App.ScreenWidth * 0.07 }
				},
				ColumnSpacing = 0,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = App.ScreenHeight * 0.1}
				},
				RowSpacing = 0,
			};

			gridEmail.Children.Add(imageUserEntry, 0, 0);
			gridEmail.Children.Add(txtEntry, 1, 0);

			var emailBackground = new CustomFrame
			{
				BackgroundColor = JalralioColors.GreenEntryBackground,
				CornerRadius = 6f,
				Content = gridEmail,
				Padding = App.ScreenHeight * 0.0075,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				OutlineColor = JalralioColors.GreenButton
			};


			var txtEntry_password = new LineEntry
			{
				AutomationId = TestingHelper.PasswordEntry,
				Placeholder = AppResources.ProfileHintPass,
				FontFamily = "FontAwesome",
				Margin = new Thickness(App.ScreenHeight * 0.009, App.ScreenHeight * 0.03, App.ScreenHeight * 0.009, App.ScreenHeight * 0.03),
				TextColor = Color.Black
			};

			// The password row has three fixed columns: the lock icon at 7% of the width, the
			// entry at 70%, and the toggle icon at 7%.
			var gridPassword = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = App.ScreenWidth * 0.07 },
					new ColumnDefinition { Width = App.ScreenWidth * 0.7 },
					new ColumnDefinition { Width = App.ScreenWidth * 0.07 }
				},
				ColumnSpacing = 0,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = App.ScreenHeight * 0.1}
				},
				RowSpacing = 0,
			};

			gridPassword.Children.Add(imagePasswordEntry, 0, 0);
			gridPassword.Children.Add(txtEntry_password, 1, 0);
			gridPassword.Children.Add(imageUser, 2, 0);

			var passwdornoBackground = new CustomFrame
			{
				BackgroundColor = JalralioColors.GreenEntryBackground,
				CornerRadius = 6f,
				Content = gridPassword,
				Padding = App.ScreenHeight * 0.0075,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				OutlineColor = JalralioColors.GreenButton
			};

			var loginButton = new Button
			{
				AutomationId = TestingHelper.LoginButton,
				Text = AppResources.ProfileLogInAction.ToUpper(),
				HorizontalOptions = LayoutOptions.Center,
				BackgroundColor = JalralioColors.GreenButton,
				CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.037),
				WidthRequest = App.ScreenWidth * 0.38,
				HeightRequest = App.ScreenHeight * 0.08,
				TextColor = Color.FromHex("FFFFFF")
			};

			var forgotPasswordButton = new Button
			{
				Text = AppResources.LogInForgotPassword,
				BackgroundColor = Color.Transparent,
				BorderColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				HeightRequest = App.ScreenHeight * 0.08
			};

			// The sign-up bar is a StackLayout with a label rather than a Button, so it only
			// reacts to taps through the gesture recognizer attached below.
			var signupButton = new StackLayout
			{
				Children = {
					new Label
					{
						FormattedText = new FormattedString
						{
							Spans = {
								new Span { Text = AppResources.LogInPageSignUpFirst },
								new Span { Text = " "+AppResources.LogInPageSignUpSecond,FontAttributes=FontAttributes.Bold }
							}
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

			var topButtons = new StackLayout
			{
				Children = {
					loginButton,
					forgotPasswordButton,
				}
			};

			// The spinner is bound to IsBusy and is also set directly by the login handler. The
			// handler uses its IsRunning as the guard against repeat clicks.
			loadingIndicator = new ActivityIndicator { IsRunning = false, IsVisible = false };

			loginButton.Clicked += LoginButton_Clicked;
			var tapGestureRecognizerSignUp = new TapGestureRecognizer();
			tapGestureRecognizerSignUp.Tapped += SignUpButton_Clicked;
			signupButton.GestureRecognizers.Add(tapGestureRecognizerSignUp);
			forgotPasswordButton.Clicked += ForgotPassword;

			var tapShowPassword = new TapGestureRecognizer();

			// The command is bound by property name, so it resolves against whatever binding
			// context the page carries.
			tapShowPassword.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.CommandShowPassword));
			imageUser.GestureRecognizers.Add(tapShowPassword);

			grid.Children.Add(formContainer, 1, 1);
			grid.Children.Add(emailBackground, 1, 2);
			grid.Children.Add(passwdornoBackground, 1, 4);
			grid.Children.Add(topButtons, 1, 6);
			// In the Add overload, the right and bottom bounds are exclusive. The sign-up bar
			// therefore spans all three columns in row 7 only, and the spinner spans every row and
			// column. The spinner is added last, so it sits above the rest of the content.
			grid.Children.Add(signupButton, 0, 3, 7, 8);
			grid.Children.Add(loadingIndicator, 0, 3, 0, 8);
			Content = grid;

			// Two-way bindings push typed text into UserName and Password, which LoginAsync and
			// ForgotPassword then read.
			txtEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.UserName), BindingMode.TwoWay);
			txtEntry_password.SetBinding(Entry.TextProperty, nameof(ViewModel.Password), BindingMode.TwoWay);
			txtEntry_password.SetBinding(Entry.IsPasswordProperty, nameof(ViewModel.IsPassword), BindingMode.TwoWay);
			imageUser.SetBinding(CachedImage.SourceProperty, nameof(ViewModel.SourceImagePassword), BindingMode.TwoWay);

			// The entries, the sign-up bar and the login button share one IsEnabled flag. The
			// forgot-password button is not bound, so it follows none of these changes.
			txtEntry.SetBinding(IsEnabledProperty, nameof(ViewModel.IsEnabled), BindingMode.TwoWay);
			txtEntry_password.SetBinding(IsEnabledProperty, nameof(ViewModel.IsEnabled), BindingMode.TwoWay);
			signupButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsEnabled), BindingMode.TwoWay);
			loginButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsEnabled), BindingMode.TwoWay);

			loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsBusy));
			loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, nameof(ViewModel.IsBusy));
			// The grid that receives this opacity also contains the spinner, so changing Opacity
			// fades the spinner along with the form.
			grid.SetBinding(OpacityProperty, nameof(ViewModel.Opacity));

			// Only on Android is the spinner centred at a fixed size of 12% of the width by 7.5%
			// of the height. Other platforms keep its default layout options across the whole grid
			// span.
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
					loadingIndicator.HorizontalOptions = LayoutOptions.Center;
					loadingIndicator.VerticalOptions = LayoutOptions.Center;
					loadingIndicator.WidthRequest = App.ScreenWidth * 0.12;
					loadingIndicator.HeightRequest = App.ScreenHeight * 0.075;
					break;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// If this page is the root of the stack, an InitPage is inserted beneath it so back
			// navigation has somewhere to go. On later appearances the count is at least 2, so no
			// second InitPage is added.
			if (Navigation.NavigationStack.Count == 1)
			{
				Navigation.InsertPageBefore(new InitPage(), Navigation.NavigationStack.First());
			}
		}

		void ForgotPassword(object sender, EventArgs eventArgs)
		{
			var page = new ForgotPasswordPage();
			// This passes whatever is currently in the username field, which may be empty.
			page.SetEmail(ViewModel.UserName);
			Navigation.PushAsync(page);
		}

		void SignUpButton_Clicked(object sender, EventArgs e)
		{
			// This replaces the whole main page with a new navigation stack rooted at InitPage,
			// instead of pushing onto the current stack.
			Application.Current.MainPage = new NavigationPage(new InitPage());
		}

		async void LoginButton_Clicked(object sender, EventArgs e)
		{
			// A click that arrives while a login is in progress returns at once, so LoginAsync is
			// not started twice.
			if (loadingIndicator.IsRunning)
			{
				return;
			}

			loadingIndicator.IsRunning = true;
			loadingIndicator.IsVisible = true;

			// On success this method leaves the spinner running; only the failure branch stops it
			// here.
			if (await ViewModel.LoginAsync())
			{
				// If sign-in was shown modally, popping it returns to the page underneath.
				// Otherwise App.Master becomes the application's main page.
				if (Navigation.ModalStack.Count > 0)
				{
					await Navigation.PopModalAsync();
				}
				else
				{
					Application.Current.MainPage = App.Master;
				}

				// This runs after either navigation path, once the new page is in place.
				await App.ViewModel.DisplayQuestionsPage();
			}
			else
			{
				// The spinner is reset before the alert, which reopens the repeat-click guard so
				// the user can try again.
				loadingIndicator.IsRunning = false;
				loadingIndicator.IsVisible = false;
				await Dialogs.AlertAsync(AppResources.LogInInvalidUsername, "Error", "Ok");
			}
		}
	}
}
