/*
 * Sign-up password page built in code, together with a routing effect for underlined entries. The
 * constructor builds the layout and wires up the sign-up button. When the page appears, it puts
 * InitPage beneath itself if it is the only page on the stack. The click handler is guarded
 * against re-entry. It checks the password through the shared view model and makes sure a Mixpanel
 * id exists. It then logs the sign-up event and pushes the next page, passing it the same view
 * model.
 */
using System;
using System.Globalization;
using System.Linq;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.Pages;
using EvteVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
	/// <summary>
	/// The effect is resolved by the name passed to the base class, so a platform implementation
	/// must be registered under that name.
	/// </summary>
	public class UnderlineEntryEffect : RoutingEffect
	{
		public UnderlineEntryEffect() : base("JalralioCommunity.UnderlineEffect")
        {
		}
    }


	public class SignUpPasswordPage : BaseContentPage<SignUpViewModel>
	{
        /// <summary>
        /// This flag is true while a click is being handled, so taps during the awaits are ignored.
        /// The finally block resets it.
        /// </summary>
        bool isRunning;

        public SignUpPasswordPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = JalralioColors.BackgroundGray;

            var layout = new SignUpPasswordLayout();
            layout.SignUpButton.Clicked += SignUpButton_Clicked;

            Content = layout;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // When this page is the only one on the stack, inserting InitPage below it gives the
            // user a page to navigate back to.
            if (Navigation.NavigationStack.Count == 1)
            {
                Navigation.InsertPageBefore(new InitPage(), Navigation.NavigationStack.First());
            }
        }

        async void SignUpButton_Clicked(object sender, EventArgs e)
        {
            if (isRunning)
            {
                return;
            }
            isRunning = true;
            try
            {
                if (await ViewModel.CheckPasswordInformation())
                {
                    // The event below is sent with UuidGlobal, so the id is created first. If that
                    // fails, an alert is shown on the main thread and no navigation happens.
                    if (App.ViewModel.UuidGlobal == null)
                    {
                        var isMixpanelUUdateSuccess = await App.ViewModel.CreateMixpanelId(false);
                        if (!isMixpanelUUdateSuccess)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Application.Current.MainPage.DisplayAlert(AppResources.FailSaveMixpanelEvent, AppResources.ErrorUpdateUserMixpanelId, AppResources.ActionOk);
                                return;
                            });
                            return;
                        }
                    }
                    MixpanelService.Instance.SaveEvent(MixpanelService.EventName.SignUp.EmailAndPassword, new { Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z", CultureInfo.InvariantCulture), Email = ViewModel.Email }, App.ViewModel.UuidGlobal, false);
                    // The flow is marked as email and password before the view model is passed to
                    // the next page.
                    ViewModel.IsSocialMedia = false;

                    await Navigation.PushAsync(new SignUpPage2(ViewModel));
                }
            }
            finally
            {
                isRunning = false;
            }
        }
	}
}
