/*
 * Builds a page that hands three layouts, in a fixed order, to its swappable-content base class
 * and logs a Mixpanel event on each construction. When the view model reports completion,
 * initialisation calls DisplayLast on the main thread.
 */
using EvteVan.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public class CompetitorAnalysisPage : SwappableContentPage<CompetitorAnalysisViewModel>, ICustomNavigationIcon
    {
        private MainCompetitorLayout mainCompetitorsLayout;
        private YesNoQuestionLayout yesNoQuestionLayout;
        private CompetitorAnalysisOverview competitorAnalysisOverview;

        public CompetitorAnalysisPage()
        {
            Title = AppResources.CompetitiveAnalysisTitle;

            mainCompetitorsLayout = new MainCompetitorLayout();
            yesNoQuestionLayout = new YesNoQuestionLayout();
            competitorAnalysisOverview = new CompetitorAnalysisOverview();

            // The list order is the order passed to SetViewsForSwappableContent, with the overview
            // layout last.
            List<View> views = new List<View>();
            views.Add(mainCompetitorsLayout);
            views.Add(yesNoQuestionLayout);
            views.Add(competitorAnalysisOverview);

            SetViewsForSwappableContent(views);

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketAnalysis.CompetitiveAnalysisClicked, null);
        }

        public async override Task InitAsync()
        {
            await base.InitAsync();

            if (await ViewModel.IsComplete())
            {
                // The call is posted to the main thread so the view change runs on the UI thread,
                // whatever thread the await resumes on.
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayLast();
                });
            }
        }

        public override async Task ResetBackAndNextNavigation()
        {
            // Reset is awaited first, so the view model reloads its current question only after
            // the reset has finished.
            await Reset();

            ViewModel.LoadCurrentQuestion();
        }
    }
}
