/*
 * Builds the add/edit finance page around an AddFinanceViewModel. The constructor hands it the
 * parent list view model and any existing entry, then lays out a title, a separator and a price
 * view chosen by finance type. Asset and debt types get a fixed-price view. Income and budget
 * types get a price-per-period view whose segment control is two-way bound to SelectedSegment.
 * Tapping the title, or appearing with no name chosen, opens NameFinancePopupPage on the same view
 * model; otherwise appearing reloads any matching existing entry.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.Models;
using EvteVan.ViewModels;
using Jalralio.Common;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;

namespace EvteVan
{
    public class AddFinancePage : BaseContentPage<AddFinanceViewModel>
    {
		public AddFinancePage(BaseFinanceListViewModel financeViewModel, FinanceModel model = null)
        {
			// Must come before SetModel, which looks up the item index in the names this call
			// loads.
			this.ViewModel.SetParentViewModel(financeViewModel);
            this.BackgroundColor = JalralioColors.BackgroundGray;

            if (model != null)
            {
                this.ViewModel.SetModel(model);
            }

            this.setupUI(financeViewModel.FinanceType);
        }

		void setupUI (FinanceType financeType)
		{
			Grid mainContent = new Grid
			{
                RowSpacing = 20,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition
					{
						// Six rows are defined; row 1 is one unit high for the separator, and the
						// title, separator and price view fill rows 0 to 2.
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = new GridLength(1, GridUnitType.Absolute)
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					}
                },
                Padding = 20
			};
            
			Label title = new Label 
			{
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
			};

			BoxView separatorLine = new BoxView()
			{
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = JalralioColors.GreenButton,
                Margin = new Thickness(20, 0, 20, 0),
			};
			
			mainContent.Children.Add(title, 0, 0);
			mainContent.Children.Add(separatorLine, 0, 1);

			// Finance types outside both branches get only the title and the separator.
			if (financeType == FinanceType.PersonalAssets || financeType == FinanceType.PersonalDebts ||
                financeType == FinanceType.BusinessAssets || financeType == FinanceType.BusinessDebts )
			{
				var fixedView = new FixedPriceView ();
				mainContent.Children.Add(fixedView, 0, 2);
				fixedView.PriceEntry.SetBinding (Entry.TextProperty, "Price", BindingMode.TwoWay);
				fixedView.SaveButton.Clicked += saveModel;
			}
			else if (financeType == FinanceType.PersonalIncome || financeType == FinanceType.PersonalBudget ||
                     financeType == FinanceType.BusinessIncome || financeType == FinanceType.BusinessBudget)
			{
				var perPeriodView = new PricePerPeriodView ();
				mainContent.Children.Add(perPeriodView, 0, 2);

                perPeriodView.PriceEntry.SetBinding(Entry.TextProperty, "Price", BindingMode.TwoWay);
                perPeriodView.SegControl.SetBinding(SegmentedControl.SelectedSegmentProperty, "SelectedSegment", BindingMode.TwoWay);

                // Frequency is written both by the two-way binding and by this handler, which maps
                // the current segment index onto the model.
                perPeriodView.SegControl.ValueChanged += ViewModel.SegmentControlSelectionChanged;
				perPeriodView.SaveButton.Clicked += saveModel;
			}

            title.SetBinding(Label.TextProperty, "PageTitle", BindingMode.OneWay);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // The popup receives this page's view model, so it works on the same model.
                this.Navigation.PushPopupAsync(new NameFinancePopupPage(this.ViewModel));
            };
            title.GestureRecognizers.Add(tapGestureRecognizer);
			
            this.Content = mainContent;
		}

		async protected override void OnAppearing ()
		{
			base.OnAppearing ();
            if (string.IsNullOrEmpty(this.ViewModel.Model.FinanceName))
			{
                await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(this.Navigation, new NameFinancePopupPage(this.ViewModel));
			}
			else
			{
				this.ViewModel.RefreshTitle();
			}
		}

		async void saveModel(object sender, EventArgs e)
		{
			this.ViewModel.SaveModel ();
			// Saves through the view model, then pops this page off the navigation stack.
			await this.Navigation.PopAsync ();
		}
    }
}
