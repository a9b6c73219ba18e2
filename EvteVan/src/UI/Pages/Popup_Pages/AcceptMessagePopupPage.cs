/*
 * Shows a message with one accept button in a popup and lets the caller await the tap. Show
 * creates a TaskCompletionSource, pushes the popup and waits until AcceptButton_Clicked completes
 * the source with the value from AcceptAsync. It then pops the popup and returns that value.
 * Because AcceptAsync always yields true, Show resolves to true once the button is tapped.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using EvteVan.Helpers;
using EvteVan.Localization;

namespace EvteVan.UI.Pages.Popup_Pages
{
    public class AcceptMessagePopupPage: PopupPage
    {
        /// <summary>
        /// Created by Show and completed by AcceptButton_Clicked. It stays null until Show has been
        /// called.
        /// </summary>
        private TaskCompletionSource<bool> _tcs;

        /// <summary>
        /// Never set back to true, so each instance completes at most one Show. It also blocks a
        /// second SetResult, which would throw on an already completed source.
        /// </summary>
        bool enableClickButton = true;

        public AcceptMessagePopupPage(string message) {
            SetupUi(message);
        }

        private void SetupUi(string message)
        {
            // The single star row, together with the Frame's centred VerticalOptions, places the
            // dialog in the vertical middle of the popup.
            Grid mainGrid = new Grid()
            {
                RowSpacing = 0,
                Padding = new Thickness(20,0),
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
            };

            Button acceptButton = new Button()
            {
                WidthRequest = App.ScreenWidth*0.3,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ScreenHeight*0.06,
                CornerRadius = Convert.ToInt32(App.ScreenHeight*0.03),
                TextColor = JalralioColors.JalralioWhite,
                BackgroundColor = JalralioColors.JalralioGreen,
                Text = AppResources.AcceptButtonText.ToUpper(),
                FontSize = App.ScreenHeight*0.02,
            };

            Frame mainFrame = new Frame()
            {
                CornerRadius = 10,
                HasShadow = false,
                Padding = new Thickness(10, 10, 10, 10),
                BackgroundColor = JalralioColors.JalralioWhite,
                BorderColor = JalralioColors.JalralioGreen,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout()
                {
                    Padding = 10,
                    Spacing = 10,
                    Children =
                    {
                        new Label()
                        {
                            Text = message,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            TextColor = Color.Black,
                            FontSize = App.ScreenHeight*0.02,
                        },                        
                        acceptButton
                    }
                }
            };
            
            mainGrid.Children.Add(mainFrame);

            mainGrid.HorizontalOptions = LayoutOptions.Center;

            Content = mainGrid;

            acceptButton.Clicked += AcceptButton_Clicked;
        }

        public Task<bool> AcceptAsync()
        {
            return Task.FromResult(true);
        }

        async private void AcceptButton_Clicked(object sender, EventArgs e)
        {
            if (enableClickButton)
            {
                enableClickButton = false;
                var result = await AcceptAsync();

                // When _tcs is null, as when Show was never called, the tap only disables the
                // button and completes nothing.
                _tcs?.SetResult(result);
            }            
        }

        public async Task<bool> Show()
        {
            _tcs = new TaskCompletionSource<bool>();
            await Navigation.PushPopupAsync(this);
            var result = await _tcs.Task;
            // Reached only after a tap, so Show removes the popup itself rather than the button
            // handler doing so.
            await Navigation.PopPopupAsync();
            return result;
        }
    }
}
