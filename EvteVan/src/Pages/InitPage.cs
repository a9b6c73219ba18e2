/*
 * Builds the first screen a signed-out user sees and sends them to sign-up, email log-in or Google
 * sign-in. The constructor builds a three-row grid of logo, text and buttons in code, sizing each
 * part from App.ScreenWidth and App.ScreenHeight, and wires three tap recognizers to the handlers
 * below. The Google path runs an OAuth2 flow through Xamarin.Auth and fetches the user's profile.
 * JalralioAuth.ValidateSocialMediaToken then decides the next step: push the second sign-up page,
 * or load the user's data and swap in the main page. The loading indicator is the shared state: it
 * blocks repeat Google taps while a flow runs, and the completion and error handlers turn it off
 * when they finish.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace EvteVan.Pages
{
    /// <summary>
    /// The page is typed to SignInViewModel through its base; this constructor sets no binding
    /// context itself, so the IsBusy and Opacity bindings below resolve against whatever the base
    /// class assigns.
    /// </summary>
    public class InitPage : BaseContentPage<SignInViewModel>
    {
        public InitPage()
        {
            // No navigation bar is shown, so the user leaves this page through its buttons.
            NavigationPage.SetHasNavigationBar(this, false);

            BackgroundColor = JalralioColors.BackgroundGray;

            // Outer layout: the two 9%-wide side columns act as margins around the star-sized
            // centre column, e.g. a 400-unit-wide screen gives 36 + 328 + 36. Rows 0 and 1 share
            // the leftover height equally and row 2 sizes to the button stack; row 1 gets no
            // child, so its share of height pushes the buttons toward the bottom.
            var grid = new Grid
            {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = App.ScreenWidth * 0.09},
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = App.ScreenWidth * 0.09 }
                },
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnSpacing = 0,
                RowSpacing = App.ScreenHeight * 0.01
            };

            #region "JALRALIO LOGO"
            // Single-cell grid that fixes the logo's height at 17% of the screen height (136 units
            // on an 800-unit screen), so the image is laid out inside a box of known height.
            var logoGrid = new Grid
            {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions = {
                    new RowDefinition { Height = App.ScreenHeight * 0.17 }
                },
                ColumnSpacing = 0,
                RowSpacing = 0
            };

            logoGrid.Children.Add(
                new CachedImage { Source = "JalralioLogo.png" }, 0, 0);
            #endregion

            // Outlined GetStarted button built from a Frame; Convert.ToInt32 rounds the radius to
            // whole units, e.g. a 400-unit width gives 25.6, which becomes 26.
            var startedButton = new Frame
            {
                CornerRadius = Convert.ToInt32(App.ScreenWidth * 0.064),
                BackgroundColor = Color.Transparent,
                BorderColor = JalralioColors.GreenButton,
                HasShadow = false,
                Margin = new Thickness(0, 0, 0, App.ScreenHeight * 0.022),
                Content = new Label
                {
                    FormattedText = new FormattedString
                    {
                        Spans = { new Span
                            {
                                Text = AppResources.GetStarted,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                FontSize = App.ScreenWidth * 0.035,
                            }
                        }
                    },
                    HorizontalOptions = LayoutOptions.Center,
                },
            };
            // A Frame has no click event, so taps are caught by a recognizer whose handler is
            // attached further down with the other two.
            var tapStarted = new TapGestureRecognizer();
            startedButton.GestureRecognizers.Add(tapStarted);

            // The log-in link is a plain label with its own tap recognizer; its bottom margin of
            // 5% of the height keeps it off the screen's lower edge.
            var login = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans = { new Span
                            {
                                Text = AppResources.SignUpPageLogInSecond,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                FontSize = App.ScreenWidth * 0.035,
                            }
                    }
                },
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, App.ScreenHeight * 0.05)
            };
            var tapLogin = new TapGestureRecognizer();
            login.GestureRecognizers.Add(tapLogin);

            // Three text blocks are stacked with the logo: lb1 above it, lb2 and the larger bold
            // lb3 below. Font sizes scale with width, so on a 400-unit screen lb1 and lb2 render
            // at 14 and lb3 at 22.
            var lb1 = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans = { new Span
                        {
                            Text = AppResources.Lbl1InitPage,
                            FontSize = App.ScreenWidth * 0.035,
                        }
                    }
                },
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, App.ScreenHeight * 0.08, 0, 0),
                FontFamily = JalralioFonts.DefaultFontFamily,
                VerticalOptions = LayoutOptions.StartAndExpand,
            };

            var lb2 = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans = { new Span {
                            Text = AppResources.Lbl2InitPage,
                            TextColor = Color.Black,
                            FontFamily = JalralioFonts.DefaultFontFamily,
                            FontSize = App.ScreenWidth * 0.035 }
                    }
                },
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, App.ScreenHeight * 0.05),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var lb3 = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans = { new Span {
                            Text = AppResources.Lbl3InitPage,
                            FontAttributes = FontAttributes.Bold,
                            TextColor = Color.Black,
                            FontSize = App.ScreenWidth * 0.055
                        }
                    }
                },
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, App.ScreenHeight * 0.022),
                FontFamily = JalralioFonts.DefaultFontFamily,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var stackText = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { lb1, logoGrid, lb2, lb3 }
            };

            // Google button content: the logo image and label sit side by side, centred inside a
            // Frame styled like the GetStarted button.
            var googleLogoImage = new CachedImage
            {
                Source = "logo_google.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            var googleLogoLabel = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans = { new Span {
                            Text = AppResources.LogInGoogle,
                            FontAttributes = FontAttributes.Bold,
                            TextColor = Color.Black,
                            FontSize = App.ScreenWidth * 0.035 }
                    }
                },
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            var stackGoogle = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Children = { googleLogoImage, googleLogoLabel }
            };

            var googleButton = new Frame
            {
                CornerRadius = Convert.ToInt32(App.ScreenWidth * 0.064),
                BackgroundColor = Color.Transparent,
                BorderColor = JalralioColors.GreenButton,
                HasShadow = false,
                Content = stackGoogle
            };
            // The recognizer sits on the inner stack, not on the Frame, so only taps that land on
            // the logo and label row start the Google flow.
            var googleTap = new TapGestureRecognizer();
            stackGoogle.GestureRecognizers.Add(googleTap);

            var gridOr = new Grid
            {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = App.ScreenWidth * 0.065},
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions = {
                    new RowDefinition { Height = App.ScreenHeight * 0.07 }
                },
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start
            };

            gridOr.Children.Add(new BoxView { HeightRequest = App.ScreenHeight * 0.0015,
                                              Margin = new Thickness(App.ScreenWidth * 0.06, 0,
                                              App.ScreenWidth * 0.025 , 0),
                                              VerticalOptions = LayoutOptions.Center,
                                              BackgroundColor = JalralioColors.GreenButton },
                                0, 0);
            gridOr.Children.Add(new Label
            {
                FormattedText = new FormattedString
                {
                    Spans = { new Span
                            {
                                Text = AppResources.TextOr.ToUpper(),
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                FontSize = App.ScreenWidth * 0.035,
                            }
                    }
                },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            }, 1, 0);
            gridOr.Children.Add(new BoxView { HeightRequest =App.ScreenHeight * 0.0015,
                                              Margin = new Thickness(App.ScreenWidth * 0.025, 0,
                                              App.ScreenWidth * 0.06, 0),
                                              VerticalOptions = LayoutOptions.Center,
                                              BackgroundColor = JalralioColors.GreenButton },
                                2, 0);

            tapLogin.Tapped += LoginButton_Clicked;
            tapStarted.Tapped += SignUpButton_Clicked;
            googleTap.Tapped += LoginWithGoogleButton_Clicked;

            var signUpOptionsStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

            // The Google button and OR divider are added only on iOS and on Android with a major
            // version of 10 or more; other platforms and older Android versions see just
            // GetStarted and the log-in link. The order of Children sets the top-to-bottom order
            // of the buttons.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    signUpOptionsStack.Children.Add(googleButton);
                    signUpOptionsStack.Children.Add(gridOr);
                    break;
                case Device.Android:
                    //The device version >= 10
                    if (DeviceInfo.Version.Major >= 10)
                    {
                        signUpOptionsStack.Children.Add(googleButton);
                        signUpOptionsStack.Children.Add(gridOr);
                    }
                    break;
            }
            signUpOptionsStack.Children.Add(startedButton);
            signUpOptionsStack.Children.Add(login);

            // The indicator spans columns 0 to 3 and rows 0 to 3, so it covers the whole page. The
            // text sits in row 0 and the buttons in row 2, both in the centre column.
            loadingIndicator = new ActivityIndicator { IsRunning = false, IsVisible = false };
            grid.Children.Add(stackText, 1, 2, 0, 1);
            grid.Children.Add(signUpOptionsStack, 1, 2, 2, 3);
            grid.Children.Add(loadingIndicator, 0, 3, 0, 3);

            Content = grid;

            // IsRunning and IsVisible follow IsBusy, and grid opacity follows Opacity, on the
            // binding context; the Google handlers also set the indicator's two properties
            // directly.
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsBusy");
            grid.SetBinding(VisualElement.OpacityProperty, "Opacity");

            // Only Android gets an explicit size and centred position for the indicator, e.g. 48
            // by 60 units on a 400 by 800 screen; on iOS it keeps its default layout options
            // within the covering cell.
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
            
            // The store must exist before the Google handler runs, since that handler reads saved
            // accounts from it.
            store = AccountStore.Create();
        }

        #region "PRIVATE METHODS"
        /// <summary>
        /// Event for the Sign Up button.
        /// GOTO SignUpPasswordPage if they decide to sign up.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void SignUpButton_Clicked(object sender, EventArgs e)
        {
            // Replaces the app's root with a new navigation stack instead of pushing, so this page
            // is not left behind on a back stack.
            var signUpPasswordPage = new SignUpPasswordPage();
            Application.Current.MainPage = new NavigationPage(signUpPasswordPage);
        }

        /// <summary>
        /// Event for the Login button.
        /// GOTO SignInPage if they decide to log in.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void LoginButton_Clicked(object sender, EventArgs e)
        {
            // Same root swap as the sign-up handler, so going back from the sign-in page does not
            // return here.
            var signInPage = new SignInPage();
            Application.Current.MainPage = new NavigationPage(signInPage);
        }

        /// <summary>
        /// Override the back button to do nothing because this
        /// is the first page the user sees.
        /// </summary>
        /// <returns>True if ok; False otherwise.</returns>
        protected override bool OnBackButtonPressed()
        {
            // The base call's return value is discarded; true is returned regardless.
            base.OnBackButtonPressed();
            return true;
        }

        /// <summary>
        /// Starts the Google OAuth2 flow and returns without waiting; the outcome arrives later in
        /// OnAuthCompleted or OnAuthError.
        /// </summary>
        private async void LoginWithGoogleButton_Clicked(object sender, EventArgs e)
        {
            // The running indicator doubles as a busy flag: a second tap while a flow is open is
            // ignored until one of the handlers below resets it.
            if (loadingIndicator.IsRunning)
                return;

            loadingIndicator.IsRunning = true;
            loadingIndicator.IsVisible = true;
            string clientId = null;
            string redirectUri = null;

            // Client id and redirect URI differ per platform; on any other platform both stay
            // null.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    clientId = Constants.iOSClientId;
                    redirectUri = Constants.iOSRedirectUrl;
                    break;
                case Device.Android:
                    clientId = Constants.AndroidClientId;
                    redirectUri = Constants.AndroidRedirectUrl;
                    break;
            }

            // Reads the first account saved under the app's service name, or null if none is
            // saved.
            account = store.FindAccountsForService(Constants.AppName).FirstOrDefault();

            // Arguments in order: client id, no client secret, scope, then the authorize, redirect
            // and token URLs, no username callback, and true to use the native browser UI rather
            // than an embedded web view.
            var authenticator = new OAuth2Authenticator(
                clientId,
                null,
                Constants.Scope,
                new Uri(Constants.AuthorizeUrl),
                new Uri(redirectUri),
                new Uri(Constants.AccessTokenUrl),
                null,
                true);

            // Each tap makes a fresh authenticator, and whichever of these two handlers fires
            // removes both again.
            authenticator.Completed += OnAuthCompleted;
            authenticator.Error += OnAuthError;
            // Kept in AuthenticationState while the flow runs, so code outside this page can reach
            // the active authenticator.
            AuthenticationState.Authenticator = authenticator;

            var Login = new OAuthLoginPresenter();
            Login.Login(authenticator);
        }

        /// <summary>
        /// Handles the end of the OAuth2 flow. A cancelled or failed sign-in skips straight to
        /// resetting the indicator. Otherwise it fetches the Google profile, tags it as a Google
        /// token, and lets ValidateSocialMediaToken choose between sign-up and log-in.
        /// </summary>
        async void OnAuthCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            var authenticator = sender as OAuth2Authenticator;
            if (authenticator != null)
            {
                authenticator.Completed -= OnAuthCompleted;
                authenticator.Error -= OnAuthError;
            }

            // Stays null if the profile request returns nothing, in which case the page just stops
            // the indicator without an alert.
            SocialMediaToken socialMediaTokenUser = null;

            if (e.IsAuthenticated)
            {
                // If the user is authenticated, request their basic user data from Google
                var request = new OAuth2Request("GET", new Uri(Constants.UserInfoUrl), null, e.Account);
                var response = await request.GetResponseAsync();

                if (response != null)
                    // Deserialize the user data
                    socialMediaTokenUser = JsonConvert.DeserializeObject<SocialMediaToken>(await response.GetResponseTextAsync());

                if (socialMediaTokenUser != null)
                {
                    socialMediaTokenUser.Type = Constants.SocialMediaGoogle;

                    // The result pairs a student (Item1) with a flag (Item2). A null student with
                    // true means no account exists yet, and a student with false means an existing
                    // account. The other two combinations, and a null result, show an error alert.
                    var tupleStudent = await JalralioAuth.ValidateSocialMediaToken(socialMediaTokenUser);

                    if (tupleStudent != null)
                    {
                        if (tupleStudent.Item1 == null
                            && tupleStudent.Item2)
                        {
                            // The Google token is passed as the Password value and IsSocialMedia
                            // is set, so the next sign-up page receives the email and token
                            // already filled.
                            var viewModelSignUp = new SignUpViewModel();
                            viewModelSignUp.Email = socialMediaTokenUser.Email;
                            viewModelSignUp.Password = socialMediaTokenUser.Token;
                            viewModelSignUp.IsSocialMedia = true;

                            // The analytics event is sent only if a Mixpanel id exists or can be
                            // created; either way the flow goes on to the next page.
                            if (await CreateMixpanelId())
                                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.SocialMedia.GoogleSignUp,
                                                                   new
                                                                       {
                                                                           Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z")
                                                                       },
                                                                   App.ViewModel.UuidGlobal);

                            // This branch leaves the page with a push; the indicator is turned off
                            // by the two lines at the end of the method.
                            await Navigation.PushAsync(new SignUpPage2(viewModelSignUp));
                        }
                        else if (tupleStudent.Item1 != null
                                && !tupleStudent.Item2)
                        {
                            // The user and token are stored, and the token is set on Http, before
                            // the plan download, so that download starts with the token in place.
                            App.ViewModel.AuthStudent = tupleStudent.Item1;
                            SecureStorageService.Instance.AccessToken = tupleStudent.Item1.AutenticationToken;

                            // Set the AccessToken for all future request.
                            Http.AuthToken = tupleStudent.Item1.AutenticationToken;

                            // Download plan
                            await BusinessPlanService.Instance.InitBusinessPlan(tupleStudent.Item1.Id,
                                                                                tupleStudent.Item1.CompanyId);

                            // Settings are built from the profile's company id and the student's
                            // zip code, then saved to the local database before the main page is
                            // shown.
                            App.ViewModel.AppUserSettings = new AppUserSettingsModel
                                                                {
                                                                    OwnerId = App.ViewModel.UserProfile.CompanyId,
                                                                    LocationCode = tupleStudent.Item1.ZipCode
                                                                };

                            await App.ViewModel.LocalDbHelperInstance.SaveCurrentUserAppSettings(App.ViewModel.AppUserSettings);

                            if (await CreateMixpanelId())
                                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.SocialMedia.GoogleLogin,
                                                                   new
                                                                       {
                                                                           Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z")
                                                                       },
                                                                   App.ViewModel.UuidGlobal);

                            loadingIndicator.IsRunning = false;
                            loadingIndicator.IsVisible = false;

                            // Load main page
                            Application.Current.MainPage = App.Master;

                            await App.ViewModel.DisplayQuestionsPage();
                        }
                        else
                        {
                            // Reached when the validation result matches neither case, e.g. a
                            // student together with a true flag.
                            Application.Current.MainPage.DisplayAlert("Authentication error:", "Error", "OK");
                            loadingIndicator.IsRunning = false;
                            loadingIndicator.IsVisible = false;
                        }
                    }
                    else
                    {
                        Application.Current.MainPage.DisplayAlert("Authentication error:", "Error", "OK");
                        loadingIndicator.IsRunning = false;
                        loadingIndicator.IsVisible = false;    
                    }
                }
            }

            // Runs on every path through the method that completes, including after the sign-up
            // push and the main-page swap, so the busy flag is cleared for the next tap.
            loadingIndicator.IsRunning = false;
            loadingIndicator.IsVisible = false;  
        }

        /// <summary>
        /// Error path of the flow: detaches both handlers as OnAuthCompleted does, shows the
        /// message from the error arguments, and clears the busy state so the Google button can be
        /// tapped again.
        /// </summary>
        void OnAuthError(object sender, AuthenticatorErrorEventArgs e)
        {
            var authenticator = sender as OAuth2Authenticator;
            if (authenticator != null)
            {
                authenticator.Completed -= OnAuthCompleted;
                authenticator.Error -= OnAuthError;
            }
            Application.Current.MainPage.DisplayAlert("Authentication error:", e.Message, "OK");
            loadingIndicator.IsRunning = false;
            loadingIndicator.IsVisible = false;
        }

        /// <summary>
        /// Returns true when a Mixpanel id already exists or App.ViewModel.CreateMixpanelId(false)
        /// succeeds. The check short-circuits, so creation is tried only while UuidGlobal is null.
        /// On failure an alert is queued on the main thread, and false tells the caller to skip the
        /// event.
        /// </summary>
        private async Task<bool> CreateMixpanelId()
        {
            if (App.ViewModel.UuidGlobal == null
                && !await App.ViewModel.CreateMixpanelId(false))
            {
                // The alert is posted, not awaited, so the caller continues without waiting for
                // the user to dismiss it.
                Device.BeginInvokeOnMainThread(
                    async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(AppResources.FailSaveMixpanelEvent,
                                                                        AppResources.ErrorUpdateUserMixpanelId,
                                                                        AppResources.ActionOk);
                    });

                return false;
            }

            return true;
        }
        #endregion

        #region "FIELDS"
        /// <summary>
        /// Set by the Google handler to the first saved account for the app's service name, or
        /// null.
        /// </summary>
        private Account account;
        /// <summary>
        /// Created once in the constructor and read on each Google attempt.
        /// </summary>
        private AccountStore store;
        /// <summary>
        /// Full-page spinner whose IsRunning value also serves as the busy flag that blocks
        /// repeated Google taps.
        /// </summary>
        private ActivityIndicator loadingIndicator;
        #endregion
    }
}
