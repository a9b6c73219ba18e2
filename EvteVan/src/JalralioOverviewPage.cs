/*
 * Builds the overview screen in code: a logo row followed by rounded Frame buttons, each of which
 * switches the master-detail page's Detail to another section. The page content stacks the logo
 * grid and the business plan, funding and resources buttons. Business plan navigates at once.
 * Funding and resources first check for a stored location code; if there is none, they await the
 * location popup and navigate only when it was not cancelled. Each navigation logs an event
 * through MixpanelService. The popup and the title's view model are set up in OnAppearing, so the
 * tap handlers depend on the page having appeared before they run.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Pages.Popup_Pages;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace EvteVan
{
    public class JalralioOverviewPage : ContentPage
    {
        bool _isLocked;

        /// <summary>
        /// Custom title view shown in the navigation bar. Its ViewModel is bound on the first
        /// appearance.
        /// </summary>
        TitleOffline pageTitle;

        /// <summary>
        /// Location popup shared by the funding and resources taps. It stays null until OnAppearing
        /// creates it.
        /// </summary>
        LocationPopupPage dialog;
        public JalralioOverviewPage()
        {
            pageTitle = new TitleOffline(AppResources.TextOverview);
            NavigationPage.SetTitleView(this, pageTitle);
            // Columns of 0.05*, 1* and 0.05* give the middle column 1/1.1 of the width, about 91
            // percent. The single row takes 19.8 percent of the screen height for the logo.
            Grid grid = new Grid
            {
                ColumnDefinitions = {

                    new ColumnDefinition{ Width = new GridLength(0.05,GridUnitType.Star)},
                    new ColumnDefinition{ Width = GridLength.Star},
                    new ColumnDefinition{ Width = new GridLength(0.05,GridUnitType.Star)},

                },
                ColumnSpacing = 0,
                RowDefinitions = {
                    new RowDefinition { Height = App.ScreenHeight * 0.198 },

                },
                RowSpacing = 0,
                Margin = new Thickness(App.ScreenWidth * 0.036, App.ScreenHeight * 0.043, App.ScreenWidth * 0.036, App.ScreenHeight * 0.0058),
            };

            // The logo goes in the middle column of row 0, with a width request of 90 percent of
            // the screen width.
            grid.Children.Add(new CachedImage
            {
                Source = "JalralioLogo.png",
                WidthRequest = App.ScreenWidth - App.ScreenWidth * 0.1
            }, 1, 0);
            var businessPlanIcon = new CachedImage
            {
                Source = "businessPlan.png",
                WidthRequest = 64
            };
            var fundingIcon = new CachedImage
            {
                Source = "funding_main.png",
                WidthRequest = 64
            };
            var adviceIcon = new CachedImage
            {
                Source = "advice.png",
                WidthRequest = 64
            };
            var resourcesIcon = new CachedImage
            {
                Source = "resources_main.png",
                WidthRequest = 64
            };


            StackLayout businessPlanStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    businessPlanIcon,
                    new Label{Text = AppResources.OverviewBusinessPlan.ToUpper(), TextColor = Color.White, VerticalOptions = LayoutOptions.Center,FontSize = App.ScreenWidth * 0.048,HorizontalOptions = LayoutOptions.CenterAndExpand},
                }
            };




            StackLayout fundingStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    fundingIcon,
                    new Label{Text = AppResources.OverviewFunding.ToUpper(), TextColor = Color.White, VerticalOptions = LayoutOptions.Center,FontSize = App.ScreenWidth * 0.048,HorizontalOptions = LayoutOptions.CenterAndExpand},
                }
            };

            StackLayout adviceStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = App.ScreenWidth * 0.024,
                Children = {
                    adviceIcon,
                    new Label{Text = AppResources.OverviewAdvice.ToUpper(), TextColor = Color.White, VerticalOptions = LayoutOptions.Center,FontSize = App.ScreenWidth * 0.048},
                }
            };

            StackLayout resourcesStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    resourcesIcon,
                    new Label{Text = AppResources.OverviewResources.ToUpper(), TextColor = Color.White, VerticalOptions = LayoutOptions.Center,FontSize = App.ScreenWidth * 0.048,HorizontalOptions = LayoutOptions.CenterAndExpand},
                }
            };



            // Button height is 7 percent of the screen height, and the corner radius is 80 percent
            // of that height, both rounded. For example, an 800-unit-high screen gives a height of
            // 56 and a radius of round(44.8) = 45.
            var height = Math.Round(App.ScreenHeight * 0.070);
            var cornerRadiusCal = (int)(Math.Round(height * 0.80));

            // Each Frame acts as a button: a coloured rounded frame whose taps are caught by its
            // own TapGestureRecognizer. Side margins are 13.3 percent of the screen width, about
            // 48 on a 360-wide screen. The bottom margin is 4.3 percent of the screen height.
            var businessPlanButton = new Frame
            {
                CornerRadius = cornerRadiusCal,
                Content = businessPlanStackLayout,
                BackgroundColor = JalralioColors.JalralioGreen,
                HeightRequest = height,
                Margin = new Thickness(App.ScreenWidth * 0.133, 0, App.ScreenWidth * 0.133, App.ScreenHeight * 0.043),
            };
            var businessPlanTapGestureRecognizer = new TapGestureRecognizer();
            businessPlanButton.GestureRecognizers.Add(businessPlanTapGestureRecognizer);

            var fundingButton = new Frame
            {
                CornerRadius = cornerRadiusCal,
                Content = fundingStackLayout,
                BackgroundColor = JalralioColors.FundingBlue,
                HeightRequest = height,
                Margin = new Thickness(App.ScreenWidth * 0.133, 0, App.ScreenWidth * 0.133, App.ScreenHeight * 0.043),
            };
            var fundingTapGestureRecognizer = new TapGestureRecognizer();
            fundingButton.GestureRecognizers.Add(fundingTapGestureRecognizer);

            var adviceButton = new Frame
            {
                CornerRadius = cornerRadiusCal,
                Content = adviceStackLayout,
                BackgroundColor = JalralioColors.OverviewAdviceColor,
                HeightRequest = height,
                Margin = new Thickness(App.ScreenWidth * 0.133, 0, App.ScreenWidth * 0.133, App.ScreenHeight * 0.043),
            };
            var adviceTapGestureRecognizer = new TapGestureRecognizer();
            adviceButton.GestureRecognizers.Add(adviceTapGestureRecognizer);

            var resourcesButton = new Frame
            {
                CornerRadius = cornerRadiusCal,
                Content = resourcesStackLayout,
                BackgroundColor = JalralioColors.OverviewAdviceColor,
                HeightRequest = height,
                Margin = new Thickness(App.ScreenWidth * 0.133, 0, App.ScreenWidth * 0.133, App.ScreenHeight * 0.043),
            };
            var ressourcesTapGestureRecognizer = new TapGestureRecognizer();
            resourcesButton.GestureRecognizers.Add(ressourcesTapGestureRecognizer);


            // Vertical spacing between the logo grid and each button is 2.9 percent of the screen
            // height, added to each frame's own bottom margin.
            StackLayout stack = new StackLayout
            {
                Spacing = App.ScreenHeight * 0.029,
                Children = { grid, businessPlanButton, fundingButton, resourcesButton}

            };

            Content = stack;



            // Swaps the detail page for the business plan navigation page without any location
            // check.
            businessPlanTapGestureRecognizer.Tapped += (object sender, EventArgs e) =>
            {
                App.ViewModel.MasterDetailPage.Detail = App.ViewModel.busPlanNavPage;
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Overview.BusinessPlanClicked);
            };

            // The handler is async, so the try/catch wraps both the awaited popup and the
            // navigation that follows it.
            fundingTapGestureRecognizer.Tapped += async (object sender, EventArgs e) =>
            {
                try
                {

                    // Without a stored location code the user must pick one first. This needs
                    // dialog to exist already, which OnAppearing ensures.
                    if (string.IsNullOrEmpty(App.ViewModel.AppUserSettings.LocationCode))
                    {

                        string result = await dialog.Show();
                        // Any result other than Constants.CancelButtonTitle lets navigation go
                        // ahead. A cancel leaves the current detail page and logs nothing.
                        if (!(result.Equals(Constants.CancelButtonTitle)))
                        {
                            App.ViewModel.MasterDetailPage.Detail = App.ViewModel.fundingNavPage;
                            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Overview.FundingClicked);
                        }
                    }
                    else
                    {
                        // A location code is already stored, so navigation and logging happen
                        // straight away.
                        App.ViewModel.MasterDetailPage.Detail = App.ViewModel.fundingNavPage;
                        MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Overview.FundingClicked);
                    }

                }
                catch (Exception ex)
                {


                }



            };



            // Follows the same flow as funding, but leads to the resources navigation page and
            // logs the resources event.
            ressourcesTapGestureRecognizer.Tapped += async (sender, e) =>
            {
                try
                {
                    if (string.IsNullOrEmpty(App.ViewModel.AppUserSettings.LocationCode))
                    {
                        string result = await dialog.Show();
                        if (!(result.Equals(Constants.CancelButtonTitle)))
                        {
                            App.ViewModel.MasterDetailPage.Detail = App.ViewModel.resourcesNavPag;
                            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Overview.ResourcesClicked);
                        }
                    }
                    else
                    {
                        App.ViewModel.MasterDetailPage.Detail = App.ViewModel.resourcesNavPag;
                        MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Overview.ResourcesClicked);
                    }

                }
                catch (Exception ex)
                {


                }
            };

        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The title's ViewModel is assigned only on the first appearance, not in the
            // constructor.
            if(pageTitle.ViewModel == null)
            {
                pageTitle.ViewModel = App.ViewModel;
            }
            // The popup is created once, on the first appearance, and reused by every later tap.
            if (dialog == null)
            {
                dialog = new LocationPopupPage();
            }
        }


    }
}
