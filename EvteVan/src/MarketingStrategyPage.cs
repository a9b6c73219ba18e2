/*
 * Runs the marketing channels step as a multi-select question followed by a sortable overview. The
 * required selection count comes from the view model. Selections reach the view model through the
 * question layout's event, and a step that is already complete opens the overview.
 */
using System;
using System.Threading.Tasks;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	public class MarketingStrategyPage : SwappableContentPage<MarketingStrategyViewModel>, ICustomNavigationIcon
	{
		MultiSelectQuestionLayout multiSelectQuestionLayout;
		SortableListOverviewLayout overview;

		public MarketingStrategyPage() : base()
		{
			Title = AppResources.MarketingChannelsTitle;
			multiSelectQuestionLayout = new MultiSelectQuestionLayout();
			overview = new SortableListOverviewLayout();
			// The minimum is taken from the view model's constant, so the layout and the view
			// model share one number.
			multiSelectQuestionLayout.MinimumSelected = MarketingStrategyViewModel.NUM_ITEMS_TO_SELECT;

			SetViewsForSwappableContent(new View[]
			{ multiSelectQuestionLayout, overview });

			// Only the question list is bound; the overview gets no binding on this page.
			multiSelectQuestionLayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.ItemsInList), BindingMode.TwoWay);
			MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketingStrategy.MarketingChannelsClicked, null);
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// Added here and removed in OnDisappearing, so each appearance holds a single
			// subscription.
			multiSelectQuestionLayout.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
			if (await ViewModel.IsComplete())
			{
				DisplayLast();
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			multiSelectQuestionLayout.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
		}

		private void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
		{
			ViewModel.UpdateItemInList(e.SelectedItem);
		}

		public async override Task ResetBackAndNextNavigation()
		{
			// Selections and the counter are cleared before Reset, so the question reloads with
			// nothing picked.
			ViewModel.IsNextButtonVisible = false;
			multiSelectQuestionLayout.UpdateSelectedCount(0);
			ViewModel.SelectedItems.Clear();
			await Reset();
			ViewModel.LoadCurrentQuestion();
		}

		public override async Task InitAsync()
		{
			await base.InitAsync();
			multiSelectQuestionLayout.UpdateSelectedCount(ViewModel.SelectedItemsCount);
			if (await ViewModel.IsComplete())
			{
				// Queued on the main thread because switching views is a UI change.
				Device.BeginInvokeOnMainThread(() => { DisplayLast(); });
			}
		}
	}
}
