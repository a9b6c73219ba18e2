/*
 * Builds a single master-detail page and its view model at construction and keeps both in static
 * fields for other code to reach. On start and resume, a logged-out user gets a fresh InitPage
 * root, or is logged out unless InitPage is already on top. A logged-in user gets an app-opened
 * analytics event and possibly a questions screen. SetupEnvironment loads the stored access token
 * into Http, syncs the business plan, restores the profile currency and then shows the master
 * page, disabling a sign-in page while it runs.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalralio.Azure.Api;
using Color = Xamarin.Forms.Color;
using EvteVan.ViewModels;
using EvteVan.Pages;
using System.Collections.Generic;
using System.Globalization;
using FFImageLoading.Svg.Forms;
using System.Diagnostics;

namespace EvteVan
{
	public partial class App : Application
	{
        public static bool IsDesignMode;
        public static double ScreenWidth;
        public static double ScreenHeight;
        /// <summary>
        /// Fixed default, in device-independent units, used until some other code overwrites it.
        /// </summary>
        public static double KeyboardHeight = 215;
        /// <summary>
        /// Captured once at construction, before any later culture change.
        /// </summary>
        public static CultureInfo InitialCultureInfo;
        public static MasterViewModel ViewModel;
        public static MasterDetailPage Master;
        /// <summary>
        /// Shared by name across the app; the dictionary is not synchronised.
        /// </summary>
        public static Dictionary<string, Stopwatch> StopWatches = new Dictionary<string, Stopwatch>();

		public App ()
		{
			InitializeComponent ();

            InitialCultureInfo = CultureInfo.CurrentCulture;

			// The view model receives the page so it can drive it, so the page must exist before
			// the view model is created.
			Master = new MasterDetailPage();
			ViewModel = new MasterViewModel(Master);

			Master.Master = new MasterPage();

			Master.BindingContext = ViewModel;
			// Two-way binding lets the menu's open state follow the view model's MenuPresented
			// property and also report user swipes back to it.
			Master.SetBinding(MasterDetailPage.IsPresentedProperty, "MenuPresented", BindingMode.TwoWay);
			NavigationPage.SetHasBackButton(Master, false);
			NavigationPage.SetHasNavigationBar(Master, false);
			if (Device.RuntimePlatform == Device.iOS)
			{
				Master.IsGestureEnabled = false;
			}

			JalralioAuth.IsProductionEnvironment = true;

			MainPage = Master;
		}

        /// <summary>
        /// OnStart lifecycle hook. Handles setup and configuration. Only gets called on fresh app start.
        /// </summary>
		protected override async void OnStart()
		{
            base.OnStart ();
            // Queued business-plan sections are uploaded every ten seconds while the app runs.
            _ = BusinessPlanService.Instance.StartUpdateListener(10);

            // Not logged in: with an empty stack a new InitPage root replaces MainPage; otherwise
            // Logout runs unless InitPage is already the top page, which avoids logging out again
            // from the entry screen.
            if (!await ViewModel.IsLoggedIn())
            {
                if (MainPage.Navigation.NavigationStack.Count == 0)
                {
                    Application.Current.MainPage = new NavigationPage(new InitPage());
                }
                else if (MainPage.Navigation.NavigationStack.LastOrDefault().GetType().Name != "InitPage")
                {
                    ViewModel.Logout();
                }
            }
            else
            {
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.App_Opened);
                await LastDateAndVideoQuestion();
            }
		}

        /// <summary>
        /// OnResume lifecycle hook. Handles setup and configuration to display a fresh screen after app has gone to background.
        /// </summary>
		protected override async void OnResume()
		{
            base.OnResume ();

            // Same login check as OnStart, so a session that ended in the background is handled on
            // return.
            if (!await ViewModel.IsLoggedIn())
            {
                if (MainPage.Navigation.NavigationStack.Count == 0)
                {
                    Application.Current.MainPage = new NavigationPage(new InitPage());
                }
                else if (MainPage.Navigation.NavigationStack.LastOrDefault().GetType().Name != "InitPage")
                {
                    ViewModel.Logout();
                }
            }
            else
            {
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.App_Opened);
                await LastDateAndVideoQuestion();
            }
        }

		protected override async void OnSleep()
		{
            base.OnSleep();
            // App_Closed is recorded only for a logged-in user, matching App_Opened.
            if (await ViewModel.IsLoggedIn())
            {
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.App_Closed);
            }
        }

        async Task<bool> SetupEnvironment()
		{
			// The cast yields null when the first page is not a sign-in page, and every later
			// sign-in update is skipped in that case.
			SignInPage signInPage = MainPage.Navigation.NavigationStack[0] as SignInPage;
			if (signInPage != null)
			{
				signInPage.ViewModel.IsBusy = true;
				signInPage.ViewModel.IsEnabled = false;
			}
			try
			{
				if (string.IsNullOrWhiteSpace(SecureStorageService.Instance.AccessToken))
				{
					// Without a token the page is re-enabled but left busy until the finally block
					// clears it.
					if (signInPage != null)
					{
						signInPage.ViewModel.IsEnabled = true;
					}
					return false;
				}
				else
				{
					Http.AuthToken = SecureStorageService.Instance.AccessToken;
				}

                await BusinessPlanService.Instance.SyncBusinessPlan();
                Currencies.RestoreCurrency(ViewModel.UserProfile, "GetUserProfile");

                // A single page means only the sign-in screen is on the stack, so the master page
                // is pushed over it without animation.
                if (MainPage.Navigation.NavigationStack.Count == 1)
				{
					await MainPage.Navigation.PushAsync(Master, false);
				}
			}
			catch (System.Exception)
			{
				// Any failure during sync is reported as false; the finally block still resets the
				// sign-in page.
				return false;
			}
			finally
			{
				if (signInPage != null)
				{
					signInPage.ViewModel.IsBusy = false;
					signInPage.ViewModel.IsEnabled = true;
				}
			}

			return true;
		}

        async Task LastDateAndVideoQuestion()
        {
            try
            {
                // Video questions take priority; the modal questions page is checked only when
                // there are no video questions to show.
                if (await JalralioQuestions.ShowVideoQuestions())
                {
                    ViewModel.DisplayQuestionsSectionWithVideo();
                }
                else if (await JalralioQuestions.ShowModalQuestions())
                {
                    await ViewModel.DisplayQuestionsPage();
                }
            }
            catch (UpdateException)
            {
                // An UpdateException from either check shows an update alert instead of any
                // questions.
                UpdateAlert.ShowAlert();
            }
        }
    }
}
