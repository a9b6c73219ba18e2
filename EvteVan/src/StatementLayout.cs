/*
 * Lays out a statement screen for either an income statement or a balance sheet. It shows a title
 * and a green rule, two expandable finance sections for the positive and negative sides, a net
 * total section, and a Done button that pops the current page. The StatementType argument picks
 * the localized titles; any other value leaves the titles unset. All figures arrive through
 * bindings: both sections and their detail lists bind to PositiveFinances and NegativeFinances,
 * and the three sections show PositivePrice, NegativePrice and NetPrice.
 */
using System;
using EvteVan.Extensions;
using EvteVan.Localization;
using EvteVan.Models;
using Xamarin.Forms;

namespace EvteVan
{
	public class StatementLayout : Grid
	{
		private ExpandableFinanceView positive;
		private ExpandableFinanceView negative;
		ExpandableFinanceView net;

		public StatementLayout(StatementType typeOfStatement)
		{
			Padding = new Thickness(20, 10);

			RowSpacing = 5;
			// The rows hold, in order: the title, the 1-unit rule, positive, negative, net, and a
			// star row that takes the remaining height and holds the Done button.
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = 1 },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Star },
				
			};

			var title = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold
			};

			var line = new BoxView
			{
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Helpers.JalralioColors.GreenButton
			};


			// Each detail list gets the screen height minus fixed allowances for the surrounding
			// chrome, split between the two lists. At ScreenHeight 800: 800 - 70 - 50 - 40 - 45 -
			// 65 - 65 - 65 - 40 = 360, which halves to 180 per list.
			double listHeight = App.ScreenHeight;
			listHeight -= 70; // header
			listHeight -= 50; // title, spacing, line
			listHeight -= 40; // bottom done button
			listHeight -= 45; // details header
			listHeight -= 65; // header actual detail section for 2
			listHeight -= 65;
			listHeight -= 65;
			listHeight -= 40;
			listHeight /= 2;

			positive = new ExpandableFinanceView();
			positive.DetailsList.HeightRequest = listHeight;

			negative = new ExpandableFinanceView();
			negative.DetailsList.HeightRequest = listHeight;

			net = new ExpandableFinanceView();
			// The net section hides its chevron and, unlike the other two sections, is given no
			// detail-list height.
			net.chevron.IsVisible = false;

			// The net title is chosen here, apart from the switch below, for the same two
			// statement types.
			if (typeOfStatement == StatementType.IncomeStatement)
			{
				net.Title = AppResources.PersonalIncomeStatementTotalNetIncome;
			}
			else if (typeOfStatement == StatementType.BalanceSheet)
			{
				net.Title = AppResources.PersonalIncomeStatementTotalNetWorth;
			}

			var doneButton = new Button
			{
				Text = AppResources.ActionDone,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HeightRequest = 40,
				Margin = new Thickness(20, 0),
				TextColor = Color.White,
				BackgroundColor = Helpers.JalralioColors.GreenButton,
				CornerRadius = 20
			};

			// Done pops from this layout's Navigation, and the returned task is not awaited.
			doneButton.Clicked += (sender, e) => { Navigation.PopAsync(); };

			switch (typeOfStatement)
			{
				case StatementType.IncomeStatement:
					title.Text = AppResources.PersonalIncomeStatementYourPersonalIncome;
					positive.Title = AppResources.PersonalIncomeStatementTotalIncome;
					negative.Title = AppResources.PersonalIncomeStatementTotalCosts;
					break;
				case StatementType.BalanceSheet:
					title.Text = AppResources.PersonalBalanceSheetYourBalanceSheet;
					positive.Title = AppResources.TextTotalAssets;
					negative.Title = AppResources.TextTotalDebts;
					break;
			}

			Children.Add(title, 0, 0);
			Children.Add(line, 0, 1);
			Children.Add(positive, 0, 2);
			Children.Add(negative, 0, 3);

			Children.Add(net, 0, 4);
			Children.Add(doneButton, 0, 5);


			// FinanceModelsProperty is bound TwoWay, so values a section writes into that property
			// flow back to PositiveFinances or NegativeFinances.
			negative.SetBinding(ExpandableFinanceView.FinanceModelsProperty, "NegativeFinances", BindingMode.TwoWay);
			positive.SetBinding(ExpandableFinanceView.FinanceModelsProperty, "PositiveFinances", BindingMode.TwoWay);

			// The detail lists bind ItemsSource to the same collections directly, so their rows
			// follow the view model apart from FinanceModelsProperty.
			negative.DetailsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "NegativeFinances");
			positive.DetailsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PositiveFinances", BindingMode.TwoWay);

			// Each section's shown total comes from its own view-model property; nothing here
			// derives NetPrice from the other two.
			net.SetBinding(ExpandableFinanceView.PriceProperty, "NetPrice");
			negative.SetBinding(ExpandableFinanceView.PriceProperty, "NegativePrice");
			positive.SetBinding(ExpandableFinanceView.PriceProperty, "PositivePrice");
		}

		/// <summary>
		/// Pops the current page through Navigation, the same action the Done button's handler
		/// takes.
		/// </summary>
		void bkw(object sender, EventArgs e)
		{
			Navigation.PopAsync();
		}
	}
}
