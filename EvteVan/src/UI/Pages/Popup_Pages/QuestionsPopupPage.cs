/*
 * A yes/not-now prompt is shown through Rg.Plugins.Popup and awaited as a string. Show creates a
 * fresh completion source, pushes the page, and waits until a button, a background tap or the back
 * button sets the result. It then pops the page and returns either Constants.YesButtonTitle or
 * Constants.CancelButtonTitle.
 */
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvteVan.Extensions;
using Rg.Plugins.Popup.Pages;
using EvteVan.Localization;
using EvteVan.Helpers;

namespace EvteVan.UI.Pages.Popup_Pages
{
	public class QuestionsPopupPage : PopupPage
	{
		/// <summary>
		/// This is null until Show is first called, so the null-conditional calls in the handlers
		/// make taps before then do nothing.
		/// </summary>
		TaskCompletionSource<string> _tcs;
		private Button yesButton;
		private Button notNowButton;
		public QuestionsPopupPage()
		{
			
			// The card Frame is placed in column 0, row 1 through the initializer's Add(view,
			// left, top), and the star row below takes up the remaining height.
			this.Content = new Grid
			{
				RowSpacing = 0,
				Padding = new Thickness(20, 0),
				RowDefinitions =
				{
					new RowDefinition { Height = App.ScreenWidth * 0.05},
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = App.ScreenWidth * 0.01 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
				},
				Children =
				{
					{ new Frame {CornerRadius = 10, Padding = new Thickness(0, 0, 0, App.ScreenHeight*0.015), HasShadow = false, BackgroundColor = JalralioColors.JalralioWhite, BorderColor = JalralioColors.JalralioGreen, VerticalOptions = LayoutOptions.Center, Content = new StackLayout
						{
							Padding = new Thickness(20, 30),
							Spacing = 10,
							Children =
							{
								new Label{Text = AppResources.WelcomeBack, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(10, 0)},
								new Label{Text = AppResources.WorkInList, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Center},
								(yesButton = new Button {HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, HeightRequest = App.ScreenHeight * 0.05, TextColor = JalralioColors.JalralioWhite, BackgroundColor = JalralioColors.JalralioGreen, Text = AppResources.ActionYes, Margin = new Thickness(0, 30, 0, 0)}),
								(notNowButton = new Button {HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, HeightRequest = App.ScreenHeight * 0.05, TextColor = Color.Black, BorderColor = Color.Gray, Text = AppResources.ActionNotNow, BorderWidth = 1})
							}
						}
					},0,1 }
				}
			};
			
			yesButton.Clicked += YesButton_Clicked;
			notNowButton.Clicked += NotNowButton_Clicked; ;
		}

		async void YesButton_Clicked(object sender, System.EventArgs e)
		{
			// TrySetResult keeps the first answer, so any later taps before the pop are ignored.
			_tcs?.TrySetResult(Constants.YesButtonTitle);
		}

		async void NotNowButton_Clicked(object sender, System.EventArgs e)
		{
			_tcs?.TrySetResult(Constants.CancelButtonTitle);
		}

		protected override bool OnBackgroundClicked()
		{
			// Answer as "not now" and keep the page; Show() pops it once the result is set.
			_tcs?.TrySetResult(Constants.CancelButtonTitle);
			return false;
		}

		protected override bool OnBackButtonPressed()
		{
			_tcs?.TrySetResult(Constants.CancelButtonTitle);
			// Returning true marks the back press as handled, so the page is not popped here; Show
			// pops it once the result is set.
			return true;
		}

		// Async call to view 
		public async Task<string> Show()
		{
			// A new source on each call lets the same page instance be shown again after an
			// earlier answer.
			_tcs = new TaskCompletionSource<string>();

			await Navigation.PushPopupAsync(this, true);
			string result = await _tcs.Task;

			// This line is reached only after one of the handlers has completed the task.
			await Navigation.PopPopupAsync(true);

			return result;
		}
	
	}
}
