/*
 * A generic popup page that creates its view model with new T(), binds it, and wraps the supplied
 * view in a white card with a Save button, plus a round close button below the card. Save awaits
 * the view model's SaveAsync. On success it raises PopupCompelted and then pops the popup. On
 * failure it shows the returned message in an alert and keeps the popup open.
 */
using System;
using System.Threading.Tasks;
using Jalralio.Common;
using EvteVan.Helpers;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using EvteVan.Localization;
using EvteVan.ViewModels;

namespace EvteVan
{
	public abstract class BasePopupPage<T> : PopupPage where T : BasePopupViewModel, new()
	{
		Button saveButton;
		readonly View content;
		T viewModel;

		public Button SaveButton => saveButton;

		public BasePopupPage(View view)
		{
			// The setter queues InitAsync on the main thread instead of running it here, so
			// loading starts only after this call returns.
			ViewModel = new T();

			content = view;

			CloseWhenBackgroundIsClicked = true;

			Animation = new ScaleAnimation(MoveAnimationOptions.Center, MoveAnimationOptions.Center)
			{
				HasBackgroundAnimation = true,
				ScaleIn = 1.2,
				ScaleOut = 0.8,
				DurationIn = 400,
				DurationOut = 300,
				EasingIn = Easing.SinOut,
				EasingOut = Easing.SinIn
			};

			// Must run after content is assigned, because setupUi places content inside the card's
			// ScrollView.
			setupUi();
		}

		public event EventHandler PopupCompelted;
		public virtual void OnPopupCompleted(object sender, EventArgs e)
		{
			PopupCompelted?.Invoke(sender, e);
		}

		public IDialogs Dialogs => ServiceContainer.Resolve<IDialogs>();

		public T ViewModel 
		{
			get => viewModel;
			// Each assignment rebinds the page and posts InitAsync to the main thread, so it starts
			// once the popup is built, without awaiting it, so the view model may still be loading
			// while the popup is shown and any exception goes unobserved.
			set 
			{
				viewModel = value;
				BindingContext = viewModel;

				Device.BeginInvokeOnMainThread(async () => await InitAsync());
			}
		}
		public virtual async Task InitAsync()
		{
			await ViewModel.InitAsync();
		}

		private void setupUi()
		{
			// Rows: a 55-unit top gap, the card in row 1, a 10-unit gap, the close button in row
			// 3, and a star row that takes the remaining height.
			var main = new Grid
			{
				RowSpacing = 0,
				Padding = new Thickness(20, 0),
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition { Height = 55 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = 10 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
				}
			};

			// The card outline and both buttons share this static colour, read once when the page
			// is built.
			var color = CardViewModel.colorBackground;

			saveButton = new Button
			{
				WidthRequest = 150,
				HorizontalOptions = LayoutOptions.Center,
				HeightRequest = 40,
				BorderRadius = 20,
				Text = AppResources.ActionSave.ToUpper(),
				TextColor = JalralioColors.JalralioWhite,
				BackgroundColor = color,
			};

			// A 50×50 size with radius 25 makes this button a circle.
			var closeButton = new Button
			{
				BackgroundColor = color,
				Text = FontAwesomeIcons.Close,
				TextColor = JalralioColors.JalralioWhite,
				BorderColor = Color.Transparent,
				BorderWidth = 1,
				BorderRadius = 25,
				FontFamily = JalralioFonts.FontFamilyAwesome(),
				FontSize = JalralioFonts.RoundButtonSmall.FontSize(),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50,
				WidthRequest = 50
			};

			var awardContainer = new Frame
			{
				CornerRadius = 10,
				Padding = 0,
				HasShadow = false,
				BackgroundColor = JalralioColors.JalralioWhite,
				OutlineColor = color,
				VerticalOptions = LayoutOptions.Center,
				Content = new StackLayout
				{
					Padding = 10,
					Spacing = 10,
					Children =
					{
						new ScrollView
						{
							Content = content,
							HorizontalOptions = LayoutOptions.Center,
							VerticalOptions = LayoutOptions.Center
						},
						saveButton
					}
				}
			};

			main.Children.Add(awardContainer, 0, 1);
			main.Children.Add(closeButton, 0, 3);

			Content = main;

			//event handlers
			saveButton.Clicked += SaveButton_Clicked;

			// Closing pops without saving and without raising PopupCompelted, and the pop task is
			// not awaited.
			closeButton.Clicked += (sender, e) =>
			{
				Navigation.PopPopupAsync(true);
				return;
			};
		}

		async void SaveButton_Clicked(object sender, EventArgs e)
		{
			var (success, errorMessage) = await viewModel.SaveAsync();
			if (success)
			{
				// The event fires before the pop, so handlers run while the popup is still on the
				// navigation stack.
				OnPopupCompleted(this, EventArgs.Empty);
				await Navigation.PopPopupAsync(true);
			}
			else
			{
				await Dialogs.AlertAsync(errorMessage, errorMessage, AppResources.ActionOk);
			}
		}
	}
}
