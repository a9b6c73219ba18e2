/*
 * Runs the distribution channels step as two swappable views: a multi-select question, then an
 * overview of the chosen channels. Selections travel from the question layout's event into the
 * view model. A step that is already complete jumps straight to the overview.
 */
using System.Threading.Tasks;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	public class DistributionChannelsPage : SwappableContentPage<DistributionChannelsViewModel>, ICustomNavigationIcon
	{
		MultiSelectQuestionLayout multiSelectQuestionLayout;
		UI.Layouts.Business_Plan.Marketing_Strategy.DistributionChannelsOverviewLayout overview;

		public DistributionChannelsPage() : base()
		{
			Title = AppResources.DistributionChannelsTitle;
			multiSelectQuestionLayout = new MultiSelectQuestionLayout();
			overview = new UI.Layouts.Business_Plan.Marketing_Strategy.DistributionChannelsOverviewLayout();

			// Order matters: index 0 is the question and the last entry is the overview that
			// DisplayLast shows.
			SetViewsForSwappableContent(new View[]
			{ multiSelectQuestionLayout, overview });

			// nameof resolves at compile time, so ViewModel is not read here; both lists bind by
			// property name.
			multiSelectQuestionLayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.ItemsInList), BindingMode.TwoWay);
			overview.distributionChannelsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.ItemsInListSelected), BindingMode.TwoWay);

			MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketingStrategy.DistributionChannelsClicked, null);
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// Subscribed here and removed in OnDisappearing, so repeated appearances don't stack
			// handlers.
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

		public override async Task InitAsync()
		{
			await base.InitAsync();
			// The counter shows the restored selection count before the step decides whether to
			// jump to the overview.
			multiSelectQuestionLayout.UpdateSelectedCount(ViewModel.SelectedItemsCount);
			if (await ViewModel.IsComplete())
			{
				// DisplayLast changes the visible view, so it is queued on the main thread.
				Device.BeginInvokeOnMainThread(() => { DisplayLast(); });
			}
		}

		public async override Task ResetBackAndNextNavigation()
		{
			// Next is hidden, the counter is zeroed and selections are cleared before Reset, so
			// the question restarts empty.
			ViewModel.IsNextButtonVisible = false;
			multiSelectQuestionLayout.UpdateSelectedCount(0);
			ViewModel.SelectedItems.Clear();
			await Reset();
			ViewModel.LoadCurrentQuestion();
		}
	}
}
