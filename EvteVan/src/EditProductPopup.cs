/*
 * Popup page for adding or editing a product: each constructor gives the base a new
 * EditProductLayout and links its view model to the parent products view model.
 */
using Jalralio.Common.Models;
using EvteVan.Localization;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace EvteVan
{
    public class EditProductPopup : BasePopupPage<EditProductViewModel>
    {
        public EditProductPopup(ProductsServicesViewModel teamViewModel)
            : base(new EditProductLayout())
        {
            ViewModel.SetParentViewModel(teamViewModel);
        }

        public EditProductPopup(Product product, ProductsServicesViewModel teamViewModel)
            : base(new EditProductLayout())
        {
            ViewModel.SetParentViewModel(teamViewModel);
            // Only this constructor loads an existing product.
            ViewModel.SetProduct(product);
        }
    }
}
