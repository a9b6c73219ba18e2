/*
 * Runs the promotion channels step in four swappable slots. The first three reuse one multi-select
 * question layout, and the last is an overview built with the view model. Each selection change
 * goes to the view model. A step that is already complete turns on redo and opens the overview.
 */
using System.Threading.Tasks;
using EvteVan.Localization;
using EvteVan.UI.Layouts.Business_Plan.Marketing_Strategy;
using Xamarin.Forms;

namespace EvteVan
{
    public class PromotionChannelsPage : SwappableContentPage<PromotionChannelsViewModel>, ICustomNavigationIcon
    {
        readonly MultiSelectQuestionLayout multiSelectQuestionLayout;
        readonly PromotionChannelsOverview overview;

        public PromotionChannelsPage()
        {
            Title = AppResources.PromotionChannelsTitle;
            multiSelectQuestionLayout  = new MultiSelectQuestionLayout();
            // The overview is handed the page's view model directly, not through a binding.
            overview = new PromotionChannelsOverview(ViewModel);
            
            // One layout fills slots 0 to 2, so moving between the three questions reuses the same
            // view. DisplayLast reaches the overview in slot 3.
            SetViewsForSwappableContent(new View[]
            {multiSelectQuestionLayout, multiSelectQuestionLayout, multiSelectQuestionLayout, overview});
            
            // No mode is given, so this binding uses ItemsSource's default mode.
            multiSelectQuestionLayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.ItemsInList));
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketingStrategy.PromotionChannelsClicked, null);
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();
            
            if (await ViewModel.IsComplete())
            {
                // Redo becomes available only when the step is already complete.
                IsRedoEnabled = true;
                Device.BeginInvokeOnMainThread(DisplayLast);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Added on each appearance and removed in OnDisappearing to avoid duplicate handlers.
            multiSelectQuestionLayout.SelectedItemChanged += SelectedItemChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            multiSelectQuestionLayout.SelectedItemChanged -= SelectedItemChanged;
        }
        
        private void SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            ViewModel.UpdateItemInList(e.SelectedItem);
        }
        
        public override async Task ResetBackAndNextNavigation()
        {
            // Resets the swappable views, then reloads the current question from the view model.
            await Reset();
            ViewModel.LoadCurrentQuestion();
        }

    }
    
}
