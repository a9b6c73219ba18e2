/*
 * Lays out the business plan overview: a header, a scrollable list of seven section rows, a
 * separator and a send button, all sized as fractions of App.ScreenWidth and App.ScreenHeight.
 * Each row is built from a card page type plus localized title and summary texts. Every row's
 * percentage, and two rows' locked state, are bound by name to view model properties, as are the
 * send button's colour and command. On each appearance the view model recomputes locks, the send
 * button and all seven percentages, but only when an authenticated student exists.
 */
using Xamarin.Forms;
using EvteVan.Pages;
using EvteVan.Localization;
using EvteVan.Helpers;

namespace EvteVan
{
    public class BusinessPlanOverviewPage : BaseContentPage<BusinessPlanOverviewViewModel>
    {
        /// <summary>
        /// Kept as a field so OnAppearing can attach the app view model to the title view later.
        /// </summary>
        TitleOffline pageTitle;

        public BusinessPlanOverviewPage()
        {
            this.setNavigationBar();
            this.setUI();
        }

        private void setNavigationBar()
        {
            this.pageTitle = new TitleOffline(@AppResources.TitleActivityBusinessPlan);
            NavigationPage.SetTitleView(this, this.pageTitle);
            this.BackgroundColor = JalralioColors.BackgroundGray;
        }

        private void setUI()
        {
            // Sizes scale with the screen. Corner radius is width × 0.055, so a 360-wide screen
            // gives 19.8, which Convert.ToInt32 rounds to 20. Side margins are 9.7% of width, the
            // bottom margin is 1.4% of height, and the font is 2.4% of height.
            Button sendButton = new Button
            {
                Text = @AppResources.OverviewSendBusinessPlan.ToUpper(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Gray,
                CornerRadius = System.Convert.ToInt32(App.ScreenWidth * 0.055),
                TextColor = Color.White,
                Margin = new Thickness(App.ScreenWidth * 0.097, 0, App.ScreenWidth * 0.097, App.ScreenHeight * 0.014),
                FontSize =  App.ScreenHeight * 0.024
            };
            BoxView separatorLine = new BoxView()
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = JalralioColors.GreenButton

            };
            Label headerText = new Label
            {
                Text = @AppResources.OverviewStepsToBuild,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(App.ScreenWidth * 0.024, App.ScreenHeight * 0.014, 0, 0),
                FontSize = App.ScreenHeight * 0.024
            };

            ScrollView activityScrollContainer = new ScrollView();
            StackLayout rowContainer = new StackLayout();

            // Rows appear in the stack in the order they are added below.
            BusinessPlanRowView activityOverview = BusinessPlanRowView.Create<VisionMissionValuesCardPage>(AppResources.ActivityVisionMissionValues, AppResources.ClassPersonalValuesCovers);
            BusinessPlanRowView personalFinance = BusinessPlanRowView.Create<PersonalFinanceCardPage>(AppResources.ClassPersonalFinanceTitle, AppResources.ClassPersonalFinanceCovers);
            BusinessPlanRowView marketAnalysis = BusinessPlanRowView.Create<MarketAnalysisCardPage>(AppResources.ClassMarketAnalysisTitle, AppResources.ClassMarketAnalysisCovers);
            BusinessPlanRowView productsAndServices = BusinessPlanRowView.Create<ProductsServicesCardPage>(AppResources.ClassValuePropositionTitle, AppResources.ClassValuePropositionCovers);
            BusinessPlanRowView marketingStrategy = BusinessPlanRowView.Create<MarketingStrategyCardPage>(AppResources.ClassMarketStrategyTitle, AppResources.ClassMarketStrategyCovers);
            BusinessPlanRowView operations = BusinessPlanRowView.Create<OperationsCardPage>(AppResources.ClassOperationsTitle, AppResources.ClassOperationsCovers);
            BusinessPlanRowView businessFinance = BusinessPlanRowView.Create<BusinessFinanceCardPage>(AppResources.ClassBusinessFinanceTitle, AppResources.ClassBusinessFinanceCovers);

            rowContainer.Children.Add(activityOverview);
            rowContainer.Children.Add(personalFinance);
            rowContainer.Children.Add(marketAnalysis);
            rowContainer.Children.Add(productsAndServices);
            rowContainer.Children.Add(marketingStrategy);
            rowContainer.Children.Add(operations);
            rowContainer.Children.Add(businessFinance);

            activityScrollContainer.Content = rowContainer;

            Grid grid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        // Rows from top: auto-height header, star-height scroll list that takes
                        // whatever height the others leave, one-unit separator, auto-height
                        // button.
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Absolute)
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    }
                }
            };

            // Arguments are left, right, top, bottom, so each child sits in column 0 and spans
            // exactly one row.
            grid.Children.Add(headerText, 0, 1, 0, 1);
            grid.Children.Add(activityScrollContainer, 0, 1, 1, 2);
            grid.Children.Add(separatorLine, 0, 1, 2, 3);
            grid.Children.Add(sendButton, 0, 1, 3, 4);

            // Once a binding context supplies SendPlanBackgroundColor, this binding replaces the
            // gray background set above.
            sendButton.SetBinding(Button.BackgroundColorProperty, "SendPlanBackgroundColor");
            sendButton.SetBinding(Button.CommandProperty, "SendBusinessPlanCommand");
            // Only the products and services row and the business finance row are bound to a lock
            // state.
            productsAndServices.SetBinding(BusinessPlanRowView.IsLockedProperty, "IsProductsLocked");
            businessFinance.SetBinding(BusinessPlanRowView.IsLockedProperty, "IsBusinessFinanceLocked");

            activityOverview.SetBinding(BusinessPlanRowView.PorcentageProperty, "PorcentageVisionRow");
            personalFinance.SetBinding(BusinessPlanRowView.PorcentageProperty, "PorcentagePersonalFinanceRow");
            marketAnalysis.SetBinding(BusinessPlanRowView.PorcentageProperty, "PorcentageMarketAnalysisRow");
            productsAndServices.SetBinding(BusinessPlanRowView.PorcentageProperty, "PorcentageProductsAndServicesRow");
            marketingStrategy.SetBinding(BusinessPlanRowView.PorcentageProperty, "PorcentageMarketingStrategyRow");
            operations.SetBinding(BusinessPlanRowView.PorcentageProperty, "PorcentageOperationsRow");
            businessFinance.SetBinding(BusinessPlanRowView.PorcentageProperty, "PorcentageBusinessFinanceRow");

            this.Content = grid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Without an authenticated student nothing below runs, so locks, percentages and the
            // title view model keep their previous values.
            if (App.ViewModel.AuthStudent == null)
                return;
            
            // These calls recompute the values that the row and button bindings read, so coming
            // back to the page shows current progress.
            this.ViewModel.UpdateRowLocks();
            this.ViewModel.InitSendPlanButton();

            this.ViewModel.PorcentageVision();
            this.ViewModel.PorcentagePersonalFinance();
            this.ViewModel.PorcentageMarketAnalysis();
            this.ViewModel.PorcentageProductsAndServices();
            this.ViewModel.PorcentageMarketingStrategy();
            this.ViewModel.PorcentageOperations();
            this.ViewModel.PorcentageBusinessFinance();
            
            // The title's view model is assigned once, on the first appearance that gets past the
            // student check.
            if (this.pageTitle.ViewModel == null)
                this.pageTitle.ViewModel = App.ViewModel;
        }
    }
}
