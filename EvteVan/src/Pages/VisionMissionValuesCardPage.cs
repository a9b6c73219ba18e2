/*
 * Builds the vision, mission and values carousel card with a localized title, an empty back button
 * title and its own VisionMissionValuesCardViewModel as binding context.
 */
using System;
using Jalralio.Azure.Api;
using EvteVan.ViewModels;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan.Pages
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class VisionMissionValuesCardPage : CardCarouselPage
    {
        public VisionMissionValuesCardPage() : base()
        {
			NavigationPage.SetBackButtonTitle(this, String.Empty);
			
			Title = Localization.AppResources.ActivityVisionMissionValuesTitle;
			BindingContext = new VisionMissionValuesCardViewModel();
        }
    }
}
