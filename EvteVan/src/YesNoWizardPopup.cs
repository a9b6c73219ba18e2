/*
 * Walks the user through finance names one at a time in a popup, asking yes or no for each and, on
 * yes, showing a price form to record an amount. The constructor picks a fixed-amount or
 * price-per-period form from the view model's finance type and builds the layout; OnAppearing
 * wires the form's save button and loads the first item. currentValueDisplayed is the shared
 * cursor: saveFinance and no advance it through indexValues, which closes the popup after the last
 * name, and loadItem redraws the counter, name and form for it. Saved amounts go to the parent
 * view model, or into the business plan when there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using EvteVan.Localization;
using Jalralio.Common.Models;
using EvteVan.Helpers;

namespace EvteVan
{
    public class YesNoWizardPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Set by the first size allocation that has a positive width and both buttons, so later
        /// size changes keep the button sizes computed then.
        /// </summary>
        bool isInitialized = false;

        Label displayedValue = null;
        Label indicator = null;
        Button yesButton;
        Button noButton;

        /// <summary>
        /// Zero-based cursor shared by valuesToDisplay and valuesToWorkThrough; both hold the names
        /// in the same order, so one index addresses the same item in each.
        /// </summary>
        int currentValueDisplayed = 0;
        List<string> valuesToWorkThrough;
        /// <summary>
        /// Code/name pairs from the view model: the key is the code saved with a finance, and the
        /// value is the name shown and matched against existing finances.
        /// </summary>
        KeyValuePair<string, string>[] valuesToDisplay; 

        /// <summary>
        /// Decides which of fixedPriceView and pricePerPeriodView is created; the other stays null,
        /// which is why later code null-checks or branches on this value.
        /// </summary>
        WizardType wizardType;
        FinanceType typeOfFinance;
        FixedPriceView fixedPriceView = null;
        PricePerPeriodView pricePerPeriodView = null;

        /// <summary>
        /// Read from the singleton on each access; only saveFinance's path without a parent view
        /// model uses it.
        /// </summary>
        Jalralio.Common.Models.BusinessPlan BusinessPlan
        {
            get
            {
                return BusinessPlanService.Instance.BusinessPlan;
            }
        }

        BaseFinanceListViewModel parentViewModel = null;

        public YesNoWizardPopup(BaseFinanceListViewModel vm)
        {
            // vm must be non-null, since its FinanceType, AllNames and Title are read right away.
            parentViewModel = vm;
            typeOfFinance = parentViewModel.FinanceType;

            Padding = 20;

            switch (vm.FinanceType)
            {
                // These four types record a single amount; every other type, such as
                // PersonalBudget and PersonalIncome, records an amount with a frequency.
                case FinanceType.PersonalAssets:
                case FinanceType.PersonalDebts:
                case FinanceType.New_InitialCost:
                case FinanceType.New_OperatingCost:
                    wizardType = WizardType.FixedAmount;
                    break;
                default:
                    wizardType = WizardType.PricePerPeriod;
                    break;
            }

            valuesToDisplay = parentViewModel.AllNames;
            // Keeps the order of valuesToDisplay; loadItem reads names from this list by position,
            // so it needs at least one entry.
            valuesToWorkThrough = valuesToDisplay.Select(x => x.Value).ToList();

            setupUI(parentViewModel.Title);
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisappearing keeps one save handler attached
        /// when the popup appears more than once; subscribing twice would run saveFinance twice per
        /// click.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (wizardType == WizardType.PricePerPeriod)
                pricePerPeriodView.SaveButton.Clicked += saveFinance;
            else
                fixedPriceView.SaveButton.Clicked += saveFinance;

            await loadItem();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (wizardType == WizardType.PricePerPeriod)
                pricePerPeriodView.SaveButton.Clicked -= saveFinance;
            else
                fixedPriceView.SaveButton.Clicked -= saveFinance;
        }

        /// <summary>
        /// Resizes the yes and no buttons once, from the first allocation with a positive width,
        /// replacing the sizes set in setupUI.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            if (isInitialized)
            {
                base.OnSizeAllocated(width, height);
                return;
            }

            // Waits for a real width and for setupUI to have created both buttons.
            if (width > 0 && yesButton != null && noButton != null)
            {
                double padding = Padding.Left + Padding.Right;
                // Each button gets 80% of half the width inside the page padding. Example: width
                // 400 with Padding 20 on each side gives (400 - 40) / 2 = 180, then 144 wide and
                // high.
                double finalWidth = (width - padding) / 2;

                finalWidth = finalWidth * 0.8;
                yesButton.WidthRequest = finalWidth;
                yesButton.HeightRequest = finalWidth;
                // A radius of half the side makes the button round; the int cast truncates, so a
                // 145-unit button gets radius 72.
                yesButton.BorderRadius = (int)(finalWidth / 2);

                noButton.WidthRequest = finalWidth;
                noButton.HeightRequest = finalWidth;
                noButton.BorderRadius = (int)(finalWidth / 2);

                isInitialized = true;
            }

            base.OnSizeAllocated(width, height);
        }

        void setupUI(string title)
        {
            // Scales in from 1.2 over 400 ms and out to 0.8 over 300 ms, both centred, with the
            // background animated too.
            ScaleAnimation animation = new ScaleAnimation(MoveAnimationOptions.Center, MoveAnimationOptions.Center);
            animation.ScaleIn = 1.2;
            animation.ScaleOut = 0.8;
            animation.DurationIn = 400;
            animation.DurationOut = 300;
            animation.EasingIn = Easing.SinOut;
            animation.EasingOut = Easing.SinIn;
            animation.HasBackgroundAnimation = true;

            Animation = animation;

            #region UI

            Label lblName = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

                

            BoxView theLine = new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = JalralioColors.GreenButton,
                Margin = new Thickness(20, 0, 20, 0)
            };

            displayedValue = new Label()
            {
                FontSize = 30,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            yesButton = new Button
            {
                Text = AppResources.ActionYes,
                FontSize = 22,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                BackgroundColor = JalralioColors.GreenButton
            };
            noButton = new Button
            {
                Text = AppResources.ActionNo,
                FontSize = 22,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                BackgroundColor = JalralioColors.GreenButton
            };

            // Starting button sizes: tablet dimensions above a screen width of 600 and phone
            // dimensions otherwise; OnSizeAllocated later replaces the width, height and radius.
            if (App.ScreenWidth > 600)
            {
                noButton.HeightRequest = JalralioDimensions.TabletRoundedButtonSize;
                noButton.WidthRequest = JalralioDimensions.TabletRoundedButtonSize;
                noButton.BorderRadius = JalralioDimensions.TabledRoundedButtonRadius;

                yesButton.HeightRequest = JalralioDimensions.TabletRoundedButtonSize;
                yesButton.WidthRequest = JalralioDimensions.TabletRoundedButtonSize;
                yesButton.BorderRadius = JalralioDimensions.TabledRoundedButtonRadius;
            }
            else
            {
                noButton.HeightRequest = JalralioDimensions.RoundedButtonSize;
                noButton.WidthRequest = JalralioDimensions.RoundedButtonSize;
                noButton.BorderRadius = JalralioDimensions.RoundedButtonRadius;

                yesButton.HeightRequest = JalralioDimensions.RoundedButtonSize;
                yesButton.WidthRequest = JalralioDimensions.RoundedButtonSize;
                yesButton.BorderRadius = JalralioDimensions.RoundedButtonRadius;
            }

            // Starting counter text; loadItem replaces [from] and [to] with the real position and
            // count.
            indicator = new Label
            {
                Text = AppResources.TextOneOf.Replace("[from]", "1").Replace("[to]", "7"),
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center
            };

            // Rows hold the name label, a 1-unit divider, the current name, the yes/no buttons
            // side by side in the two star columns, the price form taking the remaining height,
            // and the counter.
            Grid theGrid = new Grid
            {
                Padding = 20,
                RowSpacing = 2,
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition {Width = GridLength.Star },
                    new ColumnDefinition {Width = GridLength.Star }
                }
            };

            theGrid.Children.Add(lblName, 0, 2, 0, 1);
            theGrid.Children.Add(theLine, 0, 2, 1, 2);

            theGrid.Children.Add(displayedValue, 0, 2, 2, 3);

            theGrid.Children.Add(yesButton, 0, 1, 3, 4);
            theGrid.Children.Add(noButton, 1, 2, 3, 4);

            // The form starts transparent and disabled, so it neither shows nor takes input until
            // displayPriceEntryView enables it and fades it in.
            if (wizardType == WizardType.PricePerPeriod)
            {
                pricePerPeriodView = new PricePerPeriodView()
                {
                    Opacity = 0,
                    IsEnabled = false
                };
                theGrid.Children.Add(pricePerPeriodView, 0, 2, 4, 5);
            }
            else
            {
                fixedPriceView = new FixedPriceView()
                {
                    Opacity = 0,
                    IsEnabled = false
                };
                theGrid.Children.Add(fixedPriceView, 0, 2, 4, 5);
            }
                


            theGrid.Children.Add(indicator, 0, 2, 5, 6);

            yesButton.Clicked += yes;
            noButton.Clicked += no;

            Frame mainFrame = new Frame
            {
                Content = new ScrollView() { Content = theGrid },
                Padding = 0,
                CornerRadius = 10,
                BackgroundColor = JalralioColors.BackgroundGray
            };

            Content = mainFrame;
            #endregion

            // On iOS the counter hides while the price entry has focus and returns when focus
            // leaves.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (wizardType == WizardType.PricePerPeriod)
                {
                    pricePerPeriodView.PriceEntry.Focused += (object sender, FocusEventArgs e) => { indicator.IsVisible = false; };
                    pricePerPeriodView.PriceEntry.Unfocused += (object sender, FocusEventArgs e) => { indicator.IsVisible = true; };
                }
                else
                {
                    fixedPriceView.PriceEntry.Focused += (object sender, FocusEventArgs e) => { indicator.IsVisible = false; };
                    fixedPriceView.PriceEntry.Unfocused += (object sender, FocusEventArgs e) => { indicator.IsVisible = true; };
                }
            }
        }

        /// <summary>
        /// Saves the entered amount for the current item and moves on; with an empty code or an
        /// unparsable amount it stays on the same item.
        /// </summary>
        async void saveFinance(object sender, EventArgs e)
        {
            var code = valuesToDisplay[currentValueDisplayed].Key;
            var name = valuesToDisplay[currentValueDisplayed].Value;
            if (string.IsNullOrEmpty(code))
                return;            

            var dollarValue = 0.00;

            string amount = string.Empty;
            if (wizardType == WizardType.FixedAmount)
                amount = fixedPriceView.PriceEntry.Text;
            else
                amount = pricePerPeriodView.PriceEntry.Text;
            
            try
            {
                // double.Parse uses the current culture, so the accepted separators follow device
                // settings; any parse exception, including one for null or empty text, shows the
                // format alert and stops.
                dollarValue = double.Parse(amount);
            }
            catch
            {
                DisplayAlert(AppResources.TextIncorrectFormat, AppResources.FinanceWizardEnterCorrectFormat, AppResources.ActionOk);
                return;
            }

            if (parentViewModel != null)
            {
                if (wizardType == WizardType.PricePerPeriod)
                {
                    // The segmented control's selected index is cast directly to FinanceFrequency,
                    // so the segment order must match that enum's values.
                    parentViewModel.AddOrUpdateFinance(new FinanceModel
                    {
                        Code = code,
                        DollarValue = dollarValue,
                        TypeOfFinance = parentViewModel.FinanceType,
                        FinanceName = name,
                        FrequencyOfFinance = (FinanceFrequency)pricePerPeriodView.SegControl.SelectedSegment
                    });
                }
                else
                {
                    // The fixed-amount form has no frequency control, so Fixed is stored.
                    parentViewModel.AddOrUpdateFinance(new FinanceModel
                    {
                        Code = code,
                        DollarValue = dollarValue,
                        TypeOfFinance = parentViewModel.FinanceType,
                        FinanceName = name,
                        FrequencyOfFinance = FinanceFrequency.Fixed
                    });
                }
                
                // Advances only after a save; on the last item indexValues closes the popup and
                // nothing is reloaded.
                if (indexValues())
                {
                    await loadItem();
                }

                return;
            }

            // Reached only when no parent view model is set: updates the business plan's lists in
            // place, matching an existing entry by code and adding a new one when none matches.
            switch (typeOfFinance)
            {
                case FinanceType.PersonalBudget:
                    // A new entry gets IsSure and both timestamps; an existing one only gets its
                    // amount, frequency and UpdatedAt changed, keeping its Literal and CreatedAt.
                    var personalCost = BusinessPlan.PersonalCosts.FirstOrDefault(x => x.Code == code);
                    if (personalCost == null)
                    {
                        BusinessPlan.PersonalCosts.Add(new Jalralio.Common.Models.Cost
                        {
                            Amount = dollarValue,
                            Code = code,
                            Frequency = pricePerPeriodView.SegControl.SelectedSegment,
                            IsSure = true,
                            Literal = name,
                            CreatedAt = DateTime.UtcNow.ToString(),
                            UpdatedAt = DateTime.UtcNow.ToString()
                        });
                    }
                    else
                    {
                        // IndexOf finds the same entry FirstOrDefault returned, so the indexed
                        // writes change that entry.
                        var indexOfCost = BusinessPlan.PersonalCosts.IndexOf(personalCost);
                        BusinessPlan.PersonalCosts[indexOfCost].Amount = dollarValue;
                        BusinessPlan.PersonalCosts[indexOfCost].Frequency = pricePerPeriodView.SegControl.SelectedSegment;
                        BusinessPlan.PersonalCosts[indexOfCost].UpdatedAt = DateTime.UtcNow.ToString();
                    }

                    break;
                case FinanceType.PersonalIncome:
                    var personalIncome = BusinessPlan.PersonalIncomes.FirstOrDefault(x => x.Code == code);
                    if (personalIncome == null)
                    {
                        BusinessPlan.PersonalIncomes.Add(new Jalralio.Common.Models.Income
                        {
                            Amount = dollarValue,
                            Code = code,
                            Frequency = pricePerPeriodView.SegControl.SelectedSegment,
                            IsSure = true,
                            Literal = name,
                            CreatedAt = DateTime.UtcNow.ToString(),
                            UpdatedAt = DateTime.UtcNow.ToString()
                        });
                    }
                    else
                    {
                        var indexOfIncome = BusinessPlan.PersonalIncomes.IndexOf(personalIncome);
                        BusinessPlan.PersonalIncomes[indexOfIncome].Amount = dollarValue;
                        BusinessPlan.PersonalIncomes[indexOfIncome].Frequency = pricePerPeriodView.SegControl.SelectedSegment;
                        BusinessPlan.PersonalIncomes[indexOfIncome].UpdatedAt = DateTime.UtcNow.ToString();
                    }

                    break;
                // Assets and debts store no frequency, matching their fixed-amount form.
                case FinanceType.PersonalAssets:
                    var personalAsset = BusinessPlan.PersonalAssets.FirstOrDefault(x => x.Code == code);
                    if (personalAsset == null)
                    {
                        BusinessPlan.PersonalAssets.Add(new Jalralio.Common.Models.Asset
                        {
                            Amount = dollarValue,
                            Code = code,

                            IsSure = true,
                            Literal = name,
                            CreatedAt = DateTime.UtcNow.ToString(),
                            UpdatedAt = DateTime.UtcNow.ToString()
                        });
                    }
                    else
                    {
                        var indexOfAsset = BusinessPlan.PersonalAssets.IndexOf(personalAsset);
                        BusinessPlan.PersonalAssets[indexOfAsset].Amount = dollarValue;

                        BusinessPlan.PersonalAssets[indexOfAsset].UpdatedAt = DateTime.UtcNow.ToString();
                    }

                    break;
                case FinanceType.PersonalDebts:
                    var personalDebt = BusinessPlan.PersonalDebts.FirstOrDefault(x => x.Code == code);
                    if (personalDebt == null)
                    {
                        BusinessPlan.PersonalDebts.Add(new Jalralio.Common.Models.Debt
                        {
                            Amount = dollarValue,
                            Code = code,

                            IsSure = true,
                            Literal = name,
                            CreatedAt = DateTime.UtcNow.ToString(),
                            UpdatedAt = DateTime.UtcNow.ToString()
                        });
                    }
                    else
                    {
                        var indexOfDebt = BusinessPlan.PersonalDebts.IndexOf(personalDebt);
                        BusinessPlan.PersonalDebts[indexOfDebt].Amount = dollarValue;

                        BusinessPlan.PersonalDebts[indexOfDebt].UpdatedAt = DateTime.UtcNow.ToString();
                    }
                    break;
            }

            // Same advance as the view-model path above.
            if (indexValues())
            {
                await loadItem();
            }
        }

        /// <summary>
        /// Yes shows the price form for the current item even when no finance exists for it yet; it
        /// does not advance the cursor.
        /// </summary>
        async void yes(object sender, EventArgs e)
        {
            await loadItem(true);
        }

        /// <summary>
        /// No removes the finance at the cursor position through the view model and moves to the
        /// next name without asking for an amount.
        /// </summary>
        async void no(object sender, EventArgs e)
        {
            parentViewModel.DeleteCurrentFinance(currentValueDisplayed);

            if (indexValues())
            {
                await loadItem();
            }
        }

        /// <summary>
        /// Redraws the popup for the item at currentValueDisplayed. If the view model has a finance
        /// whose name matches case-insensitively through ToLower, its values are loaded and the
        /// form is shown; otherwise the form is shown empty only when forceDisplayPrice is set, and
        /// hidden with both buttons fully opaque when it is not. UI changes are queued on the main
        /// thread.
        /// </summary>
        async Task loadItem(bool forceDisplayPrice = false)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Example: cursor 0 with five names gives "1" for [from] and "5" for [to].
                indicator.Text = AppResources.TextOneOf.Replace("[from]", $"{currentValueDisplayed + 1}")
                           .Replace("[to]", $"{valuesToWorkThrough.Count}");
            });

            var name = valuesToWorkThrough.ElementAt(currentValueDisplayed);
            var finance = parentViewModel.Finances.FirstOrDefault(f => f.FinanceName.ToLower() == name.ToLower());
            if (finance != null)
            {
                pricePerPeriodView?.LoadFinance(finance);
                fixedPriceView?.LoadFinance(finance);
                displayPriceEntryView();
            }
            else
            {
                if (forceDisplayPrice)
                {
                    // Clears the form for a new entry.
                    pricePerPeriodView?.LoadFinance(null);
                    fixedPriceView?.LoadFinance(finance);
                    displayPriceEntryView();
                }
                else
                {
                    // Back to the question state: both buttons fully visible and the form
                    // transparent.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        noButton.FadeTo(1, 100);
                        yesButton.FadeTo(1, 100);

                        if (pricePerPeriodView != null)
                            pricePerPeriodView.Opacity = 0;

                        if (fixedPriceView != null)
                            fixedPriceView.Opacity = 0;
                    });
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                displayedValue.Text = name;
            });
        }

        /// <summary>
        /// Enables the form; fades it in and dims the no button to half only while the no button is
        /// fully opaque, so repeated calls in the form state don't restart the fades.
        /// </summary>
        void displayPriceEntryView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (pricePerPeriodView != null)
                    pricePerPeriodView.IsEnabled = true;

                if (fixedPriceView != null)
                    fixedPriceView.IsEnabled = true;

                if (noButton.Opacity == 1)
                {
                    noButton.FadeTo(0.5, 100);
                    yesButton.FadeTo(1, 100);
                    if (pricePerPeriodView != null)
                        pricePerPeriodView.FadeTo(1, 100);

                    if (fixedPriceView != null)
                        fixedPriceView.FadeTo(1, 100);
                }
            });
        }

        /// <summary>
        /// Advances the cursor or, on the last item, closes the popup and returns false so callers
        /// skip loadItem. Example: with 3 names, cursor 2 gives 3 == 2 + 1, so the popup closes;
        /// cursor 1 moves to 2 and returns true.
        /// </summary>
        bool indexValues()
        {
            var numOfItems = valuesToWorkThrough.Count();
            if (numOfItems == currentValueDisplayed + 1)
            {
                Navigation.PopPopupAsync();
                return false;
            }

            currentValueDisplayed++;
            return true;
        }

        /// <summary>
        /// These handlers toggle the counter the same way as the iOS focus lambdas in setupUI:
        /// hidden on focus and shown again on unfocus.
        /// </summary>
        private void currencyEntry_Focused(object sender, FocusEventArgs e)
        {
            indicator.IsVisible = false;
        }

        private void currencyEntry_Unfocused(object sender, FocusEventArgs e)
        {
            indicator.IsVisible = true;
        }

        private void pricePerPeriodView_Focused(object sender, FocusEventArgs e)
        {
            indicator.IsVisible = false;
        }

        private void pricePerPeriodView_Unfocused(object sender, FocusEventArgs e)
        {
            indicator.IsVisible = true;
        }
    }
}
