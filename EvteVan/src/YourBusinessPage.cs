/*
 * Walks the user through describing their business as a sequence of swappable views: name,
 * description, two steps that reuse one single-select question layout, and an overview. Selections
 * made in that layout are passed to the view model. A business the view model reports as complete
 * opens on the last view, with redo enabled.
 */
using System.Collections.Generic;
using EvteVan.ViewModels;
using Xamarin.Forms;
using EvteVan.Localization;
using System.Threading.Tasks;

namespace EvteVan
{
    public class YourBusinessPage : ScrollSwappableContentPage<YourBusinessViewModel>, ICustomNavigationIcon
    {
        private CompanyNameLayout nameLayout;
        private CompanyDescriptionLayout descriptionLayout;
        private SingleSelectQuestionLayout singleQuestionlayout;
        private BusinessOverviewLayout overviewLayout;

        public YourBusinessPage()
        {
            Title = AppResources.YourBusinessTitle;

            nameLayout = new CompanyNameLayout();
            descriptionLayout = new CompanyDescriptionLayout();
            singleQuestionlayout = new SingleSelectQuestionLayout();
            overviewLayout = new BusinessOverviewLayout();

            // The same SingleSelectQuestionLayout instance fills the third and fourth positions,
            // so both steps share its state and its SelectableList binding.
            SetViewsForSwappableContent(new List<View> { nameLayout, descriptionLayout, singleQuestionlayout, singleQuestionlayout, overviewLayout });
            singleQuestionlayout.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;

            singleQuestionlayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.ItemsInList), BindingMode.TwoWay);
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.VisionMissionValues.YourBusinessClicked);
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();
            if (await this.ViewModel.IsComplete())
            {
                IsRedoEnabled = true;
                // Queued on the main thread because it changes the visible view after the awaits
                // above.
                Device.BeginInvokeOnMainThread(() => DisplayLast());
            }
        }

        public override async Task ResetBackAndNextNavigation()
        {
            await this.Reset();
        }

        void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs ea)
        {
            ViewModel.UpdateItemInList(ea.SelectedItem);
            // A deselected item clears the layout's selection, and otherwise the layout mirrors
            // the item; a null item also ends up as null, through the else branch.
            if (ea?.SelectedItem?.IsSelected == false)
            {
                singleQuestionlayout.SelectedItem = null;
            }
            else
            {
                singleQuestionlayout.SelectedItem = ea.SelectedItem;
            }
        }
    }
}
