/*
 * Builds a gray page with one centred, rounded green button whose Clicked handler pushes a new
 * ResetPasswordPage onto this page's Navigation, so the settings page stays underneath and going
 * back returns to it.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Settings entry of the side menu. It only leads to the change-password page.
    /// </summary>
    public class SettingsPage : BasePage
    {
        public SettingsPage()
        {
            Title = AppResources.ActionSettings;
            BackgroundColor = JalralioColors.BackgroundGray;

            var resetPasswordButton = new Button
            {
                Text = AppResources.TextResetPassword,
                TextColor = Color.White,
                BackgroundColor = JalralioColors.JalralioGreen,
                CornerRadius = 20,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Center
            };
            resetPasswordButton.Clicked += ResetPasswordButton_Clicked;

            Content = new StackLayout
            {
                Padding = 20,
                Children = { resetPasswordButton }
            };
        }

        /// <summary>
        /// async void fits the EventHandler signature that Clicked requires, and the await lets the
        /// push run without blocking the UI thread.
        /// </summary>
        private async void ResetPasswordButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ResetPasswordPage());
        }
    }
}
