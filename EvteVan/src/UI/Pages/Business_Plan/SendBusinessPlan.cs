/*
 * A full-screen page asks for an email address and sends the signed-in profile's business plan to
 * it. The constructor builds a fixed grid holding a prompt, an underlined entry, a send button and
 * an activity indicator that covers the grid. The entry is prefilled from the argument or from the
 * student's own email. Clicking send calls the business-plan API with the profile id and the
 * entered text, then reports success or failure in an alert. The indicator serves both as feedback
 * and as a guard against overlapping sends.
 */
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using System;
using Xamarin.Forms;

namespace EvteVan.UI.Pages.Business_Plan
{
    public class SendBusinessPlan : BasePage, ICustomNavigationIcon
    {
        private LineEntry emailEntry;
        /// <summary>
        /// Its IsRunning flag is also the re-entry guard that SendButton_Clicked checks.
        /// </summary>
        private ActivityIndicator loadingIndicator;
        public SendBusinessPlan(string email)
        {
            AddCancelButton(null);
            BackgroundColor = JalralioColors.BackgroundGray;
            Title = AppResources.OverviewSendBusinessPlan;
            loadingIndicator = new ActivityIndicator() { IsRunning = false, IsVisible = false };
            var label = new Label
            {
                FontSize = App.ScreenHeight * 0.022,
                Text = AppResources.BusinessPlanEnterAddress,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black

            };
            // Content spans columns 1 to 3, which is a half-screen middle column with a star
            // column on each side. The fixed-height spacer rows keep the prompt (row 1), the entry
            // (row 3) and the button (row 7) apart.
            var gridHM = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = App.ScreenWidth * 0.109},
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = App.ScreenWidth / 2},
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = App.ScreenWidth * 0.072},
                    new ColumnDefinition {Width = App.ScreenWidth * 0.036}
                },
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = App.ScreenHeight*0.058 },//0
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = App.ScreenHeight*0.029 },//2
                    new RowDefinition {Height = App.ScreenHeight*0.058 },//3
                    new RowDefinition {Height = App.ScreenHeight*0.029 },//4
                    new RowDefinition {Height = App.ScreenHeight*0.058 },//5
                    new RowDefinition {Height = GridLength.Star},//6
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                },
                RowSpacing = App.ScreenHeight * 0.0073
            };
            emailEntry = new LineEntry
            {
                Placeholder = AppResources.emailTest,
                VerticalOptions = LayoutOptions.Start,
                PlaceholderColor = Color.Gray,
                Text = string.IsNullOrEmpty(email) ? App.ViewModel.AuthStudent.Email.ToLower() : email,
                TextColor = Color.Black
            };
            var line = new BoxView { HeightRequest = App.ScreenHeight * 0.0029, VerticalOptions = LayoutOptions.Center, BackgroundColor = JalralioColors.GreenButton };
            var userNameView = new StackLayout
            {
                Children = { emailEntry, line }
            };
            // The corner radius is close to half the height, which gives a pill shape: at a screen
            // height of 800 the button is 64 tall and Convert.ToInt32(29.6) gives a radius of 30.
            var sendButton = new Button { Text = AppResources.ActionSend.ToUpper(), HorizontalOptions = LayoutOptions.End, BackgroundColor = JalralioColors.GreenButton, CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.037), WidthRequest = App.ScreenWidth * 0.3, HeightRequest = App.ScreenHeight * 0.08, TextColor = Color.White };

            // Add takes left, right, top and bottom with exclusive ends, so the label covers
            // columns 1 to 3 in row 1.
            gridHM.Children.Add(label, 1, 4, 1, 2);
            gridHM.Children.Add(userNameView, 1, 4, 3, 4);
            gridHM.Children.Add(sendButton, 1, 4, 7, 8);
            // The indicator covers all ten rows and columns 0 to 4, so it overlays the form;
            // because it is added last, it draws above the other children.
            gridHM.Children.Add(loadingIndicator, 0, 5, 0, 10);
            sendButton.Clicked += SendButton_Clicked;
            // Only Android centers and sizes the indicator explicitly; on iOS it keeps the grid's
            // default placement.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    break;
                case Device.Android:
                    loadingIndicator.HorizontalOptions = LayoutOptions.Center;
                    loadingIndicator.VerticalOptions = LayoutOptions.Center;
                    loadingIndicator.WidthRequest = App.ScreenWidth * 0.12;
                    loadingIndicator.HeightRequest = App.ScreenHeight * 0.075;
                    break;
            }
            Content = gridHM;

        }

        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            // A tap while a send is still in flight is ignored.
            if (loadingIndicator.IsRunning)
                return;
            loadingIndicator.IsRunning = true;
            loadingIndicator.IsVisible = true;
            try
            {
                // The API's boolean result picks the success or the error alert, and either alert
                // is posted to the main thread.
                if (await JalralioBusinessPlan.SendBusinessPlan(SecureStorageService.Instance.Profile.Id, emailEntry.Text))
                    Device.BeginInvokeOnMainThread(async () => await Dialogs.AlertAsync(AppResources.BusinessPlanSent, AppResources.Success, "Ok"));
                else
                    Device.BeginInvokeOnMainThread(async () => await Dialogs.AlertAsync(AppResources.BusinessPlanUnableToSend, "Error", "Ok"));
            }
            catch (UpdateException)
            {
                // An UpdateException shows the update alert instead of a result alert; the finally
                // block still hides the indicator.
                UpdateAlert.ShowAlert();
                return;
            }
            finally
            {
                loadingIndicator.IsRunning = false;
                loadingIndicator.IsVisible = false;
            }
        }
    }
}
