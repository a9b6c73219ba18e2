/*
 * Carousel page with the marketing strategy title. It binds a new card view model and shows an
 * empty back-button title.
 */
using EvteVan.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan
{
	[Preserve(AllMembers = true)]
	public class MarketingStrategyCardPage : CardCarouselPage
	{
		public MarketingStrategyCardPage()
		{
			Title = AppResources.ClassMarketStrategyTitleNonNumber;
			BindingContext = new MarketingStrategyCardViewModel();
			NavigationPage.SetBackButtonTitle(this, string.Empty);
		}
	}
}
