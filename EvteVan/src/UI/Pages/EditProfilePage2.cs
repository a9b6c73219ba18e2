/*
 * Shows the profile form from SignUpDetailsLayout2, bound to a new EditProfileViewModel. Continue
 * first validates the names and then saves. On success it alerts, pops the page and asks
 * App.ViewModel to show the overview, and an UpdateException shows UpdateAlert instead.
 */
using Jalralio.Azure.Api;
using EvteVan.Helpers;
using EvteVan.Localization;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace EvteVan.UI.Pages
{
    internal class EditProfilePage2 : BasePage
    {    
        /// <summary>
        /// Held true for the whole of ContinueButton_Clicked, so taps during its awaits are
        /// ignored.
        /// </summary>
        bool isRunning;
        private EditProfileViewModel viewModel;

        public EditProfilePage2()
        {
            Title = AppResources.TextProfile;
            viewModel = new EditProfileViewModel();
            BindingContext = viewModel;

            var signUpDetailsLayout = new SignUpDetailsLayout2();
            signUpDetailsLayout.Padding = new Thickness(20,20,20,0);
            signUpDetailsLayout.ContinueButton.Clicked += ContinueButton_Clicked;

            var gender = new TapGestureRecognizer();
            gender.Tapped += GenderGesture_Tapped;
            // One recognizer is shared by all three gender layouts, and the handler tells them
            // apart by sender.
            signUpDetailsLayout.StackLayoutMan.GestureRecognizers.Add(gender);
            signUpDetailsLayout.StackLayoutWoman.GestureRecognizers.Add(gender);
            signUpDetailsLayout.StackLayoutGenderNonGender.GestureRecognizers.Add(gender);

            Content = signUpDetailsLayout;
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            if (isRunning) return;
            isRunning = true;
            try
            {
                if (await viewModel.CheckFirstNameAndLastName())
                {
                    if (await viewModel.SaveUpdatedProfile())
                    {
                        // The alert is queued on the main thread and not awaited, so the page pops
                        // at once rather than after the alert is dismissed.
                        Device.BeginInvokeOnMainThread(() => { Dialogs.AlertAsync(AppResources.EditProfileUpdatedSuccessfully, AppResources.Success, AppResources.ActionOk); });
                        await Navigation.PopAsync();
                        App.ViewModel.DisplayOvewViewPage();
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => { Dialogs.AlertAsync(AppResources.TextError, "Error", "Ok"); });
                    }
                }
            }
            catch (UpdateException)
            {
                UpdateAlert.ShowAlert();
            }
            finally
            {
                // Cleared on every path, including failed validation and exceptions, so Continue
                // can be pressed again.
                isRunning = false;
            }
        }

        private void GenderGesture_Tapped(object sender, EventArgs e)
        {
            var element = sender as View;
            if (element != null)
            {
                // The tapped layout's AutomationId is passed as the chosen gender. A sender that
                // is not a View is ignored.
                viewModel.SelectGender(element.AutomationId);
            }            
        }
    }
}
