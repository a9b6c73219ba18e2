/*
 * Runs a competitor-focus questionnaire as one swappable page. Three multi-select question layouts
 * and an overview view are registered in order, and each question list shows a grouped item source
 * taken from the GroupedItems binding. Every selection change in a layout is passed to the view
 * model's UpdateItemInList, with handlers attached only while the page is on screen. InitAsync
 * pushes the view model's selected count into all three layouts and, when the view model reports
 * the questionnaire complete, moves straight to the last view.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvteVan
{
    public class CompetitorFocusPage : SwappableContentPage<CompetitorFocusViewModel>, ICustomNavigationIcon
    {
        public CompetitorFocusPage()
        {
            multiSelectQuestion1 = new MultiSelectQuestionLayout();
            multiSelectQuestion2 = new MultiSelectQuestionLayout();
            multiSelectQuestion3 = new MultiSelectQuestionLayout();
            overview = new CompetitorFocusOverview();

            // Minimum and maximum are both set to the same constant, so each question accepts
            // exactly that many selections.
            multiSelectQuestion1.MinimumSelected = multiSelectQuestion1.MaximumSelected = CompetitorFocusViewModel.NUM_ITEMS_TO_SELECT;
            multiSelectQuestion2.MinimumSelected = multiSelectQuestion2.MaximumSelected = CompetitorFocusViewModel.NUM_ITEMS_TO_SELECT;
            multiSelectQuestion3.MinimumSelected = multiSelectQuestion3.MaximumSelected = CompetitorFocusViewModel.NUM_ITEMS_TO_SELECT;

            Title = Localization.AppResources.CompetitorFocusTitle;

            // The list order is the order the views are swapped through, and the overview comes
            // after the three questions.
            SetViewsForSwappableContent(new List<View> { multiSelectQuestion1, multiSelectQuestion2, multiSelectQuestion3, overview });
            // Binds to GroupedItems on the list's binding context; grouping must be enabled for a
            // grouped source to show as sections.
            multiSelectQuestion1.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("GroupedItems"));
            multiSelectQuestion1.SelectableList.IsGroupingEnabled = true;
            multiSelectQuestion2.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("GroupedItems"));
            multiSelectQuestion2.SelectableList.IsGroupingEnabled = true;
            multiSelectQuestion3.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("GroupedItems"));
            multiSelectQuestion3.SelectableList.IsGroupingEnabled = true;


            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketAnalysis.CompetitorFocusClicked);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handlers are added here and removed in OnDisappearing, so a page shown again does
            // not get them twice and forward each change more than once.
            multiSelectQuestion1.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
            multiSelectQuestion2.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
            multiSelectQuestion3.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            multiSelectQuestion1.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
            multiSelectQuestion2.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
            multiSelectQuestion3.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
        }

        public override async Task ResetBackAndNextNavigation()
        {
            await Reset();
            ViewModel.LoadCurrentQuestion();
        }

        void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            ViewModel.UpdateItemInList(e.SelectedItem);
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();

            // All three layouts get the same count, read from the view model after base
            // initialization.
            multiSelectQuestion1.UpdateSelectedCount(ViewModel.SelectedItemsCount);
            multiSelectQuestion2.UpdateSelectedCount(ViewModel.SelectedItemsCount);
            multiSelectQuestion3.UpdateSelectedCount(ViewModel.SelectedItemsCount);

            if (await ViewModel.IsComplete())
                Device.BeginInvokeOnMainThread(() => {
                    DisplayLast();
                });
        }

        MultiSelectQuestionLayout multiSelectQuestion1;
        MultiSelectQuestionLayout multiSelectQuestion2;
        MultiSelectQuestionLayout multiSelectQuestion3;
        CompetitorFocusOverview overview;
    }
}
