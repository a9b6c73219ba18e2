/*
 * Title bar with a bold white label and a tappable offline-sync icon on the right. The icon's
 * image is bound to IconOffline on the view model, which the ViewModel setter installs as the
 * binding context. The icon and an activity indicator share one grid cell, and IsLoading shows
 * exactly one of them. A tap syncs only when connected, reports success only if no
 * SectionsToUpload remain, and logs an OfflineSyncClicked event.
 */
using Xamarin.Forms;
using EvteVan.Helpers;
using EvteVan.Localization;
using System;
using EvteVan.ViewModels.Questions;
using FFImageLoading.Forms;
using Jalralio.Azure.Api;
using Plugin.Connectivity;

namespace EvteVan {
    public class TitleOffline : Grid {
        ViewModels.BaseViewModel viewModel;

        public ViewModels.BaseViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                this.BindingContext = viewModel;
            }
        }

        CachedImage offline;
        ActivityIndicator activityIndicator;
        bool isLoading;
        /// <summary>
        /// The setter keeps the spinner and icon mutually exclusive: true shows the spinner and
        /// hides the icon. It dereferences both controls, so it must not run before the constructor
        /// creates them.
        /// </summary>
        public bool IsLoading
        {
            set
            {
                isLoading = value;
                activityIndicator.IsVisible = value;
                activityIndicator.IsRunning = value;
                offline.IsVisible = !value;
            }
            get
            {
                return isLoading;
            }
        }

        public TitleOffline (string text) {

            this.ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto }
            };
            // IsLoading is still false here, so the icon starts visible.
            offline = new CachedImage {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.ScreenWidth * 0.1,
                Margin = new Thickness(0, 0, App.ScreenWidth*0.04,0),
                IsVisible = !IsLoading
            };
            // The image source comes from the binding context's IconOffline property.
            offline.SetBinding(CachedImage.SourceProperty, "IconOffline", BindingMode.TwoWay);
            var offlineTapped = new TapGestureRecognizer();
            offline.GestureRecognizers.Add(offlineTapped);
            activityIndicator = new ActivityIndicator {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = App.ScreenWidth * 0.1,
                Margin = new Thickness(0,0,App.ScreenWidth*0.04,0),
                Color = Color.White,
                IsRunning = IsLoading,
                IsVisible = IsLoading

            };

            var textLabel = new Label {
                Text = text,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = JalralioFonts.LargeLabel.FontSize(),
                FontFamily = JalralioFonts.Editor.FontFamily(),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };

            this.Children.Add(textLabel, 1, 0);
            this.Children.Add(offline, 2, 0);
            // The indicator goes into the same cell (2, 0) as the icon; only visibility decides
            // which one appears.
            this.Children.Add(activityIndicator, 2, 0);

            offlineTapped.Tapped += async (sender, e) => {
                try {
                    // Guards against re-entry: a tap during a running sync returns at once.
                    if (IsLoading) return;
                    IsLoading = true;
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        await ViewModel.SyncOffline();
                        // After syncing, an empty SectionsToUpload counts as success; anything
                        // left pending shows the failure alert.
                        if (string.IsNullOrEmpty(SecureStorageService.Instance.SectionsToUpload))
                        {
                            await Application.Current.MainPage.DisplayAlert(AppResources.SyncBusinessPlanSuccessful, AppResources.SyncSuccessful, AppResources.ActionOk);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert(AppResources.SyncBusinessPlanFailed, AppResources.SyncFailed, AppResources.ActionOk);
                        }
                    }
                    else
                    {
                        // When offline, no sync is attempted and the failure alert is shown
                        // directly.
                        await Application.Current.MainPage.DisplayAlert(AppResources.SyncBusinessPlanFailed, AppResources.SyncFailed, AppResources.ActionOk);
                    }
                    // Logged after the alert on both the connected and offline paths, but not when
                    // an exception skips ahead to a catch.
                    MixpanelService.Instance.SaveEvent(MixpanelService.EventName.OfflineSyncClicked, null);
                    // Only reached when nothing throws; the catch blocks below clear IsLoading
                    // when an exception skips it.
                    IsLoading = false;

                } catch (UpdateException) {
                    IsLoading = false;
                    // An UpdateException also brings up the update prompt.
                    UpdateAlert.ShowAlert ();
                } catch (Exception e1) {
                    // Any other exception ends the tap with no alert and no logged event.
                    IsLoading = false;
                }
            };
        }
    }
}
