/*
 * Sign-up details screen that shows SignUpDetailsLayout, binds it to the SignUpViewModel it is
 * given, and runs the sign-up when the layout's continue button is clicked. After a successful
 * sign-up it syncs the business plan and returns to the root page. It then restores the user's
 * currency, refreshes the logged-in state and queues a success alert on the main thread.
 */
using EvteVan.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Essentials;
using EvteVan.Localization;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Jalralio.Common;
using Mixpanel;
using Jalralio.Common.Models;
using Jalralio.Common.Interfaces;

namespace EvteVan
{
    public class SignUpDetailsPage : BasePage
    {
        EvteVan.ViewModels.SignUpViewModel ViewModel;
        bool isRunning = false;

        public SignUpDetailsPage(EvteVan.ViewModels.SignUpViewModel viewModel)
        {
            NavigationPage.SetHasNavigationBar(this, false); // Hide Navigation Bar
            ViewModel = viewModel;
            this.BindingContext = ViewModel;
            // The layout binds through the page's BindingContext set just above, so the view model
            // must be assigned before the content.
            var content = new SignUpDetailsLayout();
            content.ContinueButton.Clicked += SignUpButton_Clicked;


            var GenderTapGesture = new TapGestureRecognizer();
            GenderTapGesture.Tapped += GenderGesture_Tapped;

            this.Content = content;
        }

        private void GenderGesture_Tapped(object sender, EventArgs e)
        {
            var view = sender as View;
            if (view != null)
            {
                var viewAutomationId = view.AutomationId;
                ViewModel.SelectGender(viewAutomationId);
            }
        }

        private async void SignUpButton_Clicked(object sender, EventArgs e)
        {
            //Prevents the user from creating more than one account by double tapping the sign up button
            if (isRunning)
            {
                return;
            }

            // The flag is set before the first await, so a second click that arrives while the
            // sign-up is pending returns at once. The finally block clears it whether SignUp
            // succeeds, fails or throws, so the button works again afterwards.
            isRunning = true;

            try
            {
                bool success = await ViewModel.SignUp();

                if (success)
                {
                    // The business plan is synced before the page returns to the root and the main
                    // page is refreshed.
                    await BusinessPlanService.Instance.SyncBusinessPlan();
                    // Pops only when something sits above the root: either a modal page, or more
                    // than one page on the navigation stack.
                    if (Navigation.ModalStack.Count > 0 || Navigation.NavigationStack.Count > 1)
                        await Navigation.PopToRootAsync();
                    
                    Currencies.RestoreCurrency(App.ViewModel.UserProfile,"Login");

                    //Make sure our main page will hydrate
                    await App.ViewModel.IsLoggedIn();
                    // The alert is queued on the UI thread and not awaited, so the handler
                    // finishes without waiting for it to be dismissed.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Dialogs.AlertAsync(AppResources.SignUpAccountCreated, AppResources.Success, AppResources.ActionOk);
                    });

                }
            }
            finally
            {
                isRunning = false;
            }
        }
    }
}
