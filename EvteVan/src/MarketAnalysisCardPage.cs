/*
 * Sets up the market analysis card carousel with no back-button title, a localized title and a new
 * MarketAnalysisCardViewModel as binding context.
 */
using Xamarin.Forms;
using EvteVan.Localization;
using EvteVan.UI.Cards;

namespace EvteVan
{
	[Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
	public class MarketAnalysisCardPage : CardCarouselPage
    {
        public MarketAnalysisCardPage() : base()
        {
			NavigationPage.SetBackButtonTitle (this, string.Empty);
			this.Title = @AppResources.ClassMarketAnalysisTitleNonNumber;
            this.BindingContext = new MarketAnalysisCardViewModel();
        }
    }
}
