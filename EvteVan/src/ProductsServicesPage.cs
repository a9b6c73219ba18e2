/*
 * Shows the products and services list. The add button and the public edit handler open an
 * EditProductPopup that shares this page's view model, so both popups act on the same list. The
 * save button waits for the view model to finish saving before it pops the page. An analytics
 * event is recorded each time the page is constructed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using EvteVan.Localization;
using Jalralio.Common.Models;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

namespace EvteVan
{
    public class ProductsServicesPage : BaseContentPage<ProductsServicesViewModel>, ICustomNavigationIcon
    {
        private ProductsServicesLayout productsLayout;

        public ProductsServicesPage()
        {
            Title = AppResources.ClassValuePropositionTitleNonNumber;

            productsLayout = new ProductsServicesLayout();

            AddCancelButtonPopModalAsync();

            productsLayout.AddButton.Clicked += CreateNewTeamMember;
            productsLayout.SaveButton.Clicked += SaveButton_Clicked;

            Content = new SingleDotLayoutNoTitle(productsLayout);

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.ProductsAndServices.ProductsAndServicesClicked, null);
        }

        private async void CreateNewTeamMember(object sender, EventArgs e)
        {
            // The popup gets no product, so it opens in add mode.
            await Navigation.PushPopupAsync(new EditProductPopup(ViewModel));
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            await ViewModel.SaveAsync();

            await Navigation.PopAsync();
        }

        public void EditButton_Clicked(Product product)
        {
            // This push is not awaited, so the method returns before the popup push completes.
            Navigation.PushPopupAsync(new EditProductPopup(product, ViewModel));
        }
    }
}
