/*
 * Shows the first step of profile editing: the constructor binds a new EditProfileViewModel to the
 * page and hosts a SignUpDetailsLayout whose continue button pushes EditProfilePage2 once the view
 * model accepts the first and last name. Each appearance asks the view model to refresh the
 * profile.
 */
using System;
using EvteVan.Localization;
using EvteVan.UI.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public class EditProfilePage : BasePage
    {
        private bool isRunning;
        private EditProfileViewModel viewModel;

        public EditProfilePage()
        {
            Title = AppResources.TextProfile;
            viewModel = new EditProfileViewModel();
            BindingContext = viewModel;
            var layout = new SignUpDetailsLayout
            {
                Padding = new Thickness(20, 20, 20, 0)
            };

            layout.ContinueButton.Clicked += ContinueButton_Clicked;

            Content = layout;
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Taps that arrive while an earlier click is still awaiting are dropped, and the
            // finally block clears the flag even if validation or navigation throws.
            if (isRunning)
            {
                return;
            }
            isRunning = true;

            try
            {
                var valid = await viewModel.CheckFirstNameAndLastName();
                if (valid)
                {
                    await Navigation.PushAsync(new EditProfilePage2());
                }
            }
            finally
            {
                isRunning = false;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            viewModel.UpdateProfile();
        }
    }
}
