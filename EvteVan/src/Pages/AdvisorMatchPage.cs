/*
 * Builds a full-screen page with no navigation bar that asks whether the user is one of a
 * partner's entrepreneurs. It shows two round Yes and No buttons whose colors and commands are
 * bound to an AdvisorMatchViewModel, and a green partner link button fills the bottom.
 */
using Xamarin.Forms;

namespace EvteVan.Pages
{
	public class AdvisorMatchPage : ContentPage
	{
		public AdvisorMatchPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			var infoLabel = new Label
			{
				Text = "We have partners and advisors that use our app with their entrepreneurs.",
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold,
				Margin = new Thickness(10, 0, 10, 0)
			};

			var questionLabel = new Label
			{
				Text = "Are you one of their entrepreneurs?",
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(10, 10, 10, 0)
			};

			// Width and height are both half of the screen width minus 40, and the corner radius
			// is half that side, so the button draws as a circle. With a 360 wide screen each side
			// is 160 and the radius is 80, and the two buttons together span 320, the same width
			// as the divider line.
			var yesButton = new Button
			{
				WidthRequest = (App.ScreenWidth - 40) / 2,
				HeightRequest = (App.ScreenWidth - 40) / 2,
				BorderRadius = (int)((App.ScreenWidth - 40) / 4),
				Text = "Yes",
				BorderWidth = 1,
				BorderColor = EvteVan.Helpers.JalralioColors.GreenButton
			};

			var noButton = new Button
			{
				WidthRequest = (App.ScreenWidth - 40) / 2,
				HeightRequest = (App.ScreenWidth - 40) / 2,
				BorderRadius = (int)((App.ScreenWidth - 40) / 4),
				Text = "No",
				BorderWidth = 1,
				BorderColor = EvteVan.Helpers.JalralioColors.GreenButton
			};

			var jalralioAppStackLayout = new StackLayout
			{
				Padding = new Thickness(0, 10, 0, 0),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Children =
				{
					yesButton,
					noButton
				}
			};

			var becomeAdvisorButton = new Button
			{
				Text = "Learn how to become a partner or trainer",
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = Color.White,
				BackgroundColor = EvteVan.Helpers.JalralioColors.GreenButton,
				BorderRadius = 0
			};

			// Each button binding below reads its property by name from this view model, so
			// renaming a property there leaves the matching button unbound.
			BindingContext = new EvteVan.ViewModels.AdvisorMatchViewModel();
			Content = new StackLayout
			{
				Padding = new Thickness(0, 60, 0, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					infoLabel,
					questionLabel,
					new BoxView
					{
						WidthRequest = App.ScreenWidth - 40,
						HorizontalOptions = LayoutOptions.Center,
						HeightRequest = 1,
						BackgroundColor = EvteVan.Helpers.JalralioColors.GreenButton
					},
					jalralioAppStackLayout,
					becomeAdvisorButton
				}
			};

			// Background, text color and command are all bound, so the selected look of Yes and No
			// comes entirely from the view model's toggle commands and is not set here.
			yesButton.SetBinding(VisualElement.BackgroundColorProperty, "YesButtonBackgroundColor");
			yesButton.SetBinding(Button.TextColorProperty, "YesButtonTextColor");
			yesButton.SetBinding(Button.CommandProperty, "ToggleYesCommand");

			noButton.SetBinding(VisualElement.BackgroundColorProperty, "NoButtonBackgroundColor");
			noButton.SetBinding(Button.TextColorProperty, "NoButtonTextColor");
			noButton.SetBinding(Button.CommandProperty, "ToggleNoCommand");

			Effects.Add(Effect.Resolve("Jalralio.GradientBackgroundEffect"));
		}
	}
}
