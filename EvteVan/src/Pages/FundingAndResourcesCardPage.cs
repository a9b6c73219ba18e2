/*
 * Sets up a carousel card for either a lender or a resource. The type string picks which cast is
 * applied to obj, that item's name and icon fill the card header, and a
 * FundingAndResourcesCardViewModel receives the same three arguments.
 */
using System;
using Jalralio.Azure.Api;
using EvteVan.ViewModels;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan.Pages
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class FundingAndResourcesCardPage : CardCarouselPage
    {
        public FundingAndResourcesCardPage(string type, object obj, Color colorBackground) : base()
        {
			NavigationPage.SetBackButtonTitle(this, String.Empty);
													
			// A type other than "funding" or "resource" leaves the title and icon unset, and an
			// obj of the wrong class makes the cast throw InvalidCastException.
			if (type == "funding")
			{
				var item = (Lender)obj;

				Title = item.Name;
				IconSource = item.IconUrl;
				IconFrameContainerColor = Color.White;
				IconFrameContainerMargin = new Thickness(0, 0, 0, App.ScreenHeight * 0.040);
			}
			else if (type == "resource")
			{
				var item = (Resource)obj;
                
				Title = item.Name;
                IconSource = item.IconUrl;
				IconFrameContainerColor = Color.White;
				IconFrameContainerMargin = new Thickness(0, 0, 0, App.ScreenHeight * 0.040);
			}

            BackgroundColor = colorBackground;
            BindingContext = new FundingAndResourcesCardViewModel(type, obj, colorBackground);
        }
    }
}
