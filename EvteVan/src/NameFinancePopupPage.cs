/*
 * Popup that asks the user to name a finance entry, either by picking a code and name pair from a
 * list or by typing a custom name, and writes the result into Code and FinanceName of the shared
 * AddFinanceViewModel model. The list and the question text both depend on the view model's
 * TypeOfFinance, which is read once in the constructor. Handlers are attached in OnAppearing and
 * removed in OnDisappearing, so showing the popup again does not stack them. Closing with a name
 * calls RefreshTitle on the view model; disappearing without a name pops the navigation stack as
 * well.
 */
using System.Collections.Generic;
using EvteVan.Localization;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace EvteVan
{
    public class NameFinancePopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Entry otherNameEntry;
        private Button selectNameButton;
        private ListView financeTitlesList;

        /// <summary>
        /// Shared with the page that opened the popup; its Model receives the chosen code and name.
        /// </summary>
        private AddFinanceViewModel viewModel;

        public NameFinancePopupPage(AddFinanceViewModel vm)
        {
            viewModel = vm;
            var questionLable = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center
            };

            financeTitlesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(FinanceNameViewCell)),
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 40
            };

            var otherLabel = new Label
            {
                Text = $"{AppResources.PrefOther}: ",
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };

            otherNameEntry = new Entry
            {
                Placeholder = AppResources.FinanceWizardNameOfExpense,
                HorizontalOptions = LayoutOptions.Fill
            };

            selectNameButton = new Button
            {
                Text = AppResources.TextSelect.ToUpper(),
                WidthRequest = App.ScreenWidth - 40,
                TextColor = Color.White,
                BackgroundColor = Helpers.JalralioColors.GreenButton,
                BorderRadius = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            // The custom-name row gets a fixed 30 units, switched to Auto on Android so the Entry
            // can size that row itself.
            GridLength grid_Spacer = 30.0;
            if (Device.RuntimePlatform == Device.Android)
            {
                grid_Spacer = GridLength.Auto;
            }

            // Four rows (a 30-unit question, a list that takes the remaining height, the
            // custom-name row, and a 50-unit button) over three equal columns.
            Grid grid = new Grid
            {
                RowSpacing = 5,
                ColumnSpacing = 0,
                Padding = 10,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = 30 },
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = grid_Spacer},
                    new RowDefinition {Height = 50}
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Star}
                }
            };

            Padding = 30.0;
            if (Device.RuntimePlatform == Device.Android)
            {
                Padding = 25.0;
            }

            // The arguments are left, right, top and bottom: the custom label takes column 0 of
            // row 2 and the entry takes columns 1 and 2, while the other views span all three
            // columns.
            grid.Children.Add(questionLable, 0, 3, 0, 1);
            grid.Children.Add(financeTitlesList, 0, 3, 1, 2);
            grid.Children.Add(otherLabel, 0, 1, 2, 3);
            grid.Children.Add(otherNameEntry, 1, 3, 2, 3);
            grid.Children.Add(selectNameButton, 0, 3, 3, 4);

            Animation = new ScaleAnimation(MoveAnimationOptions.Center, MoveAnimationOptions.Center)
            {
                ScaleIn = 1.2,
                ScaleOut = 0.8,
                DurationIn = 400,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            // Budget types share the cost question, and income, asset and debt types each share
            // their own text across personal and business; any other value leaves the label empty.
            switch (viewModel.TypeOfFinance)
            {
                case FinanceType.PersonalBudget:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfCost;
                    break;
                case FinanceType.PersonalIncome:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfIncome;
                    break;
                case FinanceType.PersonalAssets:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfAsset;
                    break;
                case FinanceType.PersonalDebts:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfDebt;
                    break;
                case FinanceType.BusinessBudget:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfCost;
                    break;
                case FinanceType.BusinessIncome:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfIncome;
                    break;
                case FinanceType.BusinessAssets:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfAsset;
                    break;
                case FinanceType.BusinessDebts:
                    questionLable.Text = AppResources.FinanceWizardWhatTypeOfDebt;
                    break;
            }

            // Each item is read back in selectedNameFromList as a KeyValuePair<string, string>,
            // with the key as the code and the value as the display name.
            financeTitlesList.ItemsSource = BaseFinanceUtils.GetAllNames(viewModel.TypeOfFinance, false);
            Frame mainFrame = new Frame();
            mainFrame.Content = grid;
            mainFrame.Padding = 0;
            mainFrame.CornerRadius = 10;
            mainFrame.BackgroundColor = Helpers.JalralioColors.BackgroundGray;
            Content = mainFrame;
        }

        /// <summary>
        /// Returning true consumes the hardware back button on Android, so there the popup closes
        /// only through a choice; other platforms keep the default handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                return true;
            }

            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            financeTitlesList.ItemSelected += selectedNameFromList;
            otherNameEntry.Unfocused += otherUnFocused;
            selectNameButton.Clicked += saveName;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            financeTitlesList.ItemSelected -= selectedNameFromList;
            otherNameEntry.Unfocused -= otherUnFocused;
            selectNameButton.Clicked -= saveName;
            // A blank name at this point means the user left without choosing, so the navigation
            // stack is popped as well.
            if (string.IsNullOrWhiteSpace(viewModel.Model.FinanceName))
            {
                Navigation.PopAsync();
            }
        }

        private async void selectedNameFromList(object sender, SelectedItemChangedEventArgs e)
        {
            // A null item arrives when the selection is cleared, as otherUnFocused does, and must
            // not overwrite the custom name that was just stored.
            if (e.SelectedItem == null)
            {
                return;
            }

            var kvp = (KeyValuePair<string, string>)e.SelectedItem;
            viewModel.Model.Code = kvp.Key;
            viewModel.Model.FinanceName = kvp.Value;

            Navigation.PopPopupAsync();
            viewModel.RefreshTitle();
        }

        private void otherUnFocused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(otherNameEntry.Text))
            {
                // A typed name takes precedence over a list choice: the code becomes CUSTOM and
                // the list selection is cleared, which re-enters selectedNameFromList with a null
                // item.
                viewModel.Model.Code = "CUSTOM";
                viewModel.Model.FinanceName = otherNameEntry.Text;
                financeTitlesList.SelectedItem = null;
            }
        }

        private async void saveName(object sender, System.EventArgs e)
        {
            // FinanceName is set only by the list or by the custom entry, so an empty value means
            // neither was used and the popup stays open.
            if (string.IsNullOrEmpty(viewModel.Model.FinanceName))
            {
                DisplayAlert(AppResources.TextError, AppResources.AlertPleaseSelect, AppResources.ActionOk);
                return;
            }

            // Waits for the popup to close before the view model refreshes its title.
            await Navigation.PopPopupAsync();
            viewModel.RefreshTitle();
        }
    }
}
