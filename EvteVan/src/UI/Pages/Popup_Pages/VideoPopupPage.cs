using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using EvteVan;
using EvteVan.Helpers;
using Rg.Plugins.Popup.Pages;
using EvteVan.Localization;

namespace EvteVan.UI.Pages.Popup_Pages
{
	/// <summary>
	/// Popup that hosts the help video with a close button; Show() completes only when that button
	/// is pressed.
	/// </summary>
	public class VideoPopupPage : PopupPage
	{
		TaskCompletionSource<string> _tcs;
		private Button cancelButton;

		public VideoPopupPage()
		{
			SetupUi();
		}

		private void SetupUi()
		{
			this.Content = new Grid
			{
				RowSpacing = 0,
				RowDefinitions =
				{
					new RowDefinition { Height = App.ScreenWidth * 0.05},
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = App.ScreenWidth * 0.01 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
				},
				Children =
				{
					new VideoPage(),
					(cancelButton = new Button
					{
						Text = FontAwesomeIcons.Close,
						TextColor = JalralioColors.JalralioWhite,
						BackgroundColor = JalralioColors.JalralioGreen,
						BorderColor = Color.Transparent,
						BorderWidth = 1,
						CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.035),
						FontFamily = JalralioFonts.FontFamilyAwesome(),
						FontSize = JalralioFonts.RoundButtonSmall.FontSize(),
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = LayoutOptions.Center,
						HeightRequest = App.ScreenHeight * 0.07,
						WidthRequest = App.ScreenHeight * 0.07
					})
				}
			};
			// Children are indexed by insertion order: 0 is the video in row 1, 1 is the close
			// button in row 3. Reordering the initializer breaks this placement. The video's row
			// takes only the height the other rows leave, so the button stays on screen.
			Grid.SetRow(((Grid)this.Content).Children[0], 1);
			Grid.SetColumn(((Grid)this.Content).Children[0], 0);

			Grid.SetRow(((Grid)this.Content).Children[1], 3);
			Grid.SetColumn(((Grid)this.Content).Children[1], 0);

			cancelButton.Clicked += CancelButton_Clicked;
		}

		/// <summary>
		/// The only way to finish Show(); without this handler the awaiting caller would never
		/// resume.
		/// </summary>
		async void CancelButton_Clicked(object sender, System.EventArgs e)
		{
			_tcs?.TrySetResult(Constants.CancelButtonTitle);
		}

		// Async call to view 
		public async Task<string> Show()
		{
			// Replaced on each Show() so an earlier close cannot complete a later call.
			_tcs = new TaskCompletionSource<string>();

			await Navigation.PushPopupAsync(this, true);
			string result = await _tcs.Task;

			await Navigation.PopPopupAsync(true);

			return result;
		}

	
	}
}
