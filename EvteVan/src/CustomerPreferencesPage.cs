/*
 * Runs the customer preferences section as three swappable views backed by
 * CustomerPreferencesViewModel: a grouped multi-select of buying factors, a ranking view and a
 * sortable overview. The page forwards each selection change to the view model and, while visible,
 * advances on the view model's RankingComplete event. InitAsync jumps straight to the overview
 * when the section is already complete.
 */
using System;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	public class CustomerPreferencesPage : SwappableContentPage<CustomerPreferencesViewModel>, ICustomNavigationIcon
	{
		private MultiSelectQuestionLayout importantBuyingFactors;
		private ValueRankingLayout rankingLayout;
		private SortableListOverviewLayout customerPreferenceOverview;

		public CustomerPreferencesPage()
		{
            importantBuyingFactors = new MultiSelectQuestionLayout();
            rankingLayout          = new ValueRankingLayout();
            customerPreferenceOverview = new SortableListOverviewLayout();

            // Minimum and maximum are equal, so exactly eight items must be picked.
            importantBuyingFactors.MinimumSelected = CustomerPreferencesViewModel.NUM_ITEMS_TO_SELECT;
            importantBuyingFactors.MaximumSelected = CustomerPreferencesViewModel.NUM_ITEMS_TO_SELECT;

            Title = AppResources.CustomerPreferenceTitle;

            // Listed in the same order as the view model's steps 0, 1 and 2 in
            // LoadCurrentQuestion.
            var swappableViews = new System.Collections.Generic.List<View> {
               importantBuyingFactors, rankingLayout, customerPreferenceOverview
            };

            SetViewsForSwappableContent(swappableViews);

            // Binds by name to GroupedItems, which the view model replaces and announces on each
            // reload of step 0.
            importantBuyingFactors.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty,"GroupedItems");
            importantBuyingFactors.SelectableList.IsGroupingEnabled = true;

			MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketAnalysis.CustomerPreferencesClicked);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
            // Handlers are attached here and removed in OnDisappearing, so returning to the page
            // does not attach them twice.
            importantBuyingFactors.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;

			ViewModel.RankingComplete += NextButtonDelegate;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
            importantBuyingFactors.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
			ViewModel.RankingComplete -= NextButtonDelegate;
		}

		public override async Task InitAsync()
		{
			await base.InitAsync();

			if (await ViewModel.IsComplete())
			{
				Device.BeginInvokeOnMainThread(() =>
				{
                    DisplayLast();
					IsRedoEnabled = true;
				});
			}


		}

		public override async Task ResetBackAndNextNavigation()
		{
			// Reset runs first, and then the current step's data is rebuilt by
			// LoadCurrentQuestion.
			await Reset();
			ViewModel.LoadCurrentQuestion();
		}

		private void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
		{
			ViewModel.UpdateItemInList(e.SelectedItem);
		}
	}

}
