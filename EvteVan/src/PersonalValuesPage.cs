/*
 * Runs a three-step flow: the user picks exactly five personal values from a grouped list, ranks
 * them with two comparison buttons, then sees the ordered result. The constructor builds the three
 * views and passes them to the swappable base in the order pick, rank, overview. The page forwards
 * list taps to the view model, which keeps the selection and the step state. Handlers are attached
 * on appearing and detached on disappearing, so each visible period holds one subscription.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.Pages;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class PersonalValuesPage : SwappableContentPage<PersonalValuesViewModel>, ICustomNavigationIcon
    {
        private MultiSelectQuestionLayout personalValuesList;
        private ValueRankingLayout rankingLayout;
        private SortableListOverviewLayout overview;

        public PersonalValuesPage()
        {
            Title = AppResources.PersonalValuesTitle;

            personalValuesList = new MultiSelectQuestionLayout();
            rankingLayout = new ValueRankingLayout();
            overview = new SortableListOverviewLayout();

            // Minimum and maximum are both NUM_ITEMS_TO_SELECT, so the list asks for exactly five
            // values.
            personalValuesList.MinimumSelected = PersonalValuesViewModel.NUM_ITEMS_TO_SELECT;
            personalValuesList.MaximumSelected = PersonalValuesViewModel.NUM_ITEMS_TO_SELECT;

            SetViewsForSwappableContent(new List<View>
            {
                personalValuesList,
                rankingLayout,
                overview
            });
            
            // Bound by name to GroupedItems; the view model replaces that list and raises the
            // change itself, so the list reloads.
            personalValuesList.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "GroupedItems");
            // Grouping is on because each GroupedItems entry carries a group header.
            personalValuesList.SelectableList.IsGroupingEnabled = true;

            // An analytics event is recorded each time the page is constructed.
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.VisionMissionValues.PersonalValuesClicked);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            personalValuesList.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
            // RankingComplete from the view model drives the same action as the Next button.
            ViewModel.RankingComplete += NextButtonDelegate;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            personalValuesList.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
            ViewModel.RankingComplete -= NextButtonDelegate;
        }

        public override async Task InitAsync()
        {
            // Awaited before any ViewModel state is read below.
            await base.InitAsync();
            
            // Syncs the list's counter with any values restored from the saved plan before the
            // user touches anything. The update is posted to the main thread, after the constructor
            // has made the list.
            Device.BeginInvokeOnMainThread(() => personalValuesList.UpdateSelectedCount(ViewModel.SelectedItemsCount));
            
            // With the section already complete, the page opens on the last view, reloads that
            // step and enables redo.
            if (await ViewModel.IsComplete())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayLast();
                    ViewModel.LoadCurrentQuestion();
                    IsRedoEnabled = true;
                });
                
            }
        }

        public override async Task ResetBackAndNextNavigation()
        {
            // Next stays hidden until five values are picked again.
            ViewModel.IsNextButtonVisible = false;

            //Needed to reset the buttons for Group 6.
            personalValuesList.UpdateSelectedCount(0);
            ViewModel.SelectedItems.Clear();
            
            // Reset runs before LoadCurrentQuestion, so the step is rebuilt from the emptied
            // selection.
            await Reset();
            ViewModel.LoadCurrentQuestion();
        }

        private void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            // The view model updates SelectedItems and the Next button from this item.
            ViewModel.UpdateItemInList(e.SelectedItem);
        }
    }
}
