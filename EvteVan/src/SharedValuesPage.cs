using System.Collections.Generic;
using System.Threading.Tasks;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Three-step page: say which personal values the business shares, rank them by pairwise
    /// choice, then review and reorder them.
    /// </summary>
    public class SharedValuesPage : SwappableContentPage<SharedValuesViewModel>, ICustomNavigationIcon
    {
        public SharedValuesPage()
        {
            Title = AppResources.SharedValuesTitle;

            SetViewsForSwappableContent(new List<View>
            {
                new SharedValuesRankingLayout(),
                new ValueRankingLayout(),
                new SortableListOverviewLayout()
            });

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.VisionMissionValues.SharedValuesClicked);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.RankingComplete += NextButtonDelegate;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.RankingComplete -= NextButtonDelegate;
        }

        /// <summary>
        /// Finished shared values open straight on the overview with redo enabled.
        /// </summary>
        public override async Task InitAsync()
        {
            await base.InitAsync();
            if (await ViewModel.IsComplete())
            {
                IsRedoEnabled = true;
                Device.BeginInvokeOnMainThread(() => DisplayLast());
            }
        }

        public override async Task ResetBackAndNextNavigation()
        {
            await Reset();
        }
    }
}
