/*
 * Builds a contact card: a fixed-height image on top, and below it a gray background under a
 * scroll view listing the website, email, phone, an optional COVID link, an email-connect button
 * and a description. The website and COVID labels open their URLs in the system browser, but only
 * when those strings are well-formed absolute URIs. The email button appears only when emailText
 * is non-empty. Its click handler asks the shared AboutFundingViewModel for a connection profile,
 * then either warns that the user is already connected or shows the IncludeEmail popup. Grid rows
 * inside the scroll area are assigned after the optional items are known, so the list has no empty
 * slots.
 */
using System;
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Layouts;
using EvteVan.ViewModels;
using FFImageLoading.Forms;
using Jalralio.Common.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace EvteVan
{
	public class ContactFundingAndResourcesLayout : Grid
	{
		Label webPage;
		Label email;
		Label phone;
		Label description;
		Label covidPage;
		Button emailButton;

        CachedImage image;

		/// <summary>
		/// The view model also serves as this view's BindingContext. ShowConnectByEmail uses it to
		/// load the profile and passes it on to the popup.
		/// </summary>
		AboutFundingViewModel viewModel;

		public ContactFundingAndResourcesLayout(ImageSource imageSource, string siteUrlLabel, string siteUrl, string emailText, string phoneText, string descriptionText, string covidPageText, AboutFundingViewModel aboutFundingViewModel)
		{
			
			viewModel = aboutFundingViewModel;

			BindingContext = viewModel;

			ColumnDefinitions = new ColumnDefinitionCollection();
			// The first row is 20% of screen height, matching the image's HeightRequest (160 for a
			// height of 800). The second row takes whatever remains.
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = App.ScreenHeight * 0.2 },
				new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
			};

			BackgroundColor = JalralioColors.JalralioWhite;

			// This two-value Thickness gives both sides 10% of screen width and both top and
			// bottom 2% of screen height.
			Thickness clickableLabelMargin = new Thickness(App.ScreenWidth * 0.1, App.ScreenHeight * 0.02);
			double buttonHeight = App.ScreenHeight * 0.064;

			emailButton = new Button
			{
				Text = AppResources.ConnectByEmail.ToUpper(),
				TextColor = Color.White,
				BackgroundColor = CardViewModel.ColorBackgroundInCard(),
				HeightRequest = buttonHeight,
				CornerRadius = (int) buttonHeight / 2,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = App.ScreenHeight * 0.022,
				Margin = new Thickness(App.ScreenWidth * 0.06, App.ScreenHeight * 0.02, App.ScreenWidth * 0.06, App.ScreenHeight * 0.02)
		    };
			
			image = new CachedImage
			{
				HeightRequest = App.ScreenHeight * 0.2,
				WidthRequest = App.ScreenWidth * 0.8,
				Source = imageSource,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};

			webPage = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = App.ScreenHeight * 0.023,
				Text = string.IsNullOrEmpty(siteUrlLabel) ? siteUrl : siteUrlLabel,
				TextDecorations = TextDecorations.Underline,
				Margin = clickableLabelMargin
			};
		  

			email = new HyperLinkLabel
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = App.ScreenHeight * 0.023,
				Text = emailText,
				Margin = clickableLabelMargin
			};

			phone = new HyperLinkLabel
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = App.ScreenHeight * 0.023,
				Text = phoneText,
				Margin = clickableLabelMargin,
			};

			covidPage = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = App.ScreenHeight * 0.023,
				Text = AppResources.CovidText,
				Margin = clickableLabelMargin,
				FontAttributes = FontAttributes.Bold,
			};

			description = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = App.ScreenHeight * 0.023,
				Text = descriptionText,
				Margin = clickableLabelMargin
			};

			Grid content = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection(),
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto}
				}
			};

			TapGestureRecognizer covidPageTapRecognizer = new TapGestureRecognizer();

			covidPageTapRecognizer.Tapped += (s, e) =>
			{
				// Strings that are not absolute URIs are ignored, so a tap does nothing. A string
				// that passes this check is non-empty, so the ternary below always yields
				// covidPageText.
				if (Uri.IsWellFormedUriString(covidPageText, UriKind.Absolute))
				{
					Device.OpenUri(new Uri(string.IsNullOrEmpty(covidPageText) ? "" : covidPageText));
				}
			};

			covidPage.GestureRecognizers.Add(covidPageTapRecognizer);


			TapGestureRecognizer siteUrlTapRecognizer = new TapGestureRecognizer();

			siteUrlTapRecognizer.Tapped += (s, e) =>
			{
				if (Uri.IsWellFormedUriString(siteUrl, UriKind.Absolute))
				{
					Device.OpenUri(new Uri(string.IsNullOrEmpty(siteUrl) ? "" : siteUrl));
				}
			};

			webPage.GestureRecognizers.Add(siteUrlTapRecognizer);

			// This BoxView shares row 1 with the scroll view and is added before it, so it is
			// drawn beneath the scroll view as its background.
			BoxView lineHorizontal = new BoxView
			{
				BackgroundColor = JalralioColors.BackgroundGray,
			};

            // The handler is attached unconditionally, but it can only fire when the button is
            // added below.
            emailButton.Clicked += ShowConnectByEmail;


			content.Children.Add(webPage);
			content.Children.Add(email);
			content.Children.Add(phone);

			if (!string.IsNullOrEmpty(emailText))
			{
				content.Children.Add(emailButton);
			}

			if (!string.IsNullOrEmpty(covidPageText))
			{
				content.Children.Add(covidPage);

			}

			content.Children.Add(description);


			// Row numbers close up around the optional items. With email and no COVID link, the
			// order is webPage 0, email 1, phone 2, button 3, description 4. With neither, the
			// description moves up to row 3.
			if (!string.IsNullOrEmpty(emailText))
			{
				Grid.SetRow(webPage, 0);
				Grid.SetRow(email, 1);
				Grid.SetRow(phone, 2);
				Grid.SetRow(emailButton, 3);
				if (!string.IsNullOrEmpty(covidPageText))
				{
					Grid.SetRow(covidPage, 4);
					Grid.SetRow(description, 5);
				} else
				{
					Grid.SetRow(description, 4);
				}
			} else
			{
				Grid.SetRow(webPage, 0);
				Grid.SetRow(email, 1);
				Grid.SetRow(phone, 2);
				if (!string.IsNullOrEmpty(covidPageText))
				{
					Grid.SetRow(covidPage, 3);
					Grid.SetRow(description, 4);
				} else
				{
					Grid.SetRow(description, 3);
				}

			}

			

			ScrollView scrollView = new ScrollView()
			{
				Content = content
			};

			// Adding order sets drawing order, which keeps the gray line beneath the scroll view
			// in row 1.
			Children.Add(image);
			Children.Add(lineHorizontal);
			Children.Add(scrollView);

			Grid.SetRow(image, 0);
			Grid.SetRow(lineHorizontal, 1);
			Grid.SetRow(scrollView, 1);

		}

		/// <summary>
		/// An async void event handler. It waits for the profile of the card type and id held by
		/// CardViewModel. A null profile still opens the popup, while an already-connected profile
		/// shows only a warning.
		/// </summary>
		async void ShowConnectByEmail(object sender, System.EventArgs e)
		{
			ConnectionProfile connectionProfile =
				await viewModel.LoadStudentConnectionProfile(CardViewModel.TypeCardInCard(),
															 CardViewModel.IdTypeCardInCard());

			IncludeEmail includeEmail = new IncludeEmail(new EmailPopUpLayout(), viewModel, connectionProfile);

			if (connectionProfile != null)
			{
				if (connectionProfile.AlreadyConnected)
				{
					// The alert is marshalled to the main thread because the code resumes here
					// after the awaited load.
					Device.BeginInvokeOnMainThread(async () =>
					{
						await Application.Current.MainPage.DisplayAlert(AppResources.Warning,
																		AppResources.AlreadyConnectedTrue,
																		AppResources.ActionOk);
					});

				} else
				{
					await Navigation.PushPopupAsync(includeEmail);
				}

			} else
			{
				await Navigation.PushPopupAsync(includeEmail);
			}
		}
	}
}
