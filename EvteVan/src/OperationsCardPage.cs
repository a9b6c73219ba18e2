/*
 * Sets up the operations card carousel with an empty back-button title, a localized title and a
 * fresh OperationsCardViewModel as binding context.
 */
using Xamarin.Forms;
using EvteVan.Localization;

namespace EvteVan
{
    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class OperationsCardPage : CardCarouselPage
    {
        public OperationsCardPage() : base()
        {
			NavigationPage.SetBackButtonTitle (this, string.Empty);
			this.Title = @AppResources.OperationsBpTitle;
            this.BindingContext = new OperationsCardViewModel();
        }
    }
}
