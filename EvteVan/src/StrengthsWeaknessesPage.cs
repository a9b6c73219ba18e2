/*
 * Shows the strengths-and-weaknesses section as a swappable page with a ranking view followed by a
 * completion view, and logs an analytics event when built. InitAsync jumps to the last view once
 * the view model reports the section complete, and ResetBackAndNextNavigation resets the views
 * before reloading the current question.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    public class StrengthsWeaknessesPage : SwappableContentPage<StrengthsWeaknessesViewModel>, ICustomNavigationIcon
    {
        public StrengthsWeaknessesPage()
        {
            Title = AppResources.StrengthsAndWeaknessesTitle;
            rankingLayout = new StrengthsAndWeaknessRankingLayout();
            completeLayout = new StrengthsWeaknessesCompleteLayout();

            // The completion view is second, so it is the last one in the swap list.
            SetViewsForSwappableContent(new List<View> { rankingLayout, completeLayout });

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Operations.StrengthsWeaknessesClicked);
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();
            if (await ViewModel.IsComplete())
                Device.BeginInvokeOnMainThread( () => {
                    DisplayLast();
                });
        }

        public override async Task ResetBackAndNextNavigation()
        {
            await Reset();
            ViewModel.LoadCurrentQuestion();
        }

        StrengthsAndWeaknessRankingLayout rankingLayout;
        StrengthsWeaknessesCompleteLayout completeLayout;
    }
}
