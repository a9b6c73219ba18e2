/*
 * Shows a popup where the user looks up and saves a location code, then returns either the saved
 * value or a cancel title to the awaiting caller. The constructor creates and binds a
 * LocationPopupViewModel and fills its texts. It then either prefills the input from the stored
 * app settings or creates empty settings for the user's company. Save writes the result into those
 * shared settings, persists them and sends the zip code update, and only then completes the task
 * that Show awaits; Show then removes the popup.
 */
using EvteVan.Helpers;
using EvteVan.Localization;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvteVan.UI.Pages.Popup_Pages
{
    public class LocationPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Created by each Show call and completed by save or cancel through TrySetResult, which
        /// ignores any later completion instead of throwing.
        /// </summary>
        private TaskCompletionSource<string> _tcs;
        private Button saveButton;
        private Button cancelButton;
        private LocationPopupViewModel viewModel;
        public LocationPopupPage()
        {
            ViewModel = new LocationPopupViewModel();
            ViewModel.LocationTitleText = AppResources.LocationTitle;
            ViewModel.LocationDescriptionText = AppResources.LocationDescription;
            ViewModel.LookUpInputPlaceholder = AppResources.LookUpInputPlaceholder;
            ViewModel.LookUpButtonText = AppResources.LookUpButtonText.ToUpper();

            // Stored settings prefill the lookup with the saved code, and a null code becomes an
            // empty string. When no settings exist yet, new ones owned by the profile's company
            // are created here, so SaveButton_Clicked can write LocationCode without a null check.
            if (App.ViewModel.AppUserSettings != null)
            {
                ViewModel.LookUpInputText = String.IsNullOrEmpty(App.ViewModel.AppUserSettings.LocationCode) ? "" : App.ViewModel.AppUserSettings.LocationCode;
            }
            else
            {
                App.ViewModel.AppUserSettings = new AppUserSettingsModel() { OwnerId = App.ViewModel.UserProfile.CompanyId };
            }
            SetupUi();
        }
        private void SetupUi()
        {
            var grid = new Grid()
            {
                Padding = new Thickness(20, 0),
                RowDefinitions =
                    {
                        new RowDefinition { Height = App.ScreenWidth * 0.05 },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = App.ScreenWidth * 0.01 },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star },
                    },
                RowSpacing = 0
            };

            // The initial IsEnabled reflects whether the input was prefilled; the binding set
            // right after this then takes the value from the view model's LookUpInputTextEmpty
            // property through the page's binding context.
            saveButton = new Button
            {
                WidthRequest = App.ScreenWidth * 0.3,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = App.ScreenHeight * 0.07,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.035),
                TextColor = JalralioColors.JalralioWhite,
                BackgroundColor = JalralioColors.JalralioGreen,
                Text = AppResources.ActionSave.ToUpper(),
                IsEnabled = String.IsNullOrEmpty(ViewModel.LookUpInputText) ? false : true
            };
            saveButton.SetBinding(IsEnabledProperty, "LookUpInputTextEmpty");

            cancelButton = new Button
            {
                Text = FontAwesomeIcons.Close,
                TextColor = JalralioColors.JalralioWhite,
                BackgroundColor = JalralioColors.JalralioGreen,
                BorderColor = Color.Transparent,
                BorderWidth = 1,
                CornerRadius = Convert.ToInt32(App.ScreenHeight * 0.035),
                FontFamily = JalralioFonts.FontFamilyAwesome(),
                FontSize = JalralioFonts.RoundButtonSmall.FontSize(),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = App.ScreenHeight * 0.07,
                WidthRequest = App.ScreenHeight * 0.07
            };

            // Unlike the filters popup, this frame is centered vertically, has a fixed green
            // border and holds a single save button below the scrollable LocationLayout.
            var popupFrame = new Frame
            {
                CornerRadius = 10,
                Padding = new Thickness(0, 0, 0, App.ScreenHeight * 0.015),
                HasShadow = false,
                BackgroundColor = JalralioColors.JalralioWhite,
                BorderColor = JalralioColors.JalralioGreen,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Padding = 10,
                    Spacing = 10,
                    Children =
                    {
                        new ScrollView()
                        {
                            Content = new LocationLayout(),
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                        },
                        saveButton
                    }
                }
            };

            grid.Children.Add(popupFrame, 0, 1);
            // As in the filters popup, the frame fills row 1 and the close button row 3 of the
            // five-row grid.
            grid.Children.Add(cancelButton, 0, 3);
            Content = grid;
            saveButton.Clicked += SaveButton_Clicked;
            cancelButton.Clicked += CancelButton_Clicked;
        }

        /// <summary>
        /// Assigning a view model rebinds the page and posts its InitAsync to the main thread, so it
        /// starts once the page is built, without awaiting it. Its exceptions are not observed, and
        /// the page can appear before initialization ends.
        /// </summary>
        public LocationPopupViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                this.BindingContext = viewModel;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await InitAsync();
                });
            }
        }

        /// <summary>
        /// Virtual so a derived page can change initialization; the ViewModel setter calls it on
        /// the main thread.
        /// </summary>
        public virtual async Task InitAsync()
        {
            await ViewModel.InitAsync();
        }

        /// <summary>
        /// The steps run in order: the view model's result becomes the stored LocationCode, the
        /// settings are saved locally, then the zip code update is sent with the profile id and the
        /// raw input text. The task completes only after all three finish, so if one throws, the
        /// popup stays open and Show keeps waiting.
        /// </summary>
        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            var result = await ViewModel.SaveAsync();
            App.ViewModel.AppUserSettings.LocationCode = result;
            await App.ViewModel.LocalDbHelperInstance.SaveCurrentUserAppSettings(App.ViewModel.AppUserSettings);
            await ViewModel.UpdateZipCode(SecureStorageService.Instance.Profile.Id, ViewModel.LookUpInputText);
            _tcs?.TrySetResult(result);
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Unlike the filters popup, there is no single-tap guard here. A second tap after
            // completion calls TrySetResult again on the same task, which has no effect.
            _tcs?.TrySetResult(Constants.CancelButtonTitle);
        }

        /// <summary>
        /// As in the filters popup, the handlers only complete the task and Show does the pop.
        /// There is no field refresh or click guard to reset here.
        /// </summary>
        public async Task<string> Show()
        {
            _tcs = new TaskCompletionSource<string>();
            await Navigation.PushPopupAsync(this);
            var result = await _tcs.Task;
            await Navigation.PopPopupAsync();
            return result;
        }
    }
}
