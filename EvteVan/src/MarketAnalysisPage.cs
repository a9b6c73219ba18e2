/*
 * Runs the market analysis section as a swappable series of views. One question layout instance
 * fills the first seven slots and the overview layout takes the eighth. Selection changes in the
 * question layout go to the view model, and the list's items are bound two-way to ItemsInList.
 * After loading, a section that the view model reports as complete jumps to its last view.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI;
using EvteVan.UI.Layouts;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace EvteVan
{
    public class MarketAnalysisPage : SwappableContentPage<MarketAnalysisViewModel>, ICustomNavigationIcon
    {
        private SingleSelectQuestionLayout singleQuestionlayout;
        private MarketAnalysisOverviewLayout overviewLayout;

        public MarketAnalysisPage()
        {
            Title = AppResources.MarketAnalysisTitle;

            singleQuestionlayout = new SingleSelectQuestionLayout();
            overviewLayout = new MarketAnalysisOverviewLayout();

            List<View> viewList = new List<View>();
            viewList.Add(singleQuestionlayout);
            // The same layout object is added seven times, so every question step shows this one
            // layout with whatever items are bound to it.
            viewList.Add(singleQuestionlayout);
            viewList.Add(singleQuestionlayout);
            viewList.Add(singleQuestionlayout);
            viewList.Add(singleQuestionlayout);
            viewList.Add(singleQuestionlayout);
            viewList.Add(singleQuestionlayout);
            viewList.Add(overviewLayout);

            SetViewsForSwappableContent(viewList);

            singleQuestionlayout.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
            // The path resolves against the list's inherited binding context. TwoWay lets changes
            // made through the list flow back to ItemsInList.
            singleQuestionlayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ItemsInList", BindingMode.TwoWay);

            // The analytics event is saved each time a page instance is constructed, not each time
            // the page appears.
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketAnalysis.IndustryAnalysisClicked);
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();
            // A section that is already complete jumps straight to the overview. The jump is
            // posted to the UI thread, so it runs after this load.
            if (await ViewModel.IsComplete())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayLast();
                });
            }
        }

        public override async Task ResetBackAndNextNavigation()
        {
            await Reset();
            // Reset has finished before the view model loads its current question.
            this.ViewModel.LoadCurrentQuestion();
        }

        private void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            this.ViewModel.UpdateItemInList(e.SelectedItem);

            // Example: when IsSelected is true, !true gives false and the layout keeps the item.
            // When it is false, the test is true and the selection is cleared. When SelectedItem
            // is null, the whole test is null, ?? turns that into false, and null is assigned.
            if (!(e?.SelectedItem?.IsSelected) ?? false)
            {
                singleQuestionlayout.SelectedItem = null;
            }
            else
            {
                singleQuestionlayout.SelectedItem = e.SelectedItem;
            }
        }
    }
}
