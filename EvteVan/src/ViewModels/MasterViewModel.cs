/*
 * Drives the app's master-detail shell: it builds the navigation pages and side-menu options,
 * turns a menu selection into a change of detail page, and handles the login check and logout.
 * Setting SelectedMenuOption is the single entry point. The setter logs analytics, may gate
 * funding and resources behind a location popup or questions behind a server check, then calls
 * handleDetail on the main thread. handleDetail swaps the detail page or logs out, then clears the
 * selection and closes the menu. The Display* methods pick options by position, so they depend on
 * the order the constructor adds them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.Models;
using EvteVan.Pages;
using EvteVan.UI.Pages;
using EvteVan.UI.Pages.Popup_Pages;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan.ViewModels
{
    [Preserve (AllMembers = true)]
    public class MasterViewModel : BaseViewModel
    {
        /// <summary>
        /// Built per instance in the constructor and exposed publicly, each of these is the page of
        /// one menu option.
        /// </summary>
        public readonly NavigationPage busPlanNavPage;
        public readonly NavigationPage fundingNavPage;
        public readonly NavigationPage resourcesNavPag;
        public readonly NavigationPage questionsNavPag;

        /// <summary>
        /// Static pages are shared by every instance. The login page is compared by reference
        /// against the modal stack in IsLoggedIn and Logout. The overview and profile pages are
        /// each instance's own, as a page can be the detail of one master-detail page only.
        /// </summary>
        static NavigationPage loginPage = new NavigationPage (new InitPage ()) {
            BarTextColor = Color.White,
            BarBackgroundColor = JalralioColors.JalralioGreen,
        };

        /// <summary>
        /// Logout puts this page back as detail before replacing the main page. It is a separate
        /// instance from the overview page that the first menu option opens.
        /// </summary>
        NavigationPage overviewPage = new CustomNavigationPage (new JalralioOverviewPage ()) {
            BarTextColor = Color.White,
            BarBackgroundColor = JalralioColors.JalralioGreen
        };

        static NavigationPage bp = new NavigationPage (new BusinessPlanOverviewPage ()) {
            BarTextColor = Color.White,
            BarBackgroundColor = JalralioColors.JalralioGreen,
        };

        NavigationPage editProfilePage = new NavigationPage (new EditProfilePage ()) {
            BarTextColor = Color.White,
            BarBackgroundColor = JalralioColors.JalralioGreen
        };

        Jalralio.Azure.Api.UserProfile userProfile = new Jalralio.Azure.Api.UserProfile ();
        bool menuPresented = false;
        MenuOption selectedMenuOption;

        public Dictionary<string, string> ResourcesFilters { get; set; } = new Dictionary<string, string> ();

        public Dictionary<string, string> LendersFilters { get; set; } = new Dictionary<string, string> ();

        public ObservableCollection<MenuOption> MenuOptions { get; set; } = new ObservableCollection<MenuOption> ();

        MasterDetailPage masterDetailPage;

        Student authStudent;
        LocalDbHelper localDbHelperInstance;
        AppUserSettingsModel appUserSettings;
        /// <summary>
        /// Set while the location popup is showing, so repeated funding or resources selections
        /// don't open a second one. ShowLocationPopupAndNavigate clears it once the popup closes.
        /// </summary>
        public bool locationPopupOpen;
        string uuidGlobal;

        public MasterViewModel (MasterDetailPage masterPage)
        {
            masterDetailPage = masterPage;

            LocalDbHelperInstance = LocalDbHelper.Instance;

            NavigationPage cvp = new CustomNavigationPage (new JalralioOverviewPage ()) {
                BarTextColor = Color.White,
                BarBackgroundColor = JalralioColors.JalralioGreen
            };

            busPlanNavPage = new NavigationPage (new BusinessPlanOverviewPage ()) {
                BarTextColor = Color.White,
                BarBackgroundColor = JalralioColors.JalralioGreen,
            };

            fundingNavPage = new NavigationPage (new FundingAndResourcesMainPage ("funding", AppResources.TextSmallBusinessLoan, JalralioColors.FundingBlue, AppResources.TextFilters.ToUpper (), AppResources.TextFirstLabelFunding, AppResources.TextRecommendLender.ToUpper (), AppResources.TextSecondLabelFunding, AppResources.TextThirdLabelFunding)) {
                BarTextColor = Color.White,
                BarBackgroundColor = JalralioColors.FundingBlue
            };

            resourcesNavPag = new NavigationPage (new FundingAndResourcesMainPage ("resource", AppResources.TextFindBusinessSupport, JalralioColors.OverviewAdviceColor, AppResources.TextFilters.ToUpper (), AppResources.TextFirstLabelResources, AppResources.TextRecommendResource.ToUpper (), AppResources.TextSecondLabelResources, AppResources.TextThirdLabelResources)) {
                BarTextColor = Color.White,
                BarBackgroundColor = Color.Coral
            };

            NavigationPage settingsPage = new NavigationPage (new SettingsPage ()) {
                BarTextColor = Color.White,
                BarBackgroundColor = JalralioColors.JalralioGreen
            };

            questionsNavPag = new NavigationPage (new QuestionCardPage ()) {
                BarTextColor = Color.White,
                BarBackgroundColor = JalralioColors.JalralioGreen
            };

            // Order matters: the Display* methods pick by index (0 overview, 1 business plan, 2
            // funding, 3 resources, 4 questions). The sign-out entry has neither page nor Type,
            // which handleDetail treats as logout.
            MenuOptions.Add (new MenuOption (Localization.AppResources.TextOverview, FontAwesomeIcons.Home, cvp));
            MenuOptions.Add (new MenuOption (Localization.AppResources.TitleActivityBusinessPlan, new Image { Source = "businessPlan.png" }, busPlanNavPage));
            MenuOptions.Add (new MenuOption (Localization.AppResources.OverviewFunding, new Image { Source = "funding_main.png" }, fundingNavPage));
            MenuOptions.Add (new MenuOption (Localization.AppResources.OverviewResources, new Image { Source = "resources_main.png" }, resourcesNavPag));
            MenuOptions.Add (new MenuOption (Localization.AppResources.Questions, FontAwesomeIcons.Pencil, questionsNavPag));
            MenuOptions.Add (new MenuOption (Localization.AppResources.ActionSettings, FontAwesomeIcons.Settings, settingsPage));
            MenuOptions.Add (new MenuOption (Localization.AppResources.TextSignOut, FontAwesomeIcons.SignOut, null));
            // The starting detail is set directly rather than through SelectedMenuOption, so no
            // analytics event or popup runs at startup.
            masterDetailPage.Detail = MenuOptions [0].OptionPage;
        }

        public string CompanyName => BusinessPlan?.CompanyInfo?.Name;

        public MasterDetailPage MasterDetailPage => masterDetailPage;

        public Jalralio.Azure.Api.UserProfile UserProfile
		{
			get => userProfile;
			set => RaiseAndUpdate (ref userProfile, value);
		}

        /// <summary>
        /// Loaded lazily from secure storage, and while the field is null each get reads storage
        /// again. The setter also writes the value to SecureStorageService.Instance.Profile.
        /// </summary>
        public Student AuthStudent {
            get => authStudent ?? (authStudent = SecureStorageService.Instance.Profile);
            set {
                authStudent = value;
                SecureStorageService.Instance.Profile = authStudent;
                OnPropertyChanged (nameof (AuthStudent));
            }
        }

        public string UuidGlobal
        {
            get => uuidGlobal;
            set => RaiseAndUpdate(ref uuidGlobal, value);
        }

        /// <summary>
        /// Each selection is handled once and then cleared. handleDetail and the cancel paths set
        /// this back to null, and the null case only raises the change. Options are told apart by
        /// their localized Title, so titles must stay distinct. A title matching none of the named
        /// ones, such as the empty one from DisplayEditProfile, goes straight to handleDetail.
        /// </summary>
        public MenuOption SelectedMenuOption {
            get => selectedMenuOption;
            set {
                RaiseAndUpdate (ref selectedMenuOption, value);
                if (selectedMenuOption != null) {
                    if (selectedMenuOption.Title.Equals (AppResources.TitleActivityBusinessPlan) ||
                        selectedMenuOption.Title.Equals (AppResources.OverviewFunding) ||
                        selectedMenuOption.Title.Equals (AppResources.OverviewResources)) {
                        // Only business plan, funding and resources send an analytics event; for
                        // example, a funding selection logs FundingClicked.
                        var eventName =
                            selectedMenuOption.Title.Equals (AppResources.TitleActivityBusinessPlan)
                                ? MixpanelService.EventName.MainMenu.BusinessPlanClicked
                                : selectedMenuOption.Title.Equals (AppResources.OverviewFunding)
                                        ? MixpanelService.EventName.MainMenu.FundingClicked
                                        : MixpanelService.EventName.MainMenu.ResourcesClicker;
                        MixpanelService.Instance.SaveEvent (eventName);
                    }

                    if (selectedMenuOption.Title.Equals (AppResources.OverviewFunding) || selectedMenuOption.Title.Equals (AppResources.OverviewResources)) {
						// Funding and resources first need a location code in the user settings.
						// With none, the popup asks for it and navigates only if it is not
						// cancelled. While the popup is open, further selections of these two do
						// nothing.
						if (!locationPopupOpen)
						{
							if (string.IsNullOrEmpty(AppUserSettings?.LocationCode))
							{
								locationPopupOpen = true;
								string lenderOrResource = selectedMenuOption.Title.Equals(AppResources.OverviewFunding) ? AppResources.Lenders.ToLower() : AppResources.Resources.ToLower();
								ShowLocationPopupAndNavigate(lenderOrResource);
							}
							else
							{
								Device.BeginInvokeOnMainThread(() => { handleDetail(); });
							}
						}
					}
                    else if(selectedMenuOption.Title.Equals(AppResources.Questions)) {
                        try {
                            // Questions open only if the server check returns true in Item1;
                            // otherwise Item2 holds the message for the alert. In the alert or
                            // exception case handleDetail is not reached, so the selection stays
                            // set.
                            Device.BeginInvokeOnMainThread(async () => {
                                try {
                                var openQuestions = await JalralioQuestions.OpenQuestionCategoriesAsync();
                                if (openQuestions.Item1)
                                {
                                    handleDetail();
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert(AppResources.TextError, openQuestions.Item2, AppResources.ActionOk);
                                }
                                } catch (Exception) {
                                }
                                
                            });
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }
                    else {
                        Device.BeginInvokeOnMainThread (() => { handleDetail (); });
                    }
                }
            }
        }

        /// <summary>
        /// Opening or closing the menu also raises UserProfile, so bindings to the profile read it
        /// again.
        /// </summary>
        public bool MenuPresented {
            get => menuPresented;
            set {
                RaiseAndUpdate (ref menuPresented, value);
                OnPropertyChanged (nameof (UserProfile));
            }
        }

        public LocalDbHelper LocalDbHelperInstance
        {
            get => localDbHelperInstance;
            set => RaiseAndUpdate (ref localDbHelperInstance, value);
        }

        public AppUserSettingsModel AppUserSettings
        {
            // Read from the local database on first use by blocking on the task's Result. The
            // setter replaces the cached value without raising a change.
            get => appUserSettings ?? (appUserSettings = LocalDbHelperInstance.GetCurrentUserAppSettings ().Result);
            set => appUserSettings = value;
        }

        /// <summary>
        /// Any result other than the cancel title navigates to the current selection, and
        /// cancelling clears it. The flag is reset only after the popup closes, and setting the
        /// selection to null here does not re-enter the popup branch.
        /// </summary>
        public async void ShowLocationPopupAndNavigate (string lenderOrResource)
        {
            LocationPopupPage locPopup = new LocationPopupPage ();
            string result = await locPopup.Show();

            if (!result.Equals (Constants.CancelButtonTitle)) {
                Device.BeginInvokeOnMainThread (() => {
                    handleDetail ();
                });
            }
            else {
                SelectedMenuOption = null;
            }
            locationPopupOpen = false;
        }

        /// <summary>
        /// A result other than cancel navigates to the current selection. Cancel clears the
        /// selection and then calls JalralioAuth.UpdateFirstTimeVideoInStudent.
        /// </summary>
        public async void ShowVideoPopup()
        {
            VideoPopupPage videoPopup = new VideoPopupPage();
            string result = await videoPopup.Show();

            if (!result.Equals(Constants.CancelButtonTitle))
            {
                Device.BeginInvokeOnMainThread(() => {
                    handleDetail();
                });
            }
            else
            {
                SelectedMenuOption = null;
                await JalralioAuth.UpdateFirstTimeVideoInStudent();
            }
        }

        public void DisplayOvewViewPage ()
        {
            SelectedMenuOption = MenuOptions?.ElementAt (0);
        }

        public void DisplayBusinessPlanSection ()
        {
            SelectedMenuOption = MenuOptions?.ElementAt (1);
        }

        public void DisplayFundingSection ()
        {
            SelectedMenuOption = MenuOptions?.ElementAt (2);
        }

        public void DisplayResourcesSection ()
        {
            SelectedMenuOption = MenuOptions?.ElementAt (3);
        }

        public void DisplayQuestionsSection ()
        {
            SelectedMenuOption = MenuOptions?.ElementAt (4);
        }

        /// <summary>
        /// The selection setter only queues its server check on the main thread, so the video popup
        /// is shown right after; either path may then call handleDetail.
        /// </summary>
        public void DisplayQuestionsSectionWithVideo()
        {
            SelectedMenuOption = MenuOptions?.ElementAt(4);
            ShowVideoPopup();
        }

        public void DisplayEditProfile()
        {
            // A one-off option with an empty title and icon. Its title matches none of the special
            // cases, so the setter sends it straight to handleDetail, which shows the edit profile
            // page.
            SelectedMenuOption = new MenuOption(string.Empty,string.Empty, editProfilePage);
        }

        /// <summary>
        /// Pushes onto the current detail's navigation stack, and throws if that detail has no
        /// Navigation.
        /// </summary>
        public async Task HandleInDetailNavigation (Page pageToNavigateTo)
        {
            if (masterDetailPage.Detail.Navigation == null) {
                throw new Exception ("You didn't wrap the current detail page in a NavigationPage");
            } else {
                await masterDetailPage.Detail.Navigation.PushAsync (pageToNavigateTo);
            }
        }

        /// <summary>
        /// T is built through Activator with its parameterless constructor. A type that isn't a
        /// Page throws, and Activator itself throws if T lacks such a constructor.
        /// </summary>
        public async Task HandleInDetailNavigation<T> ()
        {
            if (Activator.CreateInstance (typeof (T)) is Page page) {
                await masterDetailPage.Detail.Navigation.PushAsync (page);
            }
            else {
                throw new Exception ("Couldn't create page to navigate to");
            }
        }

        /// <summary>
        /// Checks only that an access token is stored, not that the server accepts it. The token is
        /// copied into Http.AuthToken for later requests. If the shared login page is still on the
        /// modal stack, it is popped on the main thread. Any exception yields false.
        /// </summary>
        public async Task<bool> IsLoggedIn ()
        {
            try {
                if (string.IsNullOrWhiteSpace (SecureStorageService.Instance.AccessToken)) {
                    return false;
                }

                Http.AuthToken = SecureStorageService.Instance.AccessToken;

                if (CrossConnectivity.IsSupported) {
                    var newtworkTest = CrossConnectivity.Current.IsConnected;
                }

                if (masterDetailPage.Detail.Navigation.ModalStack.Contains (loginPage)) {
                    Device.BeginInvokeOnMainThread (async () => {
                        await masterDetailPage.Detail.Navigation.PopModalAsync ();
                    });
                }

                return true;
            } catch (Exception e) {
            }

            return false;
        }

        /// <summary>
        /// Makes at most two attempts: a fresh GUID is checked with ValidateMixpanelId, and after a
        /// first failure the method recurses once with secondIntent true and a new GUID. A valid id
        /// is stored on App.ViewModel, which need not be this instance.
        /// </summary>
        public async Task<bool> CreateMixpanelId(bool secondIntent = false)
        {
            string uuid = Guid.NewGuid().ToString();
            if (await JalralioAuth.ValidateMixpanelId(uuid)) {
                App.ViewModel.UuidGlobal = uuid;
                return true;
            }
            else if(!secondIntent)
            {
                return await CreateMixpanelId(true);
            }
            return false;
        }

        public async Task Logout()
        {
            // Returns without logging out when the login page is already on the modal stack, when
            // there is no connection, or when Http.BaseUrl is unreachable. The last two cases show
            // an alert that is not awaited.
            if (masterDetailPage.Detail.Navigation.ModalStack.Contains(loginPage)) {
                return;
            }

            if (!CrossConnectivity.Current.IsConnected) {
                Application.Current.MainPage.DisplayAlert (AppResources.TextError, AppResources.ErrorLogoutNoConnect , AppResources.ActionOk);
                return;
            }

            bool serverReachable = await CrossConnectivity.Current.IsRemoteReachable (Http.BaseUrl);

            if (!serverReachable) {
                Application.Current.MainPage.DisplayAlert (AppResources.TextError, AppResources.ErrorLogoutNoServer , AppResources.ActionOk);
               return;
            }

            try
            {
                var sectionsToUpload = SecureStorageService.Instance.SectionsToUpload;
                var noConnectionImage = App.ViewModel.IconOffline;

                // If uploads are pending and the failed-sync icon is showing, the user must
                // choose. Cancel aborts the logout. OK runs SyncOffline and aborts if anything is
                // still pending after it.
                if (!string.IsNullOrEmpty(sectionsToUpload) && noConnectionImage.Equals("FailSync.png")) {
                    var answer = await Application.Current.MainPage.DisplayAlert(AppResources.LogoutWarningTitle, AppResources.LogoutWarningMessage, AppResources.ActionOk, AppResources.ActionCancel);
                    if (answer) {

                        await App.ViewModel.SyncOffline();
                        sectionsToUpload = SecureStorageService.Instance.SectionsToUpload;

                        if (string.IsNullOrEmpty(sectionsToUpload)) {
                            await Application.Current.MainPage.DisplayAlert(AppResources.SyncBusinessPlanSuccessful, AppResources.SyncSuccessful, AppResources.ActionOk);
                        } else {
                            await Application.Current.MainPage.DisplayAlert(AppResources.SyncBusinessPlanFailed, AppResources.SyncFailed, AppResources.ActionOk);
                            return;
                        }
                    } else {
                        return;
                    }
                }

                // Local state is cleared before the analytics step below. AuthStudent is read
                // afterwards and returns the cached field if set, or otherwise whatever storage
                // then holds.
                MenuPresented = false;
                JalralioAuth.Logout ();
                SecureStorageService.Instance.Logout ();
                LocalDbHelper.Instance.PurgeActivitiesDatabase();
                BusinessPlanService.Instance.DeletePlanLocally();
                SelectedMenuOption = null;

                if (AuthStudent != null) {
                    // A student with no analytics id gets the global id, or a new GUID if there is
                    // none. The updated profile is sent with the two-letter UI language before the
                    // logout event is saved.
                    if (AuthStudent.MixpanelUniqueId == null)
                    {
                        var uiCulture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                        App.ViewModel.uuidGlobal = App.ViewModel.uuidGlobal ?? Guid.NewGuid().ToString();
                        AuthStudent.MixpanelUniqueId = App.ViewModel.uuidGlobal;
                        await JalralioAuth.UpdateUserProfile(AuthStudent, uiCulture);
                        MixpanelService.Instance.SaveUser (AuthStudent, false);
                    }
                    MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Logout, new { Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z") }, AuthStudent.MixpanelUniqueId, false);
                }

                AuthStudent = null;
                App.ViewModel.uuidGlobal = null;

                // On the main thread the overview page goes back in as detail and a new login flow
                // replaces the main page. Any exception in the steps above is caught, and the
                // method just ends.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (masterDetailPage.Detail != overviewPage)
                    {
                        masterDetailPage.Detail = overviewPage;
                    }

                    Application.Current.MainPage = new NavigationPage(new InitPage());
                });
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// An option with neither Type nor page means sign-out and starts Logout without awaiting
        /// it. One with a page and no Type becomes the detail, after the status bar gets one colour
        /// for the TextSmallBusinessLoan title and another for the rest. An option with a Type is
        /// not navigated here. In every case the selection is then cleared and the menu closed.
        /// </summary>
        void handleDetail () {
            if (SelectedMenuOption != null) {
                if (SelectedMenuOption.Type == null && SelectedMenuOption.OptionPage == null) {
                    Logout ();
                }
                else if (SelectedMenuOption.Type == null) {
                    if (SelectedMenuOption.Title == AppResources.TextSmallBusinessLoan) {
                        ServiceContainer.Resolve<IDialogs> (false).UpdateStatusBarColor (57, 110, 171);
                    }
                    else {
                        ServiceContainer.Resolve<IDialogs> (false).UpdateStatusBarColor (65, 117, 5);
                    }
                    masterDetailPage.Detail = SelectedMenuOption.OptionPage;
                }
            }

            SelectedMenuOption = null;
            MenuPresented = false;
        }

        /// <summary>
        /// When Item1 is true the overview is selected, and if Item2 is also true the questions
        /// popup follows. Cancel runs handleDetail, anything else opens the questions section, and
        /// the last-question date is updated either way. When Item1 is false the questions section
        /// opens directly. Exceptions are caught and ignored.
        /// </summary>
        public async Task DisplayQuestionsPage()
        {
            try
            {
                var questionToDisplay = await JalralioQuestions.DisplayQuestionAsync();
                if (questionToDisplay.Item1)
                {
                    App.ViewModel.DisplayOvewViewPage();
                    if (questionToDisplay.Item2) {
                        QuestionsPopupPage questionsPopup = new QuestionsPopupPage();
                        var action = await questionsPopup.Show();

                        if (action.Equals(Constants.CancelButtonTitle))
                        {
                            Device.BeginInvokeOnMainThread(() => { handleDetail(); });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() => { DisplayQuestionsSection(); });
                        }
                        await JalralioAuth.UpdateLastDateQuestionInStudent();
                    }
                }
                else
                {
                    App.ViewModel.DisplayQuestionsSection();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
